/*
 * Turns a pointer drag into a ball shot. BeginShoot clears the recorded samples. DuringShoot
 * appends each touch position with its time and refreshes the velocity preview. EndShoot takes the
 * velocity from the first and last samples and the side spin from how the samples bow away from
 * the straight start-to-end line. It then fires through the PlaceSwitcher's BallController and
 * sends tracking events. listInput and spinLastPointIndex are shared state, so the calls must run
 * in the order BeginShoot, DuringShoot repeatedly, then EndShoot.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Global;
using GA.API;
using UnitySharedLibrary.Global;

public class BallControl : MonoBehaviour
{
    public  HeadLookController headLookController;

    private float           initialMousePosY;
    private float           timeStamp;
    private Vector3         currentShotVelocity = Vector3.zero;
    private List<InputControlStructure> listInput = new List<InputControlStructure>();
    private Resolution      resolution;
    /// <summary>
    /// Index of the sample where the drag came to rest; the side-spin line ends there. -1 means no
    /// rest point has been found, so the last sample is used.
    /// </summary>
    private int             spinLastPointIndex = -1;

    private Transform       shootingObject = null;
    private Vector2         controlDelta = new Vector2(0, 0);

    public Kicker kicker;

    #region Control params

    public float    levelDenominator    = 400.0f;

    /// <summary>
    /// Divides the clamped drag length to give the force that scales the vertical and forward
    /// components.
    /// </summary>
    public float    forceDenominator    = 8.0f;

    public float    forceMax            = 20.0f;

    /// <summary>
    /// Divides the horizontal drag distance to give the sideways rotation term.
    /// </summary>
    public float    directionDenominator = 500.0f;

    #endregion

    void Awake()
    {
        // The shot and spin vectors are turned from this object's local space into world space,
        // and DistanceFromBall measures from its position.
        shootingObject = GameObject.Find("BallWatcher").transform;
        resolution = Screen.currentResolution;
    }

    public bool CanShoot()
    {
        return enabled && Singleton<PlaceSwitcher>.Instance.BallReady && Singleton<PlaceSwitcher>.Instance.IsPossibleToPlayTheBall();
    }

    /// <summary>
    /// Must run before DuringShoot: without the clear, samples from the previous drag would become
    /// the new start point.
    /// </summary>
    public void BeginShoot()
    {
        if (!CanShoot())
            return;

        MyLogger.Info("Fire 1 trigger released, reading force, level, direction, spin,... for shooting", null);

        // Reset the camera to avoid problem.
        Camera.main.GetComponent<PlayerLook>().ResetCamera();

        // Time stamp for us to known where it starts.
        timeStamp = Time.time;
        spinLastPointIndex = -1;

        listInput.Clear();
    }

    /// <summary>
    /// A rest point is looked for only after more than 20 samples and only once per drag. The drag
    /// counts as having rested when the new y equals the y of each of the last 8 samples.
    /// </summary>
    public void DuringShoot(UICamera.MouseOrTouch touch)
    {
        if (!CanShoot())
            return;

        // Compute sideSpin

        if (listInput.Count > 20 && spinLastPointIndex < 0)
        {
            int prevPointCheckCount = 8;
            bool equalspin = true;

            for (int i = 0; i < prevPointCheckCount; i++)
            {
                if (touch.pos.y != listInput[listInput.Count - i - 1].Position.y)
                {
                    equalspin = false;
                    break;
                }
            }

            if (equalspin)
            {
                MyLogger.Info("Touch movement still, spin count completed.", null);
                // The index points at the last stored sample, before the current touch is
                // appended.
                spinLastPointIndex = listInput.Count-1;
            }
        }

        listInput.Add(new InputControlStructure(touch.pos, Time.time));

        currentShotVelocity = ComputeCurrentShotVelocity();
    }

    /// <summary>
    /// Does not check CanShoot itself. ComputeCurrentShotVelocity returns zero when shooting is not
    /// allowed or nothing was recorded, so a nonzero result also guarantees that listInput[0]
    /// exists below.
    /// </summary>
    public void EndShoot()
    {
        currentShotVelocity = ComputeCurrentShotVelocity();
        if (currentShotVelocity != Vector3.zero)
        {
            if (!Singleton<PlaceSwitcher>.Instance.BallController.ShotRaw)
				MyLogger.Info("Attempt started", null);
            MyLogger.Info(string.Format("Ball control user input: level {0}, force {1}, direction {2}",
                    currentShotVelocity.y, currentShotVelocity.x, currentShotVelocity.z), null);
            MyLogger.Info("Fire 1 movement finished, firing ball", null);
            // Begin compute kick gesture.
            float sideSpin = this.CalculateSideSpin();
            // The spin is at most 0.1 in magnitude, so this sideways vector lies within ±0.2 on x
            // before it is turned into world space.
            Vector3 sideSpinVector = new Vector3(-2.0f * sideSpin, 0, 0);

            Singleton<PlaceSwitcher>.Instance.BallController.ShootBall(currentShotVelocity,
                                                                       shootingObject.TransformDirection(sideSpinVector), 0f);

            Singleton<PlaceSwitcher>.Instance.BallRespawning.ControlEndedAction();
            
            Vector2     startPos = listInput[0].Position;
            Vector2     endPos = listInput[listInput.Count - 1].Position;
            
            // mameplay tracking
            Design.NewEvent("Gui:Aiming:Start", new Vector3(startPos.x, 0, startPos.y));
            Design.NewEvent("Gui:Aiming:End", Time.time - listInput[0].Time, new Vector3(endPos.x, 0, endPos.y));
            Design.NewEvent("Gui:Aiming:Spin", sideSpin);
            
            float               w = Screen.width;
            float               h = Screen.height;
            
            Design.NewEvent("Gui:Screen:BottomLeft", new Vector3(0, 0, 0));
            Design.NewEvent("Gui:Screen:TopLeft", new Vector3(0, h, 0));
            Design.NewEvent("Gui:Screen:BottomRight", new Vector3(w, 0, 0));
            Design.NewEvent("Gui:Screen:TopRight", new Vector3(w, h, 0));
            
            Design.NewEvent("LevelProgress:" + Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.LevelId + ":Shoot",
                            Singleton<PlaceSwitcher>.Instance.playerCharacter.transform.position);
        }
    }

    /// <summary>
    /// Uses only the first and last samples. Horizontal and vertical pixel offsets are scaled by
    /// 450/2.4, converted to centimetres, and combined into a length clamped at 700.
    /// </summary>
    private Vector3 ComputeCurrentShotVelocity()
    {
        if (!CanShoot())
            return Vector3.zero;

        if (listInput.Count > 0)
        {
            Vector2 vStart = listInput[0].Position;
            Vector2 vEnd = listInput[listInput.Count - 1].Position;

            float level = Globals.ConvertPixelsToCm(450 * (vEnd.y - vStart.y) / 2.4f);
            float direction = Globals.ConvertPixelsToCm(450 * (vStart.x - vEnd.x) / 2.4f);

            controlDelta = Vector2.zero;

            float length = Mathf.Sqrt(direction * direction + level*level);

            //Game is not playable if ball goes to far away
            float maxLength = 700;
            // For example, direction 600 and level 800 give length 1000, so direction becomes 420
            // and length 700. Level is not rescaled, but only length is used after this point.
            if (length > maxLength) {
                direction = direction / length * maxLength;
                length = maxLength;
            }

            // determine the move direction.

            bool toFarthestDirection = (vStart.y - vEnd.y) < 0;

            // The x component below equals 5.5 times this value: (100 + 1000) / 200. Its sign is
            // flipped when the drag moves downward on screen.
            float rotationValue = -direction / directionDenominator;

            float distFromBall = DistanceFromBall;

            // The distance is capped at 3, so phi is at most 1.5 radians. A larger phi moves force
            // from the vertical y component into the forward z component, each scaled by 8 ×
            // force.
            float               phi = distFromBall / 2;
            float               force = length / forceDenominator;

            return toFarthestDirection ?
                shootingObject.TransformDirection(
                    new Vector3((rotationValue * 100 + 1000 * rotationValue) / 200, 8 * Mathf.Cos(phi) * force, 8 * Mathf.Sin(phi) * force)) :
                shootingObject.TransformDirection(
                    new Vector3(-(rotationValue * 100 + 1000 * rotationValue) / 200, 8 * Mathf.Cos(phi) * force, 8 * Mathf.Sin(phi) * force));
        }

        MyLogger.Info("No input drag data, no shoot", null);
        return Vector3.zero;
    }

    /// <summary>
    /// Measured from the BallWatcher transform to the ball's position.
    /// </summary>
    public float DistanceFromBall
    {
        // compute distance from ball, clamping at 3 meters
        get { return Mathf.Min(3, Vector3.Distance(shootingObject.position, Singleton<PlaceSwitcher>.Instance.BallController.Position)); }
    }

    public void DisplayControlOutput()
    {
        foreach (InputControlStructure item in listInput)
        {
            MyLogger.Info(item, null);
        }
    }

    /// <summary>
    /// Draws a line through the first sample and the end sample, which is the rest point if one was
    /// found. For each earlier sample it sums the horizontal gap between the line's x at that
    /// sample's y and the sample's own x. The result is always within [-0.1, 0.1].
    /// </summary>
    public float CalculateSideSpin()
    {
        if (listInput.Count == 0)
        {
            return 0;
        }

        Vector2 vStart = listInput[0].Position;
        int index = (spinLastPointIndex < 0) ? listInput.Count - 1 : spinLastPointIndex;
        Vector2 vEnd = listInput[index].Position;
        float intercept, slope;

        // A vertical line would divide by zero. A tiny divisor stands in, giving a very steep
        // slope instead.
        if (vStart.x == vEnd.x)
        {
            slope = (float) ((vStart.y - vEnd.y) / 0.000001);
        }
        else 
        {
            slope = (vStart.y - vEnd.y) / (vStart.x - vEnd.x);
        }
        
        // The loop divides by the slope, so a horizontal line gets a tiny nonzero slope.
        if (slope == 0)
        {
            slope = 0.000001f;
        }

        intercept = vStart.y - slope * vStart.x;        
        float totalCurving = 0;

        for (int i = 0; i < index; i++)
        {
            InputControlStructure input = listInput[i];
            float x = (input.Position.y - intercept) / slope;
            
            float currentCurving = x - input.Position.x;
            totalCurving += currentCurving;
        }

        float scaledCurving = totalCurving / 200;

        // For example, a total curving of 6000 gives 30, which is clamped to 20, then divided by
        // 200 to give 0.1.
        float sideSpin = Mathf.Sign(scaledCurving) * Mathf.Min(Mathf.Abs(scaledCurving), 20) / 200;
        return sideSpin;
    }

    public bool MouseInHorizontalMovementZone()
    {
        float topHorizontalZone = Screen.height * 3 / 4f;        
        Rect horizontalAreaRect = new Rect(0, topHorizontalZone, Screen.width, Screen.height);
        // Input y counts from the bottom and Rect y counts from the top, so y is flipped. The
        // rectangle then covers the bottom quarter of the screen.
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        return horizontalAreaRect.Contains(mousePos);
    }

    public Vector3 CurrentShotVelocity
    {
        get { return currentShotVelocity; }
    }
}
