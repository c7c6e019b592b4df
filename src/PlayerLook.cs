/*
 * Each Update, picks a point to look at from the ball watcher's mode, then turns this object and
 * cameraProxymator toward it. WatchBall sets lookPosition and aims the BallWatcher object
 * according to BallWatcher.watchType. Update then measures yaw and pitch from the
 * cameraPositioner's forward axis to that point in the positioner's local space, and tweens to the
 * result. InitializeCamera, ResetCamera and BallBounceOnTheFloor decide whether pitch freezes
 * after a bounce. Awake finds BallWatcher and BallWatcherPositioner by name, so both must exist in
 * the scene.
 */
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

[AddComponentMenu("Camera-Control/Player Look")]
public class PlayerLook : MonoBehaviour
{
    /// <summary>
    /// Update acts only for PlayerXAndY; the other values leave the rotation untouched.
    /// </summary>
    public enum RotationAxes
    {
        PlayerXAndY,
        PlayerX,
        PlayerY
    }

    public GameObject cameraPositioner;
    public Transform cameraProxymator;
    /// <summary>
    /// CalculateSmoothRotationX and CalculateSmoothRotationY sample viewCurve at rotation divided
    /// by its limit. Inputs up to 1 therefore reach only the first third of its 0 to 3 time range.
    /// </summary>
    public AnimationCurve viewCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(3, 1));
    public AnimationCurve viewCurveReverse = new AnimationCurve(new Keyframe(0, 0), new Keyframe(3, 1));
    public RotationAxes axes = RotationAxes.PlayerXAndY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -60F;
    public float maximumY = 60F;

    private float rotationY;
    private float rotationX;

    public bool locked;

    private Transform shootingObject;
    private Transform shootingObjectPositioner;
    private BallWatcher ballWatcher;
    /// <summary>
    /// While true, pitch uses lastCameraToBallAngleY. It is set only by BallBounceOnTheFloor, after
    /// ResetCamera has armed readyForTrigger and while allTimeFollow is false.
    /// </summary>
    private bool ballBounceTriggered;
    private bool readyForTrigger;
    private bool allTimeFollow;
    private float lastCameraToBallAngleY;
    private Vector3 _rotateVelocity = Vector3.zero;
    private Vector3 lookPosition;

    private GameObject triggerForLook;

    private AccelerationHelper _accelerationHelper;

    void Awake()
    {
        _accelerationHelper = GetComponent<AccelerationHelper>();

        // Frozen so physics cannot turn the object that Update rotates.
        if (rigidbody)
            rigidbody.freezeRotation = true;

        shootingObject = GameObject.Find("BallWatcher").transform;
        shootingObjectPositioner = GameObject.Find("BallWatcherPositioner").transform;
        ballWatcher = shootingObject.GetComponent<BallWatcher>();
    }

    void OnEnable()
    {
        lookPosition = Camera.main.transform.forward;
        // Cached on each enable. When it is null, CameraAndHeading mode looks straight at the ball
        // and isOnTop never becomes true.
        triggerForLook = Singleton<PlaceSwitcher>.Instance.GetActualGoalTriggerForLookObject();
    }

    void Update()
    {
        WatchBall();

        var deltaX = 0f;
        var deltaY = 0f;

        if (axes == RotationAxes.PlayerXAndY)
        {
            rotationX += deltaX*sensitivityX;
            rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);

            // The positioner's own forward in its local space is its z axis, so P1 below is (1,0)
            // in both planes.
            Vector3 localForward = cameraPositioner.transform.InverseTransformDirection(cameraPositioner.transform.forward);

            Vector2 P1 = Vector2.zero, P2 = Vector2.zero;
            var isOnTop = false;
            var bLocalPosition = cameraPositioner.transform.InverseTransformPoint(lookPosition);
            var pLocalPosition = cameraPositioner.transform.InverseTransformPoint(transform.position);

            // The yaw plane uses (z, x), and P2 is the look point relative to this object. For
            // example, a point 2 ahead and 2 right gives P2 = (2,2), an angle of 45 and Sign(0-2)
            // = -1, so the yaw difference is -45 minus rotationX.
            P1 = new Vector2(localForward.z, localForward.x);
            P2 = new Vector2(bLocalPosition.z, bLocalPosition.x) - new Vector2(pLocalPosition.z, pLocalPosition.x);

            float betaX = rotationX;
            float ballZBetaAngleDifference = Mathf.Sign(P1.y - P2.y)*Vector2.Angle(P1, P2) - betaX;

            // Set when a goal trigger exists and the look point is less than 1 unit ahead of the
            // positioner. Update then skips rotating and holds the last orientation.
            if (triggerForLook != null && bLocalPosition.z < 1)
            {
                isOnTop = true;
            }

            // BetaY
            var min = -20f;
            var max = 45f;

            rotationY += deltaY*sensitivityY;
            rotationY = 0f;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            P1 = new Vector2(localForward.z, localForward.y);
            P2 = new Vector2(bLocalPosition.z, bLocalPosition.y) - new Vector2(pLocalPosition.z, pLocalPosition.y);

            // This is positive when the look point is above the forward axis. It is negated in genAngle below
            // because positive X Euler angles pitch down.
            float originalAngle = Mathf.Sign(P2.y - P1.y)*Vector2.Angle(P1, P2);
            float betaY = rotationY;
            float ballZBetaAngleDifferenceY;
            // After a bounce, pitch keeps the angle saved on the last frame before it, so the
            // camera stops tilting after the ball.
            if (!ballBounceTriggered)
            {
                ballZBetaAngleDifferenceY = originalAngle + betaY;
                lastCameraToBallAngleY = originalAngle;
            }
            else
            {
                ballZBetaAngleDifferenceY = lastCameraToBallAngleY + betaY;
            }
                
            // Pitch floor example: an originalAngle of -30 with betaY 0 gives -30 < -20. The
            // difference is set to -20, and rotationY becomes Max(-20 + 30, 0) = 10.
            if (ballZBetaAngleDifferenceY < min)
            {
                rotationY = Mathf.Max(min - originalAngle, betaY);
                ballZBetaAngleDifferenceY = min;
            }

            if (!isOnTop)
            {
                // Yaw subtracts the signed difference from the positioner's current local yaw;
                // roll keeps this object's own z.
                var genAngle = new Vector3(-ballZBetaAngleDifferenceY, cameraPositioner.transform.localEulerAngles.y - ballZBetaAngleDifference, transform.localEulerAngles.z);

                // This object turns through CustomTween, while cameraProxymator jumps to the same
                // angles at once.
                CustomTween.RotateUpdate(gameObject, genAngle, 0.1f, true);
                cameraProxymator.localEulerAngles = genAngle;
            }
        }
    }

    /// <summary>
    /// Lets other code run a full look update outside Unity's own Update call.
    /// </summary>
    public void EnforceUpdate()
    {
        Update();
    }

    internal void FixedUpdate()
    {
    }

    /// <summary>
    /// When moving outward (positive rotationX with positive delta), returns
    /// viewCurve(rotationX/maximumX)*maximumX. When moving back, it first snaps rotationX to that
    /// value if it exceeded maximumX, then returns rotationX. The negative side uses minimumX the
    /// same way, and zero returns 0.
    /// </summary>
    private float CalculateSmoothRotationX(float delta, float multiplier)
    {
        var xRotation = rotationX/multiplier;

        if (rotationX > 0)
        {
            var value = viewCurve.Evaluate(rotationX/maximumX)*maximumX;

            if (delta > 0)
                xRotation = value;
            else
            {
                if (rotationX > maximumX)
                    rotationX = value;

                xRotation = rotationX;
            }
        }
        else if (rotationX < 0)
        {
            var value = viewCurve.Evaluate(rotationX/minimumX)*minimumX;

            if (delta < 0)
                xRotation = value;
            else
            {
                if (rotationX < minimumX)
                    rotationX = value;

                xRotation = rotationX;
            }
        }

        return xRotation;
    }

    /// <summary>
    /// Same scheme as CalculateSmoothRotationX, applied to rotationY with minimumY and maximumY.
    /// </summary>
    private float CalculateSmoothRotationY(float delta, float multiplier)
    {
        var yRotation = rotationY/multiplier;

        if (rotationY > 0)
        {
            var value = viewCurve.Evaluate(rotationY/maximumY)*maximumY;

            if (delta > 0)
                yRotation = value;
            else
            {
                if (rotationY > maximumY)
                    rotationY = value;

                yRotation = rotationY;
            }
        }
        else if (rotationY < 0)
        {
            var value = viewCurve.Evaluate(rotationY/minimumY)*minimumY;

            if (delta < 0)
                yRotation = value;
            else
            {
                if (rotationY < minimumY)
                    rotationY = value;

                yRotation = rotationY;
            }
        }

        return yRotation;
    }

    private void WatchBall()
    {
        var placeSwitcher = Singleton<PlaceSwitcher>.Instance;

        switch (ballWatcher.watchType)
        {
            // In Camera mode the watcher keeps the positioner's heading, and the look point is the
            // ball itself.
            case BallWatcher.WatchType.Camera:
                shootingObject.transform.forward = shootingObjectPositioner.transform.forward;
                lookPosition = placeSwitcher.BallController.Position;

                break;

            // The watcher turns toward the ball on the horizontal plane. With no goal trigger, the
            // look point is the ball at the positioner's height, and the return skips the rest.
            case BallWatcher.WatchType.CameraAndHeading:

                Vector3 ballPosition = placeSwitcher.BallController.Position;

                shootingObject.transform.LookAt(new Vector3(ballPosition.x, shootingObjectPositioner.position.y, ballPosition.z));

                if (triggerForLook == null)
                {
                    
                    lookPosition = new Vector3(ballPosition.x, shootingObjectPositioner.position.y, ballPosition.z);
                    return;
                }

                Vector3 triggerPosition = triggerForLook.transform.position;

                Vector3 ballRelativeToPlayer = placeSwitcher.playerCharacter.transform.InverseTransformPoint(ballPosition);

                // The look point moves only when the ball is in front of the player character;
                // otherwise lookPosition keeps its previous value.
                if (ballRelativeToPlayer.z > 0)
                {
                    var maxX = 0.6f;
                    var maxY = 0.6f;

                    var triggerViewport = (Vector2) Camera.main.WorldToViewportPoint(triggerPosition);
                    var ballViewport = (Vector2) Camera.main.WorldToViewportPoint(ballPosition);
                    
                    // The ball's viewport position is pulled within 0.6 of the trigger on each
                    // axis before the midpoint is taken, so both stay in frame. Depth is the
                    // trigger's distance along the camera's forward axis.
                    ballViewport = new Vector2(RepairedViewportDistance(triggerViewport.x, ballViewport.x, maxX),
                                                 RepairedViewportDistance(triggerViewport.y, ballViewport.y, maxY));

                    var point = (ballViewport + triggerViewport)/2;
                   
                    lookPosition = Camera.main.ViewportToWorldPoint(new Vector3(point.x, point.y,
                        Camera.main.transform.InverseTransformPoint(triggerPosition).z));
                }

                break;
            case BallWatcher.WatchType.Heading:
                ballPosition = placeSwitcher.BallController.Position;
                
                // The watcher aims at the ball at a fixed height of 1.5, while the look point
                // follows this object's forward.
                shootingObject.transform.LookAt(new Vector3(ballPosition.x, 1.5f, ballPosition.z));
                
                lookPosition = transform.forward;

                break;
            default:
                lookPosition = transform.forward;

                break;
        }
    }

    /// <summary>
    /// Limits the ball to at most max from the trigger on one axis. For example, trigger 0.5, ball
    /// 1.3 and max 0.6 give a distance of -0.8 and sign -1, so the ball becomes 1.1. Values within
    /// range return unchanged.
    /// </summary>
    private float RepairedViewportDistance(float trigger, float ball, float max)
    {
        float distance = trigger - ball;
        float sign = Mathf.Sign(distance);

        if (Mathf.Abs(distance) > max)
            ball = trigger - sign*max;

        return ball;
    }

    /// <summary>
    /// Reading this also re-aims the BallWatcher object, because WatchBall runs first.
    /// </summary>
    public Vector3 LookPosition
    {
        get { 
            WatchBall(); //refreshes ball position
            return lookPosition; 
        }
    }

    /// <summary>
    /// Disarms bounce tracking, so bounces are ignored until ResetCamera is called.
    /// </summary>
    public void InitializeCamera()
    {
        readyForTrigger = false;
        ballBounceTriggered = false;
    }

    /// <summary>
    /// Arms bounce tracking and clears any freeze, so the next floor bounce can freeze the pitch.
    /// </summary>
    public void ResetCamera()
    {
        readyForTrigger = true;
        ballBounceTriggered = false;
    }

    public void BallBounceOnTheFloor()
    {
        if (!allTimeFollow && readyForTrigger)
            ballBounceTriggered = true;
    }

    /// <summary>
    /// Write-only. While true, BallBounceOnTheFloor ignores bounces, so pitch keeps following the
    /// ball.
    /// </summary>
    public bool AllTimeFollow
    {
        set { allTimeFollow = value; }
    }
}
