/*
 * Draws a predicted ball trajectory as a 3D Vectrosity line, and fades it in or out depending on
 * whether the touch, the player and the ball are still moving. DrawStart resets the sample buffers
 * and sets the drawing flag. From then on, FixedUpdate records one rounded sample of each per
 * physics step and nudges currentAlphaFade. Draw rebuilds the arc from the ball position, the
 * current shot velocity and the side spin, tinting each segment with that alpha. DrawEnd stops
 * sampling and empties the line.
 */
using System.Collections.Generic;

using Assets.Scripts.Global;
using Assets.Scripts.NGUI;

using UnityEngine;

using Vectrosity;

using UnitySharedLibrary.Global;
using UnitySharedLibrary.Utils;

[RequireComponent(typeof(NGUIPanelMove))]
public class DFDraw3DLines : MonoBehaviour 
{
    /// <summary>
    /// Number of recent samples each new sample is compared against; each buffer holds stayCount +
    /// 1 entries, so 9 with the value 8.
    /// </summary>
    private int stayCount = 8;
    /// <summary>
    /// World-unit tolerance for the player, tested on X and Z only, against positions rounded to
    /// three decimals.
    /// </summary>
    private const float playerPosStayTolerance = 0.05f;
    /// <summary>
    /// Tighter X/Z tolerance for the ball, used the same way as the player tolerance.
    /// </summary>
    private const float ballPosStayTolerance = 0.03f;

    /// <summary>
    /// Line3d drawing objects
    /// </summary>
    VectorLine line3d;
    /// <summary>
    /// Two placeholder points used only to construct line3d; UpdateLinesDraw replaces them with the
    /// real arc.
    /// </summary>
    Vector3[] line3dPoints;
    public Material materialLine3d;
    /// <summary>
    /// Evaluated at each segment's position along the arc (0 at the ball, towards 1 at the far end)
    /// and subtracted from currentAlphaFade, so with the default ramp a fully visible arc goes from
    /// opaque at the ball to nearly transparent at its end.
    /// </summary>
    public AnimationCurve line3dFadeOut = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    /// <summary>
    /// Input lists
    /// </summary>
    int sizeQueueTouches = 20;
    Transform shootingObject;
    Transform player;
    List<Vector2> listInput;
    List<Vector3> listInputPlayerPos;
    List<Vector3> listInputBallPos;
    Queue<Vector2> queueTouches;
    Vector2 queueTouchesSum;
    Vector2 queueTouchesAvg;
    Vector2 queueTouchesDeviation;
    /// <summary>
    /// Stored by DrawStart and read in every FixedUpdate while drawing, so it has to be set before
    /// the drawing flag is raised.
    /// </summary>
    UICamera.MouseOrTouch touch;
    // Trajectory fade anim
    private float currentAlphaFade = 1;
    // Flag for finger drown on button
    private bool drawing = false;

    private void Awake()
    {
        // Looked up by name, so a scene object called "BallWatcher" and the PlaceSwitcher player
        // must both exist when this component wakes.
        shootingObject = GameObject.Find("BallWatcher").transform;
        player = Singleton<PlaceSwitcher>.Instance.playerCharacter.transform;

        // Create Vector3 array for VectorLine construction
        line3dPoints = new[] { Vector3.zero, Vector3.zero };
        // materialLine3d is read here, so it has to be assigned before Awake runs.
        line3d = new VectorLine("3DLine", line3dPoints, materialLine3d, 16.0f);

        // Wind input
        queueTouches = new Queue<Vector2>(sizeQueueTouches);
        queueTouchesSum = new Vector2();
        queueTouchesAvg = new Vector2();
        queueTouchesDeviation = new Vector2();

        // Ball trajectory input
        listInput = new List<Vector2>(stayCount + 1);
        listInputPlayerPos = new List<Vector3>(stayCount + 1);
        listInputBallPos = new List<Vector3>(stayCount + 1);
    }

    public void DrawStart(UICamera.MouseOrTouch touch)
    {
        // Clearing all three lists together keeps their counts in step, which the window check in
        // FixedUpdate relies on, and starts the stillness test fresh for this touch.
        listInput.Clear();
        listInputPlayerPos.Clear();
        listInputBallPos.Clear();
        // Starts fully visible so the arc shows at once; fading out can only begin once a full
        // window of still samples exists.
        currentAlphaFade = 1;
        this.touch = touch;

        // Trajectory draw start
        drawing = true;
    }
    public void DrawEnd()
    {
        drawing = false;
        // Zeroing the points and redrawing hides the arc but keeps the line object for the next
        // DrawStart.
        line3d.ZeroPoints();
        line3d.Draw3D();
    }
    /// <summary>
    /// Only rebuilds the arc; the touch used for the stillness test is the one stored by DrawStart,
    /// and the alpha comes from FixedUpdate.
    /// </summary>
    public void Draw(UICamera.MouseOrTouch touch)
    {
        UpdateLinesDraw();
    }

    /// <summary>
    /// Runs per physics step, not per frame, so the fade speed is tied to the fixed timestep: at
    /// 0.05 per step, going from 1 to 0 takes 20 steps.
    /// </summary>
    private void FixedUpdate()
    {
        if(!drawing)
            return;

        // Add input
        listInput.Add(touch.pos);
        // Round the position player to 3 decimal
        Vector3 playerPos = new Vector3((float)System.Math.Round(player.position.x,3), (float)System.Math.Round(player.position.y, 3), (float)System.Math.Round(player.position.z, 3));
        listInputPlayerPos.Add(playerPos);
        // Round the current position of ball to 3 decimal
        Vector3 ballPos = Singleton<PlaceSwitcher>.Instance.BallController.Position;
        Vector3 ballPosRounded = new Vector3((float)System.Math.Round(ballPos.x, 3), (float)System.Math.Round(ballPos.y, 3), (float)System.Math.Round(ballPos.z, 3));
        listInputBallPos.Add(ballPosRounded) ;
        bool isInputStay = false;
        bool isPlayerPosStay = false;
        bool isBallPosStay = false;

        // The three lists grow together, so this first becomes true on the tenth sample after
        // DrawStart (count 10 > 9); until then the alpha keeps its value.
        if (listInput.Count > stayCount + 1 && listInputPlayerPos.Count > stayCount + 1 && listInputBallPos.Count > stayCount + 1)
        {
            // Remove first input
            listInput.RemoveAt(listInput.Count - stayCount - 1);
            listInputPlayerPos.RemoveAt(listInputPlayerPos.Count - stayCount - 1);
            listInputBallPos.RemoveAt(listInputBallPos.Count - stayCount - 1);

            // Screen-pixel tolerance per axis: the current touch must stay within ±2 px of every
            // compared sample.
            int maxMouseDeviation = 2;
            float maxPlayerPosDeviation = playerPosStayTolerance;
            float maxBallPosDeviation = ballPosStayTolerance;

            isInputStay = true;
            // Compares with the last stayCount entries, from Count - 1 down to Count - stayCount;
            // the newest is the sample just added, so only the older seven can fail the test.
            for (int i = 0; i < stayCount; i++)
            {
                if (touch.pos.x < listInput[listInput.Count - i - 1].x - maxMouseDeviation ||
                    touch.pos.x > listInput[listInput.Count - i - 1].x + maxMouseDeviation ||
                    touch.pos.y < listInput[listInput.Count - i - 1].y - maxMouseDeviation ||
                    touch.pos.y > listInput[listInput.Count - i - 1].y + maxMouseDeviation)
                {
                    isInputStay = false;
                    break;
                }
            }

            isPlayerPosStay = true;
            // Only X and Z are tested, so the player moving vertically does not count as movement.
            for (int i = 0; i < stayCount; i++)
            {
                if ((float)System.Math.Round(player.position.x,3) < listInputPlayerPos[listInputPlayerPos.Count - i - 1].x - maxPlayerPosDeviation ||
                    (float)System.Math.Round(player.position.x, 3) > listInputPlayerPos[listInputPlayerPos.Count - i - 1].x + maxPlayerPosDeviation ||
                    (float)System.Math.Round(player.position.z, 3) < listInputPlayerPos[listInputPlayerPos.Count - i - 1].z - maxPlayerPosDeviation ||
                    (float)System.Math.Round(player.position.z, 3) > listInputPlayerPos[listInputPlayerPos.Count - i - 1].z + maxPlayerPosDeviation)
                {
                    isPlayerPosStay = false;
                    break;
                }
            }

            isBallPosStay = true;
            // Same test for the ball, using the position read in this step, again on X and Z only.
            for (int i = 0; i < stayCount; i++)
            {
                if ((float)System.Math.Round(ballPos.x, 3) < listInputBallPos[listInputBallPos.Count - i - 1].x - maxBallPosDeviation ||
                    (float)System.Math.Round(ballPos.x, 3) > listInputBallPos[listInputBallPos.Count - i - 1].x + maxBallPosDeviation ||
                    (float)System.Math.Round(ballPos.z, 3) < listInputBallPos[listInputBallPos.Count - i - 1].z - maxBallPosDeviation ||
                    (float)System.Math.Round(ballPos.z, 3) > listInputBallPos[listInputBallPos.Count - i - 1].z + maxBallPosDeviation)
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
                // Reached when any one of the three moved; the alpha rises 0.05 per step and is
                // capped, so 0.97 becomes 1 rather than 1.02.
                currentAlphaFade = Mathf.Min(1, currentAlphaFade);
            }
            else
            {
                // FadeOut trajectory
                currentAlphaFade -= 0.05f;
                // Reached only when all three stayed within tolerance across the whole window; the
                // alpha is floored at 0.
                currentAlphaFade = Mathf.Max(0, currentAlphaFade);
            }
        }
        // Just for failsafe
        if (listInput.Count > stayCount + 1)
        {
            // After the trim above, the lists hold at most stayCount + 1 entries as long as they
            // are filled and cleared together, so these logs flag a broken pairing.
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
    void Update()
    {
    }

    public void UpdateLinesDraw()
    {
        Vector3 startPoint = Singleton<PlaceSwitcher>.Instance.BallController.Position;
        Vector3 vsOriginal = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CurrentShotVelocity;
        var sideSpin = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CalculateSideSpin();
        // Side spin is negated and turned into a world-space sideways vector by the BallWatcher
        // transform; the loop below scales it up with time so the arc bends more the farther it
        // goes.
        Vector3 offsetPerStep = shootingObject.TransformDirection(new Vector3(-sideSpin, 0, 0));

        List<Vector3> points = new List<Vector3>();
        points.Add(startPoint);

        float startStepTime = 0.1f;
        float stepTime = startStepTime;
        float shiftY = 0;
        // Horizontal speed; it is passed to BallisticHeight with the vertical speed and also
        // divides the step time below.
        float vsTwoD = Mathf.Sqrt(vsOriginal.z * vsOriginal.z + vsOriginal.x * vsOriginal.x);

        // Samples at stepTime 0.1, 0.2, 0.3, … and keeps going while the returned height stays
        // above zero, i.e. above the start point.
        while ((shiftY = Geometry.BallisticHeight(new Vector2(vsTwoD, vsOriginal.y), stepTime)) > 0)
        {
            // Shift X and Z with wind influance
            float fraction = stepTime / vsTwoD;
            // step grows with stepTime, so the spin term grows with its square; e.g. with a 0.02 s
            // fixed step, stepTime 0.2 and horizontal speed 10, fraction is 0.02 and step is 1.
            float step = fraction * (1 / Time.fixedDeltaTime);
            float shiftX = (vsOriginal.x - offsetPerStep.x * step) * fraction;
            float shiftZ = (vsOriginal.z - offsetPerStep.z * step) * fraction;
            
            // Each sample is added twice so consecutive pairs form joined segments: start–p1,
            // p1–p2, p2–p3, …
            points.Add(new Vector3(startPoint.x + shiftX, startPoint.y + shiftY, startPoint.z + shiftZ));

            points.Add(new Vector3(startPoint.x + shiftX, startPoint.y + shiftY, startPoint.z + shiftZ));
            stepTime += startStepTime;
        }
        // Drops the trailing duplicate, leaving 2n points for n samples. If the very first sample
        // was not above zero, this removes the start point, the list is empty and the line keeps
        // what it last drew.
        points.RemoveAt(points.Count - 1);

        // Needs at least three samples (six points) before the line is updated.
        if (points.Count > 5) 
        {

            // Copies every point, since the division by 1 keeps the full count; the count is
            // already even here because it is 2n.
            List<Vector3> slicedPoints = new List<Vector3>();
            for (int i = 0; i < points.Count / 1; i++)
            {
                slicedPoints.Add(points[i]);
            }

            // Dotted line has to have even count of vertex
            if (slicedPoints.Count % 2 != 0)
            {
                slicedPoints.RemoveAt(slicedPoints.Count - 1);
            }

            // Then add the last two points for a nice crisp line
            for (int i = points.Count - 1; i > points.Count - 1 - 2 && i > 0; i--)
            {
                // Runs for i = Count - 1 and Count - 2, so it appends the last segment again in
                // reverse; e.g. three samples turn 6 points into 8, giving 4 segments.
                slicedPoints.Add(points[i]);
            }

            // Dotted line has to have even count of vertex
            if (slicedPoints.Count % 2 != 0)
            {
                slicedPoints.RemoveAt(slicedPoints.Count - 1);
            }

            // Pairs of points make segments, so there is one colour per segment and the array must
            // match that count.
            int segmentsCount = slicedPoints.Count / 2;
            Color[] colors = new Color[segmentsCount];
            for (int i = 0; i < segmentsCount; i++)
            {
                // At full visibility with the default curve, 4 segments get alphas 1, 0.75, 0.5
                // and 0.25.
                float alpha = currentAlphaFade - line3dFadeOut.Evaluate((float)i / segmentsCount);
                colors[i] = new Color(1, 1, 1, alpha);
            }

            Vector3[] newPoints = slicedPoints.ToArray();

            // Resized first so the line fits the new point count before the points and colours are
            // assigned.
            line3d.Resize(newPoints.Length);
            line3d.points3 = newPoints;
            line3d.SetColorsSmooth(colors);
            line3d.Draw3D();
        }
    }
}
