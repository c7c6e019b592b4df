/*
 * Drives a goalkeeper or blocking player through Animator parameters during a shot. CatchBall
 * reads BallTarget's predicted impact point and maps it to a goal sector. Keepers use
 * GoalSectorsFactory sectors and get a delayed animation choice from CatchBallCoroutine; other
 * types get a BlockingBoyGoalSector index of 0, 2, 4, 6 or 8. Each physics step FixedUpdate reads
 * the animator state, looks at the ball, consumes sector parameters to schedule Reaction and
 * clears one-shot flags. For blockers it also moves sideways to stay between ball and goal and
 * strikes when the ball is close. BasicPosition restores the starting pose and parameters between
 * attempts.
 */
using System.Collections;
using Assets.Scripts.Extensions;
using Assets.Scripts.Global;
using Assets.Scripts.Minigames.Penalty;
using Assets.Scripts.NGUI;
using UnityEngine;
using UnitySharedLibrary.Global;

public class BoyBehaviour : GoalKeeper, IAnimatedCharacter, IGoalKeeper, IObserver
{
    public enum BoyType
    {
        GoalKeeper,
        Blocking,
        BallCollider
    }
    
    /// <summary>
    /// IK limbs are switched off in BasicPosition; HandMotionCoroutine resets their transition and
    /// returning flags to move a hand toward the ball.
    /// </summary>
    public IkLimbC ikLimbLeft;

    public IkLimbC ikLimbRight;

    /// <summary>
    /// Carries a BallTarget that predicts the impact point and TimeToImpact; CatchBall refreshes it
    /// before reading its position.
    /// </summary>
    public Transform ballTarget;
    public Transform elbowTarget;

    public Transform model;

    public Transform goal;
    /// <summary>
    /// When false, a blocker still plays strafe animations but its transform is not moved.
    /// </summary>
    public bool BlockingBoyCenterMovement = true;
    public BoyType boyType;
    /// <summary>
    /// Added to the blocker's goal-space aim x, which shifts where it stands relative to the ball
    /// line.
    /// </summary>
    public float BlockingBoyCenterOffset;
    /// <summary>
    /// Applied as the look-at weight each physics step and eased toward 1 at a rate set by
    /// lookSmoother.
    /// </summary>
    public float lookWeight;
    public float lookSmoother = 3;

    private GoalSectorsFactory goalSectors;

    /// <summary>
    /// Scratch object created in Start. HandMotionCoroutine moves it to an animation's end position
    /// so the ball target can be expressed in that pose's local space.
    /// </summary>
    private GameObject tempEndPoint;

    private Animator animator;

    /// <summary>
    /// Hashes of full-path state names, compared with currentBaseState.nameHash. They must match
    /// the controller's state paths exactly, or the FixedUpdate checks never match.
    /// </summary>
    public static readonly int IDLE_STATE = Animator.StringToHash("Base Layer.Brankar_idle1_aa");
    public static readonly int RADOST_STATE = Animator.StringToHash("Base Layer.Brankar_radost_aa");
    public static readonly int SMUTEK_STATE = Animator.StringToHash("Base Layer.Brankar_smutek_aa");

    public static readonly int STRIKE_STATE = Animator.StringToHash("Base Layer.Kluk_vypad");
    public static readonly int STRAFE_LEFT_STATE = Animator.StringToHash("Base Layer.Kluk_L_Ukrok_aa");
    public static readonly int STRAFE_RIGHT_STATE = Animator.StringToHash("Base Layer.Kluk_R_Ukrok_aa");

    private AnimatorStateInfo currentBaseState;

    private MecanimHeadLookController headLookController;

    /// <summary>
    /// World pose captured in Start and restored by BasicPosition.
    /// </summary>
    private Vector3 _originalPosition;
    private Quaternion _originalRotation;
    private MecanimExtension _mecanimExtension;

    #region Implementation of IGoalKeeper

    public AnimatorStateInfo CurrentBaseState
    {
        get { return currentBaseState; }
    }

    #endregion

    #region MonoBehaviour methods

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        headLookController = this.GetComponent<MecanimHeadLookController>();
        _mecanimExtension = this.GetComponent<MecanimExtension>();
    }

    private void Start()
    {
        tempEndPoint = new GameObject("tempEndPoint");
        tempEndPoint.transform.position = model.transform.position;
        tempEndPoint.transform.rotation = model.transform.rotation;
        this._originalPosition = this.transform.position;
        this._originalRotation = this.transform.rotation;
    }

    internal void OnEnable()
    {
        // Sectors are rebuilt on every enable, including the deactivate and reactivate in
        // BasicPosition; keepers also align them to their own transform.
        goalSectors = GoalSectorsFactory.Create(goal);
        if (this.boyType == BoyType.GoalKeeper)
        {
            this.goalSectors.SetGoalSectorsToGoalKeeperPosition(this.transform);
        }
    }

    #endregion

    #region Implementation of IAnimatedCharacter

    public override void BasicPosition()
    {
        this.transform.position = this._originalPosition;
        this.transform.rotation = this._originalRotation;
        
        // Toggling the object re-runs OnEnable when its parent is active, so goalSectors is
        // recreated before ClearSectors runs below.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        this.ikLimbRight.enabled = false;
        this.ikLimbLeft.enabled = false;

        this.animator.SetBool("GoalScored", false);
        // -1 means no sector; FixedUpdate acts only when GoalSector is 0 or more. FollowBall true
        // lets a blocker track the ball again.
        this.animator.SetInteger("GoalSector", -1);
        this.animator.SetBool("Reaction", false);
        this.animator.SetBool("FollowBall", true);
        this.animator.SetBool("Strike", false);
        
        this.goalSectors.ClearSectors();
    }

    public void AttemptEnded(IBallScoringInfo scoringInfo)
    {
        this.animator.SetBool(
          "GoalScored",
          scoringInfo.Scored());
    }

    public override void CatchBall()
    {
        // Clearing FollowBall stops a blocker's tracking and striking in FixedUpdate.
        this.animator.SetBool("FollowBall", false);

        MyLogger.Info("Catching ball");
        // Refreshes the prediction first so the target and TimeToImpact describe the current shot.
        this.ballTarget.GetComponent<BallTarget>().UpdateTarget();
        var target = this.ballTarget.position;
        GoalSector goalSector;
        if (this.boyType == BoyType.GoalKeeper)
        {
            goalSector = this.goalSectors.GetSector(target);
        }
        else // this.boyType == BoyType.Blocking
        {
            // Every type other than GoalKeeper, BallCollider included, takes this branch. A target
            // counts when boy-local |x| < 0.75. Within 0.15 of centre it gets index 4. Otherwise
            // positive x gives 0 when y > 0.75 and 6 when not, and negative x gives 2 or 8. For
            // example, x -0.4 and y 1.0 gives 2, while x 0.9 gives no sector.
            var targetInBoySpace = this.transform.InverseTransformPoint(target);
            var targetXInBoySpace = targetInBoySpace.x;
            var targetYInBoySpace = targetInBoySpace.y;
            bool isInBlockingZone = Mathf.Abs(targetXInBoySpace) < 0.75f;

            if (isInBlockingZone)
            {
                var insideIndex = 4;
                if (Mathf.Abs(targetXInBoySpace) > 0.15f)
                {
                    if (targetXInBoySpace > 0.0f)
                    {
                        insideIndex = (targetYInBoySpace > 0.75f) ? 0 : 6;
                    }
                    else
                    {
                        insideIndex = (targetYInBoySpace > 0.75f) ? 2 : 8;
                    }
                }
                goalSector = new BlockingBoyGoalSector(insideIndex);
            }
            else
            {
                goalSector = null;
            }
        }
        if (goalSector != null && goalSector.Zone != null) goalSector.HighlightSector();
        var recentTimeToImpact = this.ballTarget.GetComponent<BallTarget>().TimeToImpact;
        if (goalSector != null)
        {
            // Keepers wait in the coroutine before committing to a sector; blockers set GoalSector
            // at once, and FixedUpdate handles the rest.
            if (this.boyType == BoyType.GoalKeeper)
            {
                MyLogger.Info(string.Format("Ball fired to sector: {0}", goalSector));
                StartCoroutine(this.CatchBallCoroutine(recentTimeToImpact, goalSector, this.ballTarget.position));
            }
            else
            {
                this.animator.SetInteger("GoalSector", goalSector.Index);
            }
        }
        else
        {
            MyLogger.Info("No appropriate target sector determined (ball is heading probably outside goal)");
        }
    }

    private IEnumerator CatchBallCoroutine(float timeToImpact, GoalSector goalSector, Vector3 targetPosition)
    {
        var delays = goalSector.AnimationTimes;
        var animations = goalSector.Animations;
        var sectorSwitchType = goalSector.SectorSwitchType;
        int animationIndex = 0;

        // The switch type decides which of the sector's animations is played.
        switch (sectorSwitchType)
        {
            case GoalSector.SwitchType.Time:
                // Picks the index just before the first animation whose lead time no longer fits
                // before impact, or 0 if even the first does not fit. For example, delays 0.3, 0.6
                // and 0.9 with timeToImpact 0.7 give index 1.
                for (int index = 0; index < animations.Count; ++index)
                {
                    if (timeToImpact - delays[index] > 0)
                    {
                        animationIndex = index;
                    }
                    else
                    {
                        break;
                    }
                }

                break;
            case GoalSector.SwitchType.Position:
                // Splits the zone rectangle into thirds along goal-space x: the left third gives
                // 2, the middle 1 and the right 0, so the sector needs at least three animations.
                // For example, zone x 1 and width 3 with target x 2.5 gives 1.
                var targetInGoalSpace = this.goal.InverseTransformPoint(targetPosition);
                float sectorWidth = goalSector.ZoneRectangle.width;
                if (targetInGoalSpace.x < goalSector.ZoneRectangle.x + sectorWidth*1.0f/3.0f)
                {
                    animationIndex = 2;
                }
                else if (targetInGoalSpace.x < goalSector.ZoneRectangle.x + sectorWidth*2.0f/3.0f)
                {
                    animationIndex = 1;
                }
                else
                {
                    animationIndex = 0;
                }
                break;
            default:
                // The integer Range excludes its upper bound, so the result is always a valid
                // index.
                animationIndex = UnityEngine.Random.Range(0, animations.Count);
                break;
        }

        // A lead time longer than the time left gives a negative delay, which the wait below
        // clamps to zero so the animation starts at once.
        var delay = timeToImpact - delays[animationIndex];

        MyLogger.Info(delays[animationIndex]);

        var animation = animations[animationIndex];

        yield return new WaitForSeconds(Mathf.Max(0.0f, delay));

        MyLogger.Info(string.Format("Catching ball with '{0}' animation", animation));

        // FixedUpdate reads both values and resets them to -1 once the animator leaves idle.
        this.animator.SetInteger("GoalSectorInsideIndex", animationIndex);
        this.animator.SetInteger("GoalSector", goalSector.Index);
    }

    /// <summary>
    /// After the reaction time, expresses the ball target relative to the animation's end pose.
    /// Local z above 0.2 resets the left limb's flags and below -0.2 the right one's. The target's
    /// z is then set to that hand's z minus 0.125; inside the dead zone nothing changes.
    /// </summary>
    private IEnumerator HandMotionCoroutine(float timeForReaction, string animationName)
    {
        yield return new WaitForSeconds(timeForReaction);
        var animationInfo = this.GetComponent<AnimationInfoWrapper>().EndPositions[animationName];

        this.tempEndPoint.transform.position = animationInfo.modelPosition;


        Vector3 modelLocalBallTarget = this.tempEndPoint.transform.InverseTransformPoint(this.ballTarget.position);

        const float middleDeadZone = 0.2f;

        if (modelLocalBallTarget.z > middleDeadZone)
        {
            this.ikLimbLeft.transition = 0.0f;
            this.ikLimbLeft.returning = false;
            this.ballTarget.position = new Vector3(
                this.ballTarget.position.x, this.ballTarget.position.y, animationInfo.leftHandPosition.z - 0.125f);
        }
        else if (modelLocalBallTarget.z < -middleDeadZone)
        {
            this.ikLimbRight.transition = 0.0f;
            this.ikLimbRight.returning = false;
            this.ballTarget.position = new Vector3(
                this.ballTarget.position.x, this.ballTarget.position.y, animationInfo.rightHandPosition.z - 0.125f);
        }
    }

    #endregion

    public void FixedUpdate()
    {
        // Cached for CurrentBaseState and for every state check below; layer 0 is the base layer.
        this.currentBaseState = this.animator.GetCurrentAnimatorStateInfo(0);

        var ballController = PlaceSwitcher.Instance.BallController;
        if (ballController != null)
        {
            Vector3 ballPosition = ballController.Position;

            this.animator.SetLookAtWeight(this.lookWeight);
            this.animator.SetLookAtPosition(ballPosition);
            // Eases the weight toward 1. For example, lookSmoother 3 with a 0.02 step closes 6% of
            // the remaining gap per step.
            this.lookWeight = Mathf.Lerp(this.lookWeight, 1.0f, Time.deltaTime * this.lookSmoother);
            if (currentBaseState.nameHash != IDLE_STATE)
            {
                // A non-negative sector means CatchBall set one for this shot. It is consumed by
                // resetting to -1, so the checks below run once per shot. Reaction is scheduled
                // 0.5 s later for sectors 1 and 7, and for the listed inside indices of sectors 3,
                // 5, 6 and 8.
                var goalSector = this.animator.GetInteger("GoalSector");
                if (goalSector >= 0)
                {
                    var goalSectorInsideIndex = this.animator.GetInteger("GoalSectorInsideIndex");
                    if (!this.animator.GetBool("Reaction"))
                    {
                        this.animator.SetInteger("GoalSector", -1);
                        this.animator.SetInteger("GoalSectorInsideIndex", -1);

                        const float reactionTime = 0.5f;

                        if (goalSector == 1)
                        {
                            StartCoroutine("SetReaction", reactionTime);
                        }
                        if (goalSector == 3)
                        {
                            if (goalSectorInsideIndex == 2)
                            {
                                StartCoroutine("SetReaction", reactionTime);
                            }
                        }
                        if (goalSector == 5)
                        {
                            if (goalSectorInsideIndex == 0)
                            {
                                StartCoroutine("SetReaction", reactionTime);
                            }
                        }
                        if (goalSector == 6)
                        {
                            if (goalSectorInsideIndex == 2)
                            {
                                StartCoroutine("SetReaction", reactionTime);
                            }
                        }
                        if (goalSector == 7)
                        {
                            StartCoroutine("SetReaction", reactionTime);
                        }
                        if (goalSector == 8)
                        {
                            if (goalSectorInsideIndex == 0)
                            {
                                StartCoroutine("SetReaction", reactionTime);
                            }
                        }
                    }
                }
            }

            // Reaction and Strike are cleared as soon as their target states are reached, so each
            // acts as a one-shot trigger.
            if (this.currentBaseState.nameHash == RADOST_STATE || this.currentBaseState.nameHash == SMUTEK_STATE)
            {
                this.animator.SetBool("Reaction", false);
            }
            if (this.currentBaseState.nameHash == STRIKE_STATE)
            {
                this.animator.SetBool("Strike", false);
            }


            if (this.boyType == BoyType.Blocking)
            {
                if (this.animator.GetBool("FollowBall"))
                {
                    var ballPositionInGoalSpace = this.goal.InverseTransformPoint(ballPosition);
                    var boyPositionInGoalSpace = this.goal.InverseTransformPoint(this.transform.position);
                    float ballZ = ballPositionInGoalSpace.z;
                    float boyZ = boyPositionInGoalSpace.z;
                    float ballX = ballPositionInGoalSpace.x;
                    // The blocker aims for the point at its own depth on the line from the goal
                    // origin to the ball, then adds the offset. For example, a ball at x 2, z 10
                    // with the boy at z 5 gives 1. A difference within ±0.1 sends direction 0;
                    // otherwise its sign is sent.
                    float boyXTarget = boyZ*ballX/ballZ;
                    boyXTarget = boyXTarget + this.BlockingBoyCenterOffset;
                    float boyDiff = boyXTarget - boyPositionInGoalSpace.x;
                    var direction = boyDiff > -0.1f && boyDiff < 0.1f ? 0.0f : Mathf.Sign(boyDiff);

                    this.animator.SetFloat("TargetDistance", direction);

                    #region Move hooligan

                    // The transform moves only while a strafe state plays, by 0.005 local units
                    // per physics step in the chosen direction.
                    var speed = 0.005f;
                    var localPosition = this.transform.localPosition;
                    if (this.BlockingBoyCenterMovement)
                    {
                        if (this.currentBaseState.nameHash == STRAFE_LEFT_STATE ||
                            this.currentBaseState.nameHash == STRAFE_RIGHT_STATE)
                        {
                            this.transform.localPosition = new Vector3(
                                localPosition.x + direction * speed, localPosition.y, localPosition.z);
                        }
                    }

                    #endregion

                    // Strikes when the ball is less than 0.75 along local z, behind included, and
                    // within 0.1 sideways. Clearing FollowBall keeps it from tracking again until
                    // BasicPosition.
                    var ballPositionInHooliganSpace = this.transform.InverseTransformPoint(ballPosition);
                    if (ballPositionInHooliganSpace.z < 0.75f &&
                        Mathf.Abs(ballPositionInHooliganSpace.x) < 0.1f)
                    {
                        this.animator.SetBool("Strike", true);
                        this.animator.SetBool("FollowBall", false);
                    }
                }
                else
                {
                    // While not tracking, TargetDistance is held at 0.001 instead of a strafe
                    // direction.
                    this.animator.SetFloat("TargetDistance", 0.001f);
                }
            }
        }
    }

    /// <summary>
    /// Started by name from FixedUpdate to set Reaction after a delay.
    /// </summary>
    private IEnumerator SetReaction(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        this.animator.SetBool("Reaction", true);
    }

    #region IObserver Members

    /// <summary>
    /// Any notification resets the ball target's prediction.
    /// </summary>
    public void Notify(IObservable observable)
    {
        ballTarget.GetComponent<BallTarget>().Reset();
    }

    #endregion
}
