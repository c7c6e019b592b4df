/*
 * Runs a golf level by tying the level's zones, GUI buttons and player following to the attempt
 * cycle. Prepare turns off the zones' camera follow, subscribes to BallLost and two GUISwitcher
 * events, and activates the level's goal trigger; Clean reverses each step. When the ball leaves
 * every zone, it goes back to its pre-shot position, and a flag stops the next BallStopped update
 * from raising the player's stopping distance. Scoring info gets the par value from the Zones
 * component.
 */
using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using System;
using UnitySharedLibrary.Global;

/// <summary>
/// Represents Golf minigame level
/// </summary>
public class GolfPlace : Place
{
    /// <summary>
    /// Time.time at the moment the ball was sent back after leaving all zones.
    /// </summary>
    private float _returningToLastBallPositionTime;
    /// <summary>
    /// Set when the ball is sent back and cleared at the next attempt start. While it is set,
    /// BallStopped leaves the stopping distance unchanged.
    /// </summary>
    private bool _returningToLastBallPosition;

    public GolfPlace()
    {
    }

    public override void Prepare()
    {
        base.Prepare();

        // Camera follow stays off at level start.
        CurrentLevel.Zones.CameraFollow.enabled = false;

        // CameraFollowOff only raises the player's stopping distance; the camera component itself
        // is switched by the line above.
        CameraFollowOff();

        // Prepare edges of zones detection
        CurrentLevel.Zones.BallLost += OnBallOutsideZones;
        MyLogger.Info("Activating current level trigger");
        CurrentLevel.goalTrigger.gameObject.SetActive(true);
        // Each subscription is removed in Clean; without that, repeated Prepare calls would stack
        // handlers and fire them several times.
        UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.ResetBallGolf += ResetBallButtonPressed;
        UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.CameraFollow += CameraFollowButtonClicked;
    }

    private void OnBallOutsideZones()
    {
        PlaceSwitcher.Instance.BallController.ReturnBallToLastPositionBeforeShoot();
        CameraFollowOn();
        // Checked in AttemptUpdated so the BallStopped after the return does not raise the
        // stopping distance again.
        _returningToLastBallPosition = true;
        _returningToLastBallPositionTime = UnityEngine.Time.time;
    }
    
    public override void Clean()
    {
        base.Clean();

        // Disable camera follow
        MyLogger.Info("Disabling current camera");
        CameraFollowOff();

        // Disable edges of zones detection
        MyLogger.Info("Deactivating current level trigger");
        CurrentLevel.goalTrigger.gameObject.SetActive(false);
        CurrentLevel.Zones.BallLost -= OnBallOutsideZones;

        UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.ResetBallGolf -= ResetBallButtonPressed;
        UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.CameraFollow -= CameraFollowButtonClicked;
        // Ends the player's ball following that AttemptNew set up at the start of the level.
        PlaceSwitcher.Instance.playerCharacter.DisableFollow();
    }

    public override void AttemptNew(bool beginLevel)
    {
        base.AttemptNew(beginLevel);
        
        MyLogger.Info(String.Format("Starting new attempt, begining of level='{0}'", beginLevel));
        if (beginLevel)
        {
            // The player is told to follow the ball only at the start of a level; later attempts
            // keep that target.
            PlaceSwitcher.Instance.playerCharacter.FollowTransform(PlaceSwitcher.Instance.BallController.BallTransform);
        }
    }

    public override void AttemptStarted(int numAttemptsMade)
    {
        base.AttemptStarted(numAttemptsMade);
        CameraFollowOn();
        // Cleared so that the next BallStopped raises the stopping distance again.
        _returningToLastBallPosition = false;
    }

    public override void AttemptUpdated(BallController.UpdateReason reason, IBallScoringInfo ballScoringInfo)
    {
        base.AttemptUpdated(reason, ballScoringInfo);

        if (reason == BallController.UpdateReason.BallStopped)
        {
            if (!_returningToLastBallPosition)
            {
                CameraFollowOff();
            }
        }

        // The forward path is recomputed only when camera follow is enabled and the update reports
        // that the ball started moving.
        if (CurrentLevel.Zones.CameraFollow.enabled)
        {
            if (reason == BallController.UpdateReason.BallStarted)
            {
                MyLogger.Info("Updating forward path of camera in place controller");
                CurrentLevel.Zones.CameraFollow.SetPathForwardDirectionFromClosestPoint();
            }
        }
    }

    public override void AttemptEnded(IBallScoringInfo ballScoringInfo)
    {
        base.AttemptEnded(ballScoringInfo);
        // Deactivate camera follow for all places. Helpful especially if respawn is done (BallStopped does not cover that case) or in case of EOG
        CameraFollowOff();
        PlaceSwitcher.Instance.playerCharacter.StopFollow();
    }

    public override bool Movement()
    {
        return true;
    }

    public override IBallScoringInfo GetBallScoringInfoInstance()
    {
        IBallScoringInfo ballScoringInfo = MainTrigger.CreateBallScoringInfo();

        // Par comes from the first Zones component found among this place's children.
        int par = GetComponentInChildren<Zones>().Par;
        ballScoringInfo.SetParam("par", par);
        MyLogger.Info(string.Format("Par set to '{0}'", par));
        return ballScoringInfo;
    }

    /// <summary>
    /// Toggles the camera follow function and adjusts the menu.
    /// </summary>
    private void CameraFollowButtonClicked(NguiCustomCheckbox checkbox)
    {
            // Inverts the current state and mirrors it on the checkbox; if follow was enabled, it
            // is disabled and the checkbox is switched off.
            bool cameraFollowState = !CurrentLevel.Zones.CameraFollow.enabled;
            CurrentLevel.Zones.CameraFollow.enabled = cameraFollowState;
            checkbox.SwitchState(cameraFollowState);
    }

    private void ResetBallButtonPressed()
    {

    }

    internal void Update()
    {
    }

    private void CameraFollowOn()
    {
        // Undoes the increase that CameraFollowOff applies to the player's stopping distance.
        PlaceSwitcher.Instance.playerCharacter.RevertStoppingDistance();
    }

    private void CameraFollowOff()
    {
        // Sets the stopping distance to 4 so the player waits farther from the ball;
        // CameraFollowOn reverts it.
        PlaceSwitcher.Instance.playerCharacter.IncreaseStoppingDistance(4);
    }
}
