/*
 * Draws 2D screen-space aiming aids with Vectrosity: a small circle at the bottom centre of the
 * screen, a second circle displaced from it by the drag since the first touch, and a curve between
 * them bent by the side spin. Start creates the lines, so it must run before Draw. DrawStart
 * stores the first touch and the anchor point, Draw rebuilds every shape on each call, and DrawEnd
 * and the DrawEstimateLine setter empty them.
 */
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;

using UnityEngine;

using Vectrosity;

using UnitySharedLibrary.Global;
using UnitySharedLibrary.Utils;

[RequireComponent(typeof(NGUIPanelMove))]
public class DFDrawLines : MonoBehaviour 
{
    public Kicker kicker;

    /// <summary>
    /// First touch circle drawing objects
    /// </summary>
    Vector2 firstTouchPos;
    int firstTouchCircleSegments = 30;
    VectorLine firstTouchCircle;
    Vector2[] firstTouchCirclePoints;
    public Material firstTouchMaterial;

    /// <summary>
    /// UpTouch line drawing objects
    /// </summary>
    int upTouchCircleSegments = 30;
    VectorLine upTouchCircle;
    Vector2[] upTouchCirclePoints;
    public Material upTouchMaterial;

    /// <summary>
    /// Estime line drawing objects
    /// </summary>
    int estimateLineSegments = 60;
    VectorLine estimateLine;
    Vector2[] estimateLinePoints;
    Vector2[] estimateLineCurvePoints;
    bool drawEstimateLine = true;
    public Material touchLineEstimate;

    /// <summary>
    /// Test touch circle drawing objects
    /// </summary>
    VectorLine testTouchCircle;
    Vector2[] testTouchCirclePoints;

    /// <summary>
    /// Added to every current touch position before the drag is measured; firstTouchPos is stored
    /// without it.
    /// </summary>
    public Vector2 offset = new Vector2(10, 10);

    Vector2 ballTouchPos;

    private void Start()
    {
        VectorLine.SetCamera(true);
        // Create Vector2 array for VectorLine construction
        firstTouchCirclePoints = new Vector2[firstTouchCircleSegments + 1];
        // A continuous line of N segments needs N + 1 points, hence the +1 on each points array.
        firstTouchCircle = new VectorLine("Line", firstTouchCirclePoints, firstTouchMaterial, 3.0f, LineType.Continuous);

        upTouchCirclePoints = new Vector2[upTouchCircleSegments + 1];
        upTouchCircle = new VectorLine("Line", upTouchCirclePoints, upTouchMaterial, 3.0f, LineType.Continuous);

        estimateLinePoints = new Vector2[estimateLineSegments + 1];
        estimateLine = new VectorLine("Curve", estimateLinePoints, touchLineEstimate, 8.0f, LineType.Continuous, Joins.Weld);
        estimateLine.depth = 1;
        // Create points array for testTouchCircle
        testTouchCirclePoints = new Vector2[upTouchCircleSegments + 1];
        testTouchCircle = new VectorLine("Line", testTouchCirclePoints, upTouchMaterial, 3.0f, LineType.Continuous);
    }

    public void DrawStart(UICamera.MouseOrTouch touch)
    {
        // Screen-space anchor for all shapes: horizontally centred, on the bottom edge.
        ballTouchPos = new Vector2(Screen.width / 2f, 0);
        firstTouchPos = touch.pos;
    }
    public void DrawEnd()
    {
        firstTouchCircle.ZeroPoints();
        firstTouchCircle.Draw();

        upTouchCircle.ZeroPoints();
        upTouchCircle.Draw();

        estimateLine.ZeroPoints();
        estimateLine.Draw();

        testTouchCircle.ZeroPoints();
        testTouchCircle.Draw();
    }
    public void Draw(UICamera.MouseOrTouch touch)
    {
        Vector2 touchPos = touch.pos;
        touchPos += offset;

#pragma warning disable 612,618
        //***** Draw circles
        firstTouchCircle.MakeEllipse(ballTouchPos, 10, 10, firstTouchCircleSegments);
        firstTouchCircle.Draw();

        // Oriented so its Y is never negative: with first touch (100, 100), a touchPos of (120,
        // 150) gives (20, 50), while (120, 50) gives (-20, 50), so the second circle sits at or
        // above the anchor.
        Vector2 dif = touchPos.y > firstTouchPos.y ? touchPos - firstTouchPos : firstTouchPos - touchPos;
        // 700 / 450 × 2.54 is about 3.95 before conversion to pixels; the drag is then passed to
        // ComputeConstrainedVelocity with that pixel limit.
        float maxDistance = 700f / 450 * 2.54f;
        maxDistance = Globals.ConvertCmToPixels(maxDistance);
        dif = Geometry.ComputeConstrainedVelocity(dif, maxDistance);
        upTouchCircle.MakeEllipse(ballTouchPos + dif, 10, 10, upTouchCircleSegments);
        upTouchCircle.Draw();

        //*****Draw the line
        if (drawEstimateLine)
        {
            // Side spin scaled by 200 × -10, i.e. -2000, so a side spin of 0.01 gives -20.
            float curveSpinTouchPosChange = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>().CalculateSideSpin()*200 * -10;
            Vector2 curveTouchPosChange = dif;
            Vector2 curveTouchEndDif = Geometry.GetSpinVector(curveSpinTouchPosChange, ballTouchPos, ballTouchPos + curveTouchPosChange);

            // Filled in the library's anchor, control, anchor, control order: the curve starts at
            // the anchor, is pulled towards the spin point, and ends at the displaced circle,
            // whose control point coincides with it.
            estimateLineCurvePoints = new Vector2[4];
            estimateLineCurvePoints[0] = ballTouchPos;
            estimateLineCurvePoints[1] = curveTouchEndDif;
            estimateLineCurvePoints[2] = ballTouchPos + curveTouchPosChange;
            estimateLineCurvePoints[3] = ballTouchPos + curveTouchPosChange;
        
            estimateLine.MakeCurve(estimateLineCurvePoints[0], estimateLineCurvePoints[1], estimateLineCurvePoints[2], estimateLineCurvePoints[3], estimateLineSegments);
            estimateLine.SetTextureScale(1);
            estimateLine.Draw();
        }
#pragma warning restore 612,618
    }

    /// <summary>
    /// Setting false clears the curve immediately; setting true only shows again on the next Draw.
    /// </summary>
    public bool DrawEstimateLine
    {
        set
        {
            if (value == false)
            {
                estimateLine.ZeroPoints();
                estimateLine.Draw();
            }
            drawEstimateLine = value;
        }
    }
}
