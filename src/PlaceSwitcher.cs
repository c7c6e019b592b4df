/*
 * Moves the player camera between a central hub and a set of minigame places, and drives each
 * level's lifecycle through player state changes. GUI events subscribed in Start choose the route:
 * tween to a place and then to level choice, start a level, restart, advance or return to the hub.
 * Starting a level binds the place's ball respawner, whose attempt events feed the score, the HUD,
 * analytics and the Place* events raised here. placeIndex and CurrentPlace are set together in
 * BeginMinigame, and almost every level method reads CurrentPlace. The camera's far plane is
 * shrunk for the hub and menus and restored by EnableCameraFrustum, which BeginLevel calls.
 */
using System;
using System.Linq;

using Assets.Scripts.FSM.Player;

using UnitySharedLibrary.Global;

using CustomPlayerPrefs.Prefs;

using Assets.Scripts.Ball;
using Assets.Scripts.Sounds;
using Assets.Scripts.Global;
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI;
using Assets.Scripts.Game.Score;
using Assets.Scripts.Player;

using UnityEngine;


public class PlaceSwitcher : Singleton<PlaceSwitcher>
{
    public PlayerCharacter playerCharacter;
    public GameObject[] places;
    public GameObject centralPlace;

    /// <summary>
    /// Index into places of the place chosen in BeginMinigame. IsBallInShootRange and
    /// IsPossibleToKickTheBall read the place through it rather than through CurrentPlace.
    /// </summary>
    private int placeIndex;
    /// <summary>
    /// Respawner of the place set up last. It is kept so its handlers can be detached before
    /// another respawner is bound, and so the hub can destroy its ball.
    /// </summary>
    private BallRespawning actualBallRespawning;
    /// <summary>
    /// The "CameraPos" child transform the player was placed at most recently, exposed through
    /// CameraPos.
    /// </summary>
    private Transform actualCameraPos;

    
    private int _originalCameraCullingMask;
    private float _originalCameraFarClipPlane;


    /// <summary>
    /// Level nebo minigame se spustilo
    /// </summary>
    public event Action PlaceLevelStarted;

    /// <summary>
    /// Zalozen novy pokus
    /// </summary>
    public event Action PlaceAttemptNew;

    /// <summary>
    /// Spusten fyzikalni pokus
    /// </summary>
    public event Action PlaceAttemptStarted;

    /// <summary>
    /// Dohrana facka se koci
    /// </summary>
    public event Action PlaceAttemptEnded;

    /// <summary>
    /// Choosing level in minigame camera center position
    /// </summary>
    public event Action ChooseLevelPhase;
    
    /// <summary>
    /// Stav behu jedne fyzickeho pokusu se aktualizoval
    /// </summary>
    public event Action<BallController.UpdateReason, IBallScoringInfo> PlaceAttemptUpdated;

    /// <summary>
    /// Dohran cely level v danem circuitu
    /// </summary>
    public event Action<EolMetadata> PlaceEndOfLevel;

    /// <summary>
    /// Dohrali se cele levely, cele teple se vraci na hlavni screen
    /// </summary>
    public event Action PlaceLevelsFinished;

    public Camera PlayerCamera { get { return playerCharacter.PlayerCamera; } }

    public NGUIPanelMove PanelMove { get; set; }
    
    internal void Awake()
    {
        // The far clip plane is captured before any call to DisableCameraFrustum shrinks it, so
        // EnableCameraFrustum can restore it.
        _originalCameraFarClipPlane = Camera.main.farClipPlane;
    }

    internal void Start()
    {
        // Places the player at the hub at startup. The GUI navigation handlers below are attached,
        // and nothing in this class detaches them.
        SetCameraToCentralPlaceAfterTween(true);
        
        GUISwitcher.Instance.GoToOptions += GoToOptions;
        GUISwitcher.Instance.GoToTutorialsFromMenu += GoToTutorialsFromMenu;
        GUISwitcher.Instance.GoToTutorialsFromHud += GoToTutorialsFromHud;
        GUISwitcher.Instance.GoToMinigameLevels += BeginMinigame;
        GUISwitcher.Instance.ReturnToMinigames += SetCameraToCentralPlace;
        GUISwitcher.Instance.BeginLevel += GuiStartOfLevel;
        GUISwitcher.Instance.GoToMinigameLevelsFromHud += ChooseLevelAfterTween; 
        GUISwitcher.Instance.RestartLevel += RestartLevel;
        GUISwitcher.Instance.GoToNextLevel += GoToNextLevel;
        
        _originalCameraCullingMask = playerCharacter.PlayerCamera.cullingMask;
    }
    
    private void GoToNextLevel()
    {
        // Advances while Index is below LevelsCount, the same bound IsInLastLevelOfPlace tests
        // with equality. For example, with 3 levels, Index 2 moves on and Index 3 raises
        // PlaceLevelsFinished.
        if (CurrentPlace.CurrentLevel.Index < CurrentPlace.LevelsCount)
        {
            CurrentPlace.Clean();
            // Clean runs first so the finished level is cleared. The current level's Index is then
            // passed in as the new CurrentLevelIndex.
            GuiStartOfLevel(CurrentPlace.CurrentLevel.Index);
        }
        else
        {
            MyLogger.Info("All levels finished, sending event...");
            if (PlaceLevelsFinished != null)
                PlaceLevelsFinished();
        }
    }

    private void SetCameraToCentralPlace ()
    {
        // Returns from a place to the hub. The view is cut down and the player enters the tween
        // state. A 3-second iTween along the place's backward path ends by calling
        // SetCameraToCentralPlaceAfterTween by name on this object.
        DisableCameraFrustum();

		MyLogger.Info("Beginning tween movement towards central place");
        playerCharacter.StateMachine.ChangeState(new TweenToMinigamePlayerState());


        // The path comes from places[placeIndex], so it belongs to the place entered last. With no
        // waypoints, the hub is set up at once without animation.
        var waypoints = places[placeIndex].GetComponent<Place>().GetCameraTweenPathBackward();
        if (waypoints.Length > 0)
        {
            iTween.MoveTo(playerCharacter.gameObject, iTween.Hash(
                "time", 3,
                "path", waypoints,
                "orientToPath", true,
                "onComplete", "SetCameraToCentralPlaceAfterTween",
                "onCompleteTarget", gameObject));
        }
        else
        {
            MyLogger.Warning("No tween backward path for camera set up is present, skiping animation. (Remember to put TweenPathWaypoint class on waypoint objects)");
            SetCameraToCentralPlaceAfterTween();
        }
    }

    /// <summary>
    /// Muze byt volano i jako SendMessage
    /// </summary>
    private void SetCameraToCentralPlaceAfterTween (bool episodeStart = false)
    {
        // Reached from Start, directly, or as the iTween onComplete callback, which finds it by
        // its name. Renaming it breaks the tween's return to the hub.
        DisableCameraFrustum();

		MyLogger.Info("Setting camera to central place");

        var centralPlaceScript = centralPlace.GetComponent<CentralPlace>();
        playerCharacter.StateMachine.ChangeState(new CrossroadPlayerState());

        // The last level's ball is destroyed before the places are cleaned, so no ball from that
        // level stays in the hub.
        if (actualBallRespawning != null)
        {
            actualBallRespawning.DestroyOldBall();
        }


        DisableAllRespawns();

        centralPlaceScript.enabled = true;

        CleanAllPlaces();

        // The hub camera point is found by the child name "CameraPos". The player is moved onto
        // it, and its CharacterMotor is turned off so it stays fixed there.
        actualCameraPos = centralPlace.transform.Find("CameraPos").transform;
        playerCharacter.transform.position = actualCameraPos.position;
        playerCharacter.transform.rotation = actualCameraPos.rotation;
    
        playerCharacter.GetComponent<CharacterMotor>().enabled = false;
    }

    
    private void BeginMinigame (int index)
    {
        // Starts the trip to the minigame at index. placeIndex and CurrentPlace are set before the
        // tween, so ChooseLevelAfterTween works on this place when the 3-second forward path calls
        // it by name. An index outside places throws at the array access, after the state has
        // already changed.
        DisableCameraFrustum();
        
        MyLogger.Info("Beginning tween movement towards minigame: " + index);
        playerCharacter.StateMachine.ChangeState(new TweenToMinigamePlayerState());

        placeIndex = index;
        
        CurrentPlace = places[placeIndex].GetComponent<Place>();

        var waypoints = places[placeIndex].GetComponent<Place>().GetCameraTweenPathForward();
        if (waypoints.Length > 0)
        {
            iTween.MoveTo(playerCharacter.gameObject, iTween.Hash(
                "time", 3,
                "path", waypoints,
                "orientToPath", true,
                "onComplete", "ChooseLevelAfterTween",
                "onCompleteTarget", gameObject));
        }
        else
        {
            MyLogger.Warning("No tween forward path for camera set up is present, skiping animation. (Remember to put TweenPathWaypoint class on waypoint objects)");
            // Without waypoints, the level menu is entered at once and the animation is skipped.
            ChooseLevelAfterTween();
        }
    }

    private void SetCameraViewAfterMovement()
    {
        MyLogger.Info("Rotating camera towards ball.");

        var cameraMain = Camera.main.gameObject;
        var cameraLook = cameraMain.GetComponent<PlayerLook>();
        var lookTo = cameraLook.LookPosition;

        iTween.LookTo(cameraMain, iTween.Hash(
            "time", 3,
            "looktarget", lookTo,
            "onComplete", "ChooseLevelAfterTween",
            "onCompleteTarget", gameObject));
    }

    private void ChooseLevelAfterTween()
    {
        // Enters the level-choice menu for CurrentPlace. It is reached both from the forward
        // tween's onComplete and directly from the HUD event. Cleaning the place clears whatever a
        // played level left behind.
        DisableCameraFrustum();
        CurrentPlace.Clean();
        
		MyLogger.Info("Entering minigame levels menu: " + placeIndex);
        playerCharacter.StateMachine.ChangeState(new ChooseLevelPlayerState());

        DisableAllRespawns();

        if (ChooseLevelPhase != null)
            ChooseLevelPhase();
        
        // The analytics area is set to the loaded scene name here, while BeginLevel sets it to the
        // level id.
        GA.SettingsGA.SetCustomArea(Application.loadedLevelName);
    }

    private void GoToOptions()
    {
        // Uses the default false flag, so the state shows the options panel and does not redirect
        // to the minigame.
        playerCharacter.StateMachine.ChangeState(new OptionsPlayerState());
    }

    private void GoToTutorialsFromMenu()
    {
        playerCharacter.StateMachine.ChangeState(new AllTutorialsPlayerState(true));
    }

    private void GoToTutorialsFromHud()
    {
        playerCharacter.StateMachine.ChangeState(new AllTutorialsPlayerState(false));
    }

    private void GuiStartOfLevel(int levelIndex)
    {
        // Only records the chosen level index and hands control to CheckForTutorialPlayerState.
        // The scene set-up for the level is done in BeginLevel, not here.
        CurrentPlace.CurrentLevelIndex = levelIndex;
        var levelObject = CurrentPlace.CurrentLevel;
        
        MyLogger.Info(string.Format("Starting level '{0}'", levelObject));
        playerCharacter.StateMachine.ChangeState(new CheckForTutorialPlayerState());
    }
    
    public void BeginLevel()
    {
        // Saves the stored high score and restores the full camera view. CurrentPlace is then set
        // up before PlaceLevelStarted fires, so listeners find the place, ball and player already
        // positioned. Analytics then gets the level id as its area and a Started progress event at
        // the player's position.
        playerCharacter.Score.SaveHighScore();

        EnableCameraFrustum();
        SetCameraToCurrentPlace();

        if (PlaceLevelStarted != null)
            PlaceLevelStarted();

        GA.SettingsGA.SetCustomArea(CurrentPlace.CurrentLevel.LevelId);
        GA.API.Design.NewEvent(string.Format("LevelProgress:{0}:Started", CurrentPlace.CurrentLevel.LevelId), playerCharacter.transform.position);
    }

    public void RestartLevel()
    {
        // Cleans the place and re-enters MinigamePlayerState. It is reached from the GUI event and
        // when OptionsPlayerState receives a close-window message.
        CurrentPlace.Clean();
        playerCharacter.StateMachine.ChangeState(new MinigamePlayerState());
    }

    public void AttemptEndedForceEvent(string videoName)
    {
        // An empty videoName ends the level on its rating: a total rating of at least
        // MIN_STARS_TO_CONTINUE goes to the success state, and anything lower goes to the failed
        // state. Any other name goes to the forced-failure state with that name, and so does null,
        // because null does not equal string.Empty. AttemptEnded treats attempts as failed while
        // that state is current.
        if (videoName == string.Empty)
        {
            var totalRating = GetTotalRatingMade();
       
            MyLogger.Info("Forcing end of attempt with rating: " + totalRating);
            if (totalRating >= Globals.MIN_STARS_TO_CONTINUE)
            {
                MyLogger.Info("Rating ok, it's possible to go to next level...");
                playerCharacter.StateMachine.ChangeState(new EndOfLevelSuccessPlayerState());
            }
            else
            {
                MyLogger.Info(string.Format("Rating '{0}' too low, not possible to go to next level", totalRating));
                playerCharacter.StateMachine.ChangeState(new EndOfLevelFailedPlayerState(string.Empty));
            }
        }
        else
        {
            MyLogger.Info("Forcing end of attempt");
            playerCharacter.StateMachine.ChangeState(new EndOfLevelForceFailedPlayerState(videoName));
        }
    }
    private void SetCameraToCurrentPlace()
    {
        // Prepares CurrentPlace for play in a fixed order: reset the HUD, set the camera follow
        // mode, enable and prepare the place, bind its respawner, move the player and start the
        // first attempt, then PrepareNewLevel on the place. The HUD steps are skipped while
        // PanelMove is null.
        if (PanelMove != null)
        {
            PanelMove.UpdateHud(0, true);
            // The balls-left button is hidden for golf places.
            GUISwitcher.Instance.EnableBallsLeftButtonType(!(CurrentPlace is GolfPlace));
        }

		MyLogger.Info("Setting camera to place " + CurrentPlace.gameObject);
        // The camera keeps following the player only in places that allow movement.
        playerCharacter.PlayerCamera.GetComponent<PlayerLook>().AllTimeFollow = CurrentPlace.Movement();

        DisableAllRespawns();

        CurrentPlace.enabled = true;
        CurrentPlace.Prepare();

        // The respawner is bound after Prepare, and the first attempt starts only once its
        // handlers are attached.
        SetUpBallRespawning(CurrentPlace);
        SetPlayerToCameraPosition(true);

        // The watcher is looked up by object name each time. A scene without an object named
        // BallWatcher throws a null reference here.
        BallWatcher ballWatcher = GameObject.Find("BallWatcher").GetComponent<BallWatcher>();
        ballWatcher.watchType = BallWatcher.WatchType.CameraAndHeading;

		MyLogger.Info("Starting new level event");
        CurrentPlace.PrepareNewLevel();
    }

    private void SetPlayerToCameraPosition(bool beginLevel)
    {
        // Starts a new attempt from the place's camera point. The player's motor is enabled only
        // if the place allows movement. Place.AttemptNew is told whether this is the level's first
        // attempt: true from SetCameraToCurrentPlace, false after each attempt timeout.
        SetPlayerToCameraPositionRaw();

        bool enableMotor = CurrentPlace.Movement();
        playerCharacter.GetComponent<CharacterMotor>().enabled = enableMotor;
        CurrentPlace.CharactersToBasicPosition();
        CurrentPlace.AttemptNew(beginLevel);

        if (PlaceAttemptNew != null)
            PlaceAttemptNew();
    }

    public void SetPlayerToCameraPositionRaw()
    {
        // Moves the player to the "CameraPos" child of CurrentPlace without starting an attempt or
        // changing the motor.
        actualCameraPos = CurrentPlace.gameObject.transform.Find("CameraPos").transform;
        playerCharacter.transform.position = actualCameraPos.position;
        playerCharacter.transform.rotation = actualCameraPos.rotation;
    }


    /// <summary>
    /// Sets up all necessary event listeners.
    /// </summary>
    private void SetUpBallRespawning(Place place)
    {
        // Handlers are detached from the previous respawner and its ball controller first. If the
        // same place is set up twice without this, every attempt event would run twice.
        if (actualBallRespawning != null)
        {
            actualBallRespawning.AttemptStarted -= AttemptStarted;
            actualBallRespawning.AttemptUpdated -= AttemptUpdated;
            actualBallRespawning.AttemptEnded -= AttemptEnded;
            actualBallRespawning.AttemptEndedPlusTimeout -= AttemptEndedPlusTimeout;
            actualBallRespawning.ActualBallController.BallHitByCharacter -= BallHitByCharacter;
        }

        actualBallRespawning = place.Respawning;
        actualBallRespawning.enabled = true;
        // The ball is initialized before BallHitByCharacter is attached, so the subscription goes
        // to the controller present after initialization.
        actualBallRespawning.InitializeBall();
        actualBallRespawning.AttemptStarted += AttemptStarted;
        actualBallRespawning.AttemptUpdated += AttemptUpdated;
        actualBallRespawning.AttemptEnded += AttemptEnded;
        actualBallRespawning.AttemptEndedPlusTimeout += AttemptEndedPlusTimeout;
        actualBallRespawning.ActualBallController.BallHitByCharacter += BallHitByCharacter;
    }

    private void AttemptStarted()
    {
        // The place receives the attempt count before it is increased, and the count rises only
        // when ShotRaw is false. For example, with 2 attempts made the place gets 2, and LevelInfo
        // then holds 3.
        CurrentPlace.AttemptStarted(playerCharacter.LevelInfo.AttemptsMade);

        if (!BallController.ShotRaw)
            playerCharacter.LevelInfo.IncreaseAttemptsMade();
      
        if (PlaceAttemptStarted != null)
            PlaceAttemptStarted();
    }

    private void AttemptUpdated (BallController.UpdateReason reason, IBallScoringInfo ballScoringInfo)
    {
        CurrentPlace.AttemptUpdated(reason, ballScoringInfo);

        // Bonus updates also show a hit marker at the scoring position. Every update is then
        // passed on through PlaceAttemptUpdated.
        if (reason == BallController.UpdateReason.Bonus)
        {
            GUISwitcher.Instance.ShowHitScoringObject(ballScoringInfo.Position);
        }

        if (PlaceAttemptUpdated != null)
            PlaceAttemptUpdated(reason, ballScoringInfo);
    }

    private void AttemptEnded (IBallScoringInfo ballScoringInfo)
    {
        CurrentPlace.AttemptEnded(ballScoringInfo);

        // An attempt counts as failed only while the player is in
        // EndOfLevelForceFailedPlayerState. In that case points and rating are zeroed, the
        // high-score flag is cleared and the HUD is reset to 0.
        bool succeeded = !(playerCharacter.StateMachine.CurrentState is EndOfLevelForceFailedPlayerState);
        if (succeeded)
        {
            // A scoring ball shows a label with its points and counts as a goal. The scoring info
            // is stored with the level's rating whether or not the ball scored.
            if (ballScoringInfo.Scored())
            {
                GUISwitcher.Instance.ShowLabelScoringObject(ballScoringInfo.Position,
                    ballScoringInfo.CalculatePoints(),
                    ballScoringInfo.SeparateInfo());

                playerCharacter.LevelInfo.IncreaseGoalsMade();
            }
            playerCharacter.LevelInfo.AddBallScoringInfo(ballScoringInfo, CurrentPlace.CurrentLevel.Rating);
            var avgRatingMade = GetAvgRatingMade();

            // The voice line plays only while balls remain and ShotRaw is set. Its name joins the
            // prefix and the attempt's rating, so rating 2 plays "V_EOA_2".
            if (GetActualBallsLeft() > 0 && actualBallRespawning.ActualBallController.ShotRaw)
            {
                var ratingMade = playerCharacter.LevelInfo.GetAvgRatingMadeForOneAttempt(ballScoringInfo, CurrentPlace.CurrentLevel.Rating);

                CustomAudioStrainer.Instance.Play(String.Concat("V_EOA_", ratingMade), "V_EOA", 2);
                MyLogger.Info(String.Format("Playing sound for '{0}' rating for latest attempt", ratingMade));
            }

            // The HUD shows the average rating, not the total.
            PanelMove.UpdateHud(avgRatingMade, false);

            // The saved score place is replaced as soon as points made exceed its stored points,
            // for example 150 against a stored 120, and the level is marked as a new high score.
            // Equal points keep the old record.
            if (playerCharacter.LevelInfo.PointsMade > playerCharacter.Score.GetScorePlace(CurrentPlace.CurrentLevel).Points)
            {
                playerCharacter.LevelInfo.HighScoreAchieved = true;
                playerCharacter.Score.UpdateScorePlace(
                    CurrentPlace.CurrentLevel,
                    playerCharacter.LevelInfo.TransformToScorePlace(CurrentPlace.CurrentLevel.Rating));
            }
        }
        else
        {
            playerCharacter.LevelInfo.ResetPointsAndRating();
            playerCharacter.LevelInfo.HighScoreAchieved = false;

            PanelMove.UpdateHud(0, false);
        }
        
        if (PlaceAttemptEnded != null)
            PlaceAttemptEnded();
    }

    private void AttemptEndedPlusTimeout()
    {
        // Runs after the end-of-attempt delay. When the place reports its level as completed, it
        // raises PlaceEndOfLevel with points and total rating as strings and sends completion
        // analytics. In every case the player is then returned to the camera point and a new
        // attempt starts.
        CurrentPlace.AttemptEndedPlusTimeout();

        if (CurrentPlace.IsLevelCompleted())
        {
            if (PlaceEndOfLevel != null)
                PlaceEndOfLevel(
                    new EolMetadata(CurrentPlace.CurrentLevel.LevelId,
                        String.Concat(playerCharacter.LevelInfo.PointsMade, String.Empty),
                        String.Concat(GetTotalRatingMade(), String.Empty)));
            
            GA.API.Design.NewEvent(
                String.Concat("LevelCompletion:Rating:", GetTotalRatingMade()),
                playerCharacter.LevelInfo.PointsMade);

            var levelTime = playerCharacter.LevelInfo.CurrentLevelTime;
            // Completion time buckets: up to 15 is Fast, up to 30 is Normal, above that is Slow.
            // For example, 22 and 30 both count as Normal.
            if (levelTime <= 15)
                GA.API.Design.NewEvent("LevelCompletion:Time:Fast", levelTime);
            else if (levelTime <= 30)
                GA.API.Design.NewEvent("LevelCompletion:Time:Normal", levelTime);
            else
                GA.API.Design.NewEvent("LevelCompletion:Time:Slow", levelTime);

            // Progress is marked Failed only when the total rating is below MIN_STARS_TO_CONTINUE,
            // the same bound AttemptEndedForceEvent uses.
            GA.API.Design.NewEvent(GetTotalRatingMade() < Globals.MIN_STARS_TO_CONTINUE
                ? String.Format("LevelProgress:{0}:Failed", CurrentPlace.CurrentLevel.LevelId)
                : String.Format("LevelProgress:{0}:Succeeded", CurrentPlace.CurrentLevel.LevelId));
        }

        SetPlayerToCameraPosition(false);
    }

    private void DisableAllRespawns ()
    {
    }

    private void CleanAllPlaces ()
    {
		// Cleans the levels of every place, not just the current one.
		foreach (var place in places) {
            place.GetComponent<Place>().CleanAllLevels();
		}
    } 

    public void PrepareNewLevel()
    {
        // Resets the gyro on the GyroMove attached beside PanelMove. The player's LevelInfo is
        // then replaced with a fresh instance, so counters from the previous level do not carry
        // over.
        PanelMove.GetComponent<GyroMove>().ResetGyro();

		MyLogger.Info("Reseting accelerometer according to current position");

        playerCharacter.ResetLevelInfo();
    }

    public GameObject GetActualGoalTriggerForLookObject()
    {
        var currentPlace = CurrentPlace;
        // Returns the place's main trigger only when the place is set to focus on it; otherwise
        // returns null.
        if (currentPlace.focusOnTrigger)
            return currentPlace.MainTrigger.gameObject;

        return null;
    }

    public int GetActualBallsLeft()
    {
        var currentPlace = CurrentPlace;
        // A negative maxKicksCount means counting kicks against par. For example, par 4 with 1
        // kick leaves 3. Otherwise the count is attempts allowed minus attempts made, so 5 minus 2
        // leaves 3.
        if (currentPlace.maxKicksCount < 0)
        {
            return currentPlace.CurrentLevel.Zones.Par - BallController.Kicks;
        }

        return currentPlace.CurrentLevel.attemptsForCompletition - playerCharacter.LevelInfo.AttemptsMade;
    }

    public ScorePlace GetActualScorePlace()
    {
        return playerCharacter.Score.GetScorePlace(CurrentPlace.CurrentLevel);
    }

    public float GetActualPointsMade()
    {
        return playerCharacter.LevelInfo.PointsMade;
    }

    public IBallScoringInfo GetActualBallScoringInfo()
    {
        return CurrentPlace.GetBallScoringInfoInstance();
    }
    
    public int GetAvgRatingMade()
    {
        return playerCharacter.LevelInfo.AvgRatingMade;
    }

    public int GetTotalRatingMade()
    {
        return playerCharacter.LevelInfo.TotalRatingMade;
    }

    public bool HighScoreAchieved()
    {
        return playerCharacter.LevelInfo.HighScoreAchieved;
    }

    public ScorePlace GetScorePlaceLevelsTotals(int index)
    {
        // Totals cover every level of the place at that index in places, which need not be
        // CurrentPlace.
        return playerCharacter.Score.GetCumulativeScorePlaceForLevelsForPlace(places[index].GetComponent<Place>());
    }

    public bool IsPlaceSuccessfullyCompleted(int index)
    {
        return playerCharacter.Score.IsPlaceSuccessfullyCompleted(places[index].GetComponent<Place>());
    }

    public bool IsBallInShootRange()
    {
        return places[placeIndex].GetComponent<Place>().BallInShootRange();
    }

    public bool IsInLastLevelOfPlace()
    {
        // Index equal to LevelsCount marks the last level, the same bound GoToNextLevel stops at.
        return CurrentPlace.CurrentLevel.Index == CurrentPlace.LevelsCount;
    }

    public bool IsPossibleToPlayTheBall()
    {
        return BallController.IsPossibleToPlayTheBall();
    }

    public bool IsPossibleToKickTheBall()
    {
        int maxKickCount = places[placeIndex].GetComponent<Place>().maxKicksCount;
        // A negative maximum allows unlimited kicks. Otherwise, with a maximum of 3, kicks 0 to 2
        // allow another kick and 3 does not.
        return maxKickCount < 0 || BallController.Kicks < maxKickCount;
    }

    public bool BallReady
    {
        // These properties read the respawner bound by the most recent SetUpBallRespawning call.
        // Before any level is set up, BallReady and BallController throw a null reference.
        get { return actualBallRespawning.BallReady; }
    }

    public BallController BallController
    {
        get { return actualBallRespawning.ActualBallController; }
    }

    public BallRespawning BallRespawning
    {
        get { return actualBallRespawning; }
    }

    public Transform CameraPos
    {
        get { return actualCameraPos; }
    }
    
    public Place CurrentPlace { get; private set; }

    public void DisableCameraFrustum()
    {
        // Keeps the camera enabled but moves the far plane to 0.01 beyond the near plane, for
        // example from 0.3 to 0.31, so almost nothing in the scene is drawn.
        playerCharacter.PlayerCamera.enabled = true;

        playerCharacter.PlayerCamera.farClipPlane = playerCharacter.PlayerCamera.nearClipPlane + 0.01f;
    }

    public void EnableCameraFrustum()
    {
        // Restores the far plane captured in Awake.
        playerCharacter.PlayerCamera.enabled = true;
        
        playerCharacter.PlayerCamera.farClipPlane = _originalCameraFarClipPlane;
    }

    public void BallHitByCharacter()
    {
        // Forwards the ball-hit event to PanelMove's state machine as a message with no payload.
        PanelMove.StateMachine.HandleMessage(new Message(MessageType.BallHitByCharacter, null));
    }
}
