/*
 * Draws immediate-mode GL overlays after the camera renders: a flat ring around the ball whose
 * colours shift with camera distance, and a predicted trajectory. The trajectory fades in while
 * the touch, the player or the ball moves, and fades out once all three hold still. While
 * trajectory is on, FixedUpdate samples the Touch property and both positions each physics step
 * into a short sliding window, then updates currentAlphaFade. OnPostRender reads that alpha to
 * build and draw the arc. The two flags switch the parts independently, and Touch must be assigned
 * before trajectory is enabled.
 */
using System.Collections.Generic;

using Assets.Scripts.Ball;
using Assets.Scripts.Global;

using UnityEngine;

using UnitySharedLibrary.Global;
using UnitySharedLibrary.Utils;

public class GLHighlighter : MonoBehaviour
{
    public bool ballHighlighter = false;
    public Material ballHighlighterMaterial;
    public int ballHighlighterSegments = 30;

    public bool trajectory = false;
    public Material trajectoryMaterial;
    public AnimationCurve trajectoryFadeOut = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));


    /// <summary>
    /// Window length: each buffer keeps stayCount + 1 samples and the newest is compared with the
    /// last stayCount.
    /// </summary>
    private const int stayCount = 8;
    private Transform shootingObject;
    private Transform player;
    private List<Vector2> listInput;
    private List<Vector3> listInputPlayerPos;
    private List<Vector3> listInputBallPos;
    /// <summary>
    /// Starts at 0, so the trajectory stays hidden until movement fades it in.
    /// </summary>
    private float currentAlphaFade;
    /// <summary>
    /// The default 2 is replaced in Awake by 0.015 cm converted to pixels and rounded, making the
    /// touch tolerance a physical distance.
    /// </summary>
    private int _pixelsTolerance = 2;

    /// <summary>
    /// Read in every FixedUpdate while trajectory is true.
    /// </summary>
    public UICamera.MouseOrTouch Touch { get; set; }
    /// <summary>
    /// Cleared and refilled in OnPostRender each frame instead of being reallocated.
    /// </summary>
    private readonly List<Vector3> _listPoints = new List<Vector3>();

    private void Awake()
    {
        // Requires a scene object named "BallWatcher" and the PlaceSwitcher player to exist at
        // wake time.
        shootingObject = GameObject.Find("BallWatcher").transform;
        player = Singleton<PlaceSwitcher>.Instance.playerCharacter.transform;

        // Ball trajectory input
        listInput = new List<Vector2>(stayCount + 1);
        listInputPlayerPos = new List<Vector3>(stayCount + 1);
        listInputBallPos = new List<Vector3>(stayCount + 1);
        currentAlphaFade = 0;
        _pixelsTolerance = Mathf.RoundToInt(Globals.ConvertCmToPixels(0.015f));

    }

    private void FixedUpdate()
    {
        if (!trajectory) return;

        // Add input
        listInput.Add(Touch.pos);
        // Round the position player to 3 decimal
        Vector3 playerPos = new Vector3((float)System.Math.Round(player.position.x, 3), (float)System.Math.Round(player.position.y, 3), (float)System.Math.Round(player.position.z, 3));
        listInputPlayerPos.Add(playerPos);
        // Round the current position of ball to 3 decimal
        Vector3 ballPos = Singleton<PlaceSwitcher>.Instance.BallController.Position;
        Vector3 ballPosRounded = new Vector3((float)System.Math.Round(ballPos.x, 3), (float)System.Math.Round(ballPos.y, 3), (float)System.Math.Round(ballPos.z, 3));
        listInputBallPos.Add(ballPosRounded);
        bool isInputStay = false;
        bool isPlayerPosStay = false;
        bool isBallPosStay = false;

        // Becomes true from the tenth sample on, since the three lists grow together.
        if (listInput.Count > stayCount + 1 && listInputPlayerPos.Count > stayCount + 1 && listInputBallPos.Count > stayCount + 1)
        {
            // Remove first input
            listInput.RemoveAt(listInput.Count - stayCount - 1);
            listInputPlayerPos.RemoveAt(listInputPlayerPos.Count - stayCount - 1);
            listInputBallPos.RemoveAt(listInputBallPos.Count - stayCount - 1);

            isInputStay = true;
            for (int i = 0; i < stayCount; i++)
            {
                // The touch counts as still only if it is within _pixelsTolerance on both axes of
                // every compared sample.
                if (Touch.pos.x < listInput[listInput.Count - i - 1].x - _pixelsTolerance ||
                    Touch.pos.x > listInput[listInput.Count - i - 1].x + _pixelsTolerance ||
                    Touch.pos.y < listInput[listInput.Count - i - 1].y - _pixelsTolerance ||
                    Touch.pos.y > listInput[listInput.Count - i - 1].y + _pixelsTolerance)
                {
                    isInputStay = false;
                    break;
                }
            }

            isPlayerPosStay = true;
            for (int i = 0; i < stayCount; i++)
            {
                // Player tolerance is 0.05 here and ball tolerance 0.03 below, in world units, on
                // X and Z only.
                if ((float)System.Math.Round(player.position.x, 3) < listInputPlayerPos[listInputPlayerPos.Count - i - 1].x - 0.05f ||
                    (float)System.Math.Round(player.position.x, 3) > listInputPlayerPos[listInputPlayerPos.Count - i - 1].x + 0.05f ||
                    (float)System.Math.Round(player.position.z, 3) < listInputPlayerPos[listInputPlayerPos.Count - i - 1].z - 0.05f ||
                    (float)System.Math.Round(player.position.z, 3) > listInputPlayerPos[listInputPlayerPos.Count - i - 1].z + 0.05f)
                {
                    isPlayerPosStay = false;
                    break;
                }
            }

            isBallPosStay = true;
            for (int i = 0; i < stayCount; i++)
            {
                if ((float)System.Math.Round(ballPos.x, 3) < listInputBallPos[listInputBallPos.Count - i - 1].x - 0.03f ||
                    (float)System.Math.Round(ballPos.x, 3) > listInputBallPos[listInputBallPos.Count - i - 1].x + 0.03f ||
                    (float)System.Math.Round(ballPos.z, 3) < listInputBallPos[listInputBallPos.Count - i - 1].z - 0.03f ||
                    (float)System.Math.Round(ballPos.z, 3) > listInputBallPos[listInputBallPos.Count - i - 1].z + 0.03f)
                {
                    isBallPosStay = false;
                    break;
                }
            }
            // If the player drags the ball
            if (isPlayerPosStay == false || isInputStay == false || isBallPosStay == false)
            {
                // FadeIn trajectory
                // If trajectory is not visible quickly show it because player touch screen
                currentAlphaFade += 0.05f;
                // Any one of the three moving lands here: +0.05 per step, capped at 1, so 20 steps
                // from 0 to full.
                currentAlphaFade = Mathf.Min(1, currentAlphaFade);
            }
            else
            {
                // FadeOut trajectory
                currentAlphaFade -= 0.025f;
                // Fade-out uses half the fade-in step, so disappearing from full alpha takes 40
                // physics steps.
                currentAlphaFade = Mathf.Max(0, currentAlphaFade);
            }
        }
        // Just for failsafe
        if (listInput.Count > stayCount + 1)
        {
            // The lists stay at stayCount + 1 entries as long as they are filled together; these
            // logs flag a mismatch.
            MyLogger.Error(string.Format("Buffer list (count = {0}) input greater than static allocated array (listInput)", listInput.Count), null);
        }
        if (listInputPlayerPos.Count > stayCount + 1)
        {
            MyLogger.Error(string.Format("Buffer list (count = {0}) input greater than static allocated array (listInputPlayerPos)", listInputPlayerPos.Count), null);
        }
        if (listInputBallPos.Count > stayCount + 1)
        {
            MyLogger.Error(string.Format("Buffer list (count = {0}) input greater than static allocated array (listInputBallPos)", listInputBallPos.Count), null);
        }
    }

    /// <summary>
    /// Unity calls this after a camera renders, so the component must sit on a camera; both
    /// overlays are drawn in world space with that camera's view.
    /// </summary>
    private void OnPostRender()
    {
        if (ballHighlighter)
        {
            BallController ballController = Singleton<PlaceSwitcher>.Instance.BallController;
            // Skips the ring when no ball controller is set.
            if (ballController == null) return;
            Vector3 position = ballController.Position;
            Vector3 pos = new Vector3(position.x, position.y, position.z);

            // Activates the material's first pass for the GL calls that follow.
            ballHighlighterMaterial.SetPass(0);

            float distanceToCam = Vector3.Distance(Camera.main.transform.position, position);
            // Maps camera distance to 0..1: 1.5 units or closer gives 1, 2.25 gives 0.5, and 3 or
            // more gives 0; this value picks the ring's colours and texture rotation.
            float t = (3 - distanceToCam) / 3 * 2;
            t = Mathf.Clamp01(t);
            // Outer radius 0.35 and inner radius two thirds of it, about 0.233.
            DrawFilledAnnulus(pos, 0.35f, 0.35f * (2.0f / 3), ballHighlighterSegments, t);
        }

        // Skipped when fully faded, so no arc is built while it would be invisible.
        if (trajectory && currentAlphaFade > 0)
        {
            Vector3 shotOrigin = Singleton<PlaceSwitcher>.Instance.BallController.Position;
            Vector3 shotVelocity = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CurrentShotVelocity;
            var sideSpin = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CalculateSideSpin();
            Vector3 offsetPerStep = shootingObject.TransformDirection(new Vector3(-sideSpin, 0, 0));

            _listPoints.Clear();

            // Built with the same 0.1 s sampling as the 3D line drawer, each sample added twice,
            // but the trailing duplicate is kept, giving 2n + 1 points for n samples.
            _listPoints.Add(new Vector3(shotOrigin.x, shotOrigin.y, shotOrigin.z));

            float startStepTime = 0.1f;
            float stepTime = startStepTime;
            float shiftY = 0;
            float vsTwoD = Mathf.Sqrt(shotVelocity.z * shotVelocity.z + shotVelocity.x * shotVelocity.x);
            while ((shiftY = Geometry.BallisticHeight(new Vector2(vsTwoD, shotVelocity.y), stepTime)) > 0)
            {
                // Shift X and Z with wind influance
                float fraction = stepTime / vsTwoD;
                // step grows with stepTime, so the sideways spin term grows with the square of
                // stepTime.
                float step = fraction * (1 / Time.fixedDeltaTime);
                float shiftX = (shotVelocity.x - offsetPerStep.x * step) * fraction;
                float shiftZ = (shotVelocity.z - offsetPerStep.z * step) * fraction;

                _listPoints.Add(new Vector3(shotOrigin.x + shiftX, shotOrigin.y + shiftY, shotOrigin.z + shiftZ));

                _listPoints.Add(new Vector3(shotOrigin.x + shiftX, shotOrigin.y + shiftY, shotOrigin.z + shiftZ));
                stepTime += startStepTime;
            }

            trajectoryMaterial.SetPass(0);
            trajectoryMaterial.color = new Color(1, 1, 1, currentAlphaFade);
            // GL.LINES joins each pair of vertices sent, which matches the doubled points:
            // start–p1, p1–p2, …
            GL.Begin(GL.LINES);
            // Only the first 95% of points are sent, rounded down; e.g. 10 samples give 21 points
            // and 19 vertices.
            int loopCount = (int)(_listPoints.Count * 0.95f);
            for (int i = 0; i < loopCount; i++)
            {
                // Per-vertex alpha is currentAlphaFade minus the curve at i / Count, so with the
                // default curve and full alpha the halfway point gets 0.5.
                float alpha = currentAlphaFade - trajectoryFadeOut.Evaluate((float)i / _listPoints.Count);
                Vector3 pointV3 = _listPoints[i];
                GL.Color(new Color(1, 1, 1, alpha));
                GL.Vertex3(pointV3.x, pointV3.y, pointV3.z);
            }
            GL.End();
        }
    }

    /// <summary>
    /// Draws a flat ring in the XZ plane at center.y, one quad per segment, spanning from radius to
    /// radius + width. Each quad lists outer and inner at angle i, then inner and outer at angle i
    /// + 1. No colour is set here.
    /// </summary>
    private void DrawCircle(Vector3 center, float radius, int segments, float width)
    {
        GL.Begin(GL.QUADS);
        float outerRadius = radius + width;
        // 2π divided by the segment count; 30 segments give 12° each.
        float segmentAngle = 6.2831855f / segments;
        for (int index = 0; index < segments; ++index)
        {
            float innerX = radius * Mathf.Cos(segmentAngle * index) + center.x;
            float innerZ = radius * Mathf.Sin(segmentAngle * index) + center.z;
            float outerX = outerRadius * Mathf.Cos(segmentAngle * index) + center.x;
            float outerZ = outerRadius * Mathf.Sin(segmentAngle * index) + center.z;
            GL.Vertex3(outerX, center.y, outerZ);
            GL.Vertex3(innerX, center.y, innerZ);
            innerX = radius * Mathf.Cos(segmentAngle * (index + 1)) + center.x;
            innerZ = radius * Mathf.Sin(segmentAngle * (index + 1)) + center.z;
            outerX = outerRadius * Mathf.Cos(segmentAngle * (index + 1)) + center.x;
            outerZ = outerRadius * Mathf.Sin(segmentAngle * (index + 1)) + center.z;
            GL.Vertex3(innerX, center.y, innerZ);
            GL.Vertex3(outerX, center.y, outerZ);
        }
        GL.End();
    }

    /// <summary>
    /// Draws a filled disc in the XZ plane as one triangle per segment: the centre, the rim at
    /// angle i + 1, then the rim at angle i. The centre takes innerColor and texture coordinate
    /// (0.5, 0.5). Rim points take outerColor and coordinates on a radius-0.5 circle around the
    /// centre, rotated by colorCoef × π.
    /// </summary>
    private void DrawFilledCircle(Vector3 center, float radius, int segments, float colorCoef)
    {
        GL.Begin(GL.TRIANGLES);
        float segmentAngle = 6.2831855f / segments;

        // circle rotation for splitting color circle
        float circleRotation = colorCoef * Mathf.PI;

        // Calculating color point entre green and red
        Color innerColor;
        Color outerColor;
        // Above 0.5 the centre is green and the rim blends from red towards green: 0.75 gives a
        // rim of (0.5, 0.5, 0) and 1 gives pure green. At or below 0.5 the rim is red and the
        // centre blends: 0.25 gives (0.5, 0.5, 0) and 0 gives pure red.
        if (colorCoef > 0.5f)
        {
            outerColor = new Color(1f - (colorCoef - 0.5f) * 2, (colorCoef - 0.5f) * 2, 0, 0.5f);
            innerColor = new Color(0, 1, 0, 1);
        }
        else
        {
            innerColor = new Color((0.5f - colorCoef) * 2, 1f - (0.5f - colorCoef) * 2, 0, 1);
            outerColor = new Color(1, 0, 0, 0.5f);
        }
        for (int index = 0; index < segments; ++index)
        {
            float tempCo = Mathf.Cos(segmentAngle * (index + 1));
            float tempSi = Mathf.Sin(segmentAngle * (index + 1));
            float pointX = radius * tempCo + center.x;
            float pointZ = radius * tempSi + center.z;

            float tempCo1 = Mathf.Cos(segmentAngle * (index + 1) + circleRotation);
            float tempSi1 = Mathf.Sin(segmentAngle * (index + 1) + circleRotation);
            float redGreenColorMagnitude1 = tempCo1 * 0.5f + 0.5f;
            float redGreenColorMagnitude2 = tempSi1 * 0.5f + 0.5f;

            GL.Color(innerColor);
            GL.TexCoord2(0.5f, 0.5f);
            GL.Vertex3(center.x, center.y, center.z);

            GL.Color(outerColor);
            GL.TexCoord2(redGreenColorMagnitude1, redGreenColorMagnitude2);
            GL.Vertex3(pointX, center.y, pointZ);

            tempCo = Mathf.Cos((segmentAngle * index));
            tempSi = Mathf.Sin((segmentAngle * index));
            pointX = radius * tempCo + center.x;
            pointZ = radius * tempSi + center.z;


            tempCo1 = Mathf.Cos((segmentAngle * index) + circleRotation);
            tempSi1 = Mathf.Sin((segmentAngle * index) + circleRotation);
            redGreenColorMagnitude1 = tempCo1 * 0.5f + 0.5f;
            redGreenColorMagnitude2 = tempSi1 * 0.5f + 0.5f;

            GL.Color(outerColor);
            GL.TexCoord2(redGreenColorMagnitude1, redGreenColorMagnitude2);
            GL.Vertex3(pointX, center.y, pointZ);
        }
        GL.End();
    }

    /// <summary>
    /// Draws a flat ring in the XZ plane as one triangle strip that alternates outer and inner
    /// vertices over segments + 1 steps, so 30 segments give 62 vertices. Colours follow the same
    /// green/red split as DrawFilledCircle. Texture coordinates lie on circles of radius 0.5 and
    /// 0.5 × radiusInner / radiusOuter around (0.5, 0.5), both rotated by colorCoef × π.
    /// </summary>
    private void DrawFilledAnnulus(Vector3 center, float radiusOuter, float radiusInner, int segments, float colorCoef)
    {
        GL.Begin(GL.TRIANGLE_STRIP);
        float segmentAngle = 6.2831855f / segments;

        // circle rotation for splitting color circle
        float circleRotation = colorCoef * Mathf.PI;

        // Calculating color point entre green and red
        Color innerColor;
        Color outerColor;
        var isShotRaw = Singleton<PlaceSwitcher>.Instance.BallController.ShotRaw;
        // More transparent (0.3) while aiming or when the ball's ShotRaw is set, otherwise 0.7.
        float alpha = Singleton<GUISwitcher>.Instance.IsAiming() || isShotRaw ? 0.3f : 0.7f;

        if (colorCoef > 0.5f)
        {
            outerColor = new Color(1f - (colorCoef - 0.5f) * 2, (colorCoef - 0.5f) * 2, 0, alpha);
            innerColor = new Color(0, 1, 0, alpha);
        }
        else
        {
            innerColor = new Color((0.5f - colorCoef) * 2, 1f - (0.5f - colorCoef) * 2, 0, alpha);
            outerColor = new Color(1, 0, 0, alpha);
        }
        float tex1 = 1f;
        // Inner texture radius relative to the outer one; with the ring drawn in OnPostRender this
        // is 2/3.
        float tex2 = radiusInner / radiusOuter;
        float PI2 = 2f * Mathf.PI;
        float angle = PI2 / segments;
        // Each angle is taken from its step's index, so the last step lands on 2π and the strip
        // closes.
        for (int index = 0; index <= segments; ++index)
        {
            float theta = angle * index;
            float delta = angle;
            GL.Color(outerColor);
            GL.TexCoord2(0.5f + Mathf.Cos(theta + circleRotation) * tex1 * 0.5f, 0.5f + Mathf.Sin(theta + circleRotation) * tex1 * 0.5f);
            GL.Vertex3(center.x + Mathf.Cos(theta) * radiusOuter, center.y, center.z + Mathf.Sin(theta) * radiusOuter);
            GL.Color(innerColor);
            GL.TexCoord2(0.5f + Mathf.Cos(theta + circleRotation) * tex2 * 0.5f, 0.5f + Mathf.Sin(theta + circleRotation) * tex2 * 0.5f);
            GL.Vertex3(center.x + Mathf.Cos(theta) * radiusInner, center.y, center.z + Mathf.Sin(theta) * radiusInner);
        }
        GL.End();
    }
}
