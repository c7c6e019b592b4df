using System;
using System.Linq;
using Assets.Scripts.Ball;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Global;
using Assets.Scripts.Goals;
using Assets.Scripts.Misc;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnityEngine;
using UnitySharedLibrary.Global;

/// <summary>
/// Place represents basic level.
/// Place no. 1 from demon perspective.
/// </summary>
public abstract class Place : MonoBehaviour, IPlace
{
    [SerializeField]
    private GoalTrigger goalTrigger;
    
    private GoalTrigger mainTrigger;
    
    // For debugging
    public int debugCurrentLevel;
    public bool dribbling;

    private Assets.Scripts.Places.Barriers _barriers;

    /// <summary>
    /// <para>
    /// Important: array teoretically sorted by unity in editor, because of it is !not!
    /// sorted in this place class.
    /// Probably editor sorts in syz GetComponentsInChildren (mixed)? So we need to sort it here.
    /// </para>
    /// </summary>
    private Level[] levels;

    private string id;

    public abstract bool Movement();

    public int maxKicksCount = 2;
    public bool focusOnTrigger = true;

    public int CurrentLevelIndex { get; set; }

    public int LevelsCount
    {
        get { return levels.Length; }
    }

    public BallRespawning Respawning { get; private set; }

    public virtual void Awake()
    {
        // Identity used by Equals, GetHashCode and ToString: scene name plus object name, so two
        // places with the same name in one scene compare equal.
        id = Application.loadedLevelName + " " + gameObject.name;

        // Must be executed in Awake before children Awake
        levels = GetComponentsInChildren<Level>();
        // Sorting relies on Level implementing a comparison; CurrentLevelIndex and FirstLevel
        // assume this order.
        Array.Sort(levels);

        // Run here so mainTrigger is set before Start calls Clean, and again in Prepare because
        // the current level may have changed.
        MainTriggerSetUp();

        Respawning = GetComponentInChildren<BallRespawning>();

        _barriers = GetComponentInChildren<Assets.Scripts.Places.Barriers>();
    }

    public virtual void Start()
    {
        if (_barriers != null)
        {
            _barriers.Hide();
        }

        // Start cleans the current level so the place begins inactive until Prepare is called.
        Clean();
    }

    public virtual void CharactersToBasicPosition()
    {
    }

    // Place is ready to play
    public virtual void Prepare()
    {

        MyLogger.Info(string.Format("Preparing level '{0}:Level{1}'", name, CurrentLevelIndex + 1));
        // The current level's own goal trigger overrides the place-wide one; this must run before
        // the trigger is enabled.
        MainTriggerSetUp();

        if (mainTrigger != null)
        {
            mainTrigger.enabled = true;
            // Uses the property, which returns the same mainTrigger just checked for null.
            Respawning.Attempt = MainTrigger.AttemptType();
        }

        // Requires a child named "CameraPos"; Find returns null otherwise and this line throws.
        CurrentLevel.Prepare(transform.Find("CameraPos").transform, Respawning.transform);

        if (_barriers != null)
        {
            _barriers.Show();
        }
    }

    // Clean place, it will be ready for next run 
    public virtual void Clean()
    {
        // Respawning is dereferenced without a null check, so every place needs a BallRespawning
        // child.
        Respawning.enabled = false;

        if (mainTrigger != null)
        {
            mainTrigger.enabled = false;
        }

        MyLogger.Info(String.Format("Cleaning level '{0}:Level{1}'", name, CurrentLevelIndex + 1));
        // Only the current level is cleaned; change CurrentLevelIndex after Clean, not before, or
        // the old level stays active.
        CurrentLevel.Clean();

        if (_barriers != null)
        {
            _barriers.Hide();
        }
    }

    /// <summary>
    /// Hard clean of all levels disables all levels (for the actual saved game).
    /// This is needed for Editor when we are clicking PLAY/RESTART.
    /// But we don't want order to be disturbed in hierarchy...
    /// </summary>
    public void CleanAllLevels()
    {
        foreach (Level level in levels)
        {
            level.Clean();
        }
    }

    public Level CurrentLevel
    {
        // No bounds check: CurrentLevelIndex must stay within 0 to LevelsCount - 1.
        get { return levels[CurrentLevelIndex]; }
    }

    public Level FirstLevel
    {
        get
        {
            // Throws if the place has no Level children.
            return levels[0];
        }
    }

    public void PrepareNewLevel()
    {
        CurrentLevel.PrepareNewLevel();
        
        // Order here is current level, then the switcher, then the serialized goalTrigger, which
        // must be assigned even when a level has its own.
        PlaceSwitcher.Instance.PrepareNewLevel();
        goalTrigger.PrepareNewLevel();
    }

    #region IPlace implementation

    public virtual void AttemptNew(bool beginLevel)
    {
    }

    public virtual void AttemptStarted(int numAttemptsMade)
    {
    }

    public virtual void AttemptUpdated(BallController.UpdateReason reason, IBallScoringInfo ballScoringInfo)
    {
    }

    public virtual void AttemptEnded(IBallScoringInfo ballScoringInfo)
    {
    }

    /// <summary>
    /// Attempt has ended. Must check if continue by respawn or transfer to next level.
    /// Note: Previously this was done via Timeout from AttemptEnded method.
    /// </summary>
    public void AttemptEndedPlusTimeout()
    {
        // Stays Same unless the level is completed and no end-of-level state is already active.
        var levelEvent = LevelEvent.Same;
        if (IsLevelCompleted())
        {
            // Skips the transition when an end-of-level state is already running, so a late call
            // cannot switch state twice.
            if (!(PlaceSwitcher.Instance.playerCharacter.StateMachine.CurrentState is EndOfLevelSuccessPlayerState) &&
                !(PlaceSwitcher.Instance.playerCharacter.StateMachine.CurrentState is EndOfLevelFailedPlayerState) &&
                !(PlaceSwitcher.Instance.playerCharacter.StateMachine.CurrentState is EndOfLevelForceFailedPlayerState))
            {
                // Both branches set LevelEvent.New; the rating only chooses between the success
                // and failed states.
                if (PlaceSwitcher.Instance.GetAvgRatingMade() >= Globals.MIN_STARS_TO_CONTINUE)
                {
                    MyLogger.Info("Rating ok, it's possible to go to next level...");
                    levelEvent = LevelEvent.New;
                    PlaceSwitcher.Instance.playerCharacter.StateMachine.ChangeState(new EndOfLevelSuccessPlayerState());
                }
                else
                {
                    MyLogger.Info(string.Format("Rating '{0}' too low, not possible to go to next level", PlaceSwitcher.Instance.GetAvgRatingMade()));
                    PlaceSwitcher.Instance.playerCharacter.StateMachine.ChangeState(new EndOfLevelFailedPlayerState(string.Empty));
                    levelEvent = LevelEvent.New;
                }
            }
        }
        else
        {
            // Continue by next attempt
            MyLogger.Info("Continuing by next attempt");
            // Not completed: the ball is respawned for another attempt in the same level.
            Respawning.InitializeBall();
        }
            
    }

    public bool IsLevelCompleted()
    {
        // Completed either by using up the attempt budget or by the level flagging itself done,
        // such as all targets hit.
        return
            PlaceSwitcher.Instance.playerCharacter.LevelInfo.AttemptsMade >= CurrentLevel.attemptsForCompletition ||
                    CurrentLevel.Completed;
    }

    // Since the shoot range may be different for each place
    public virtual bool BallInShootRange()
    {
        return PlaceSwitcher.Instance.BallController.Reachable;
    }

    #endregion
    /// <summary>
    /// Two level are the same if are from the same level (file name) 
    /// and they have the same display name (not the same index in hierarchy)
    /// Place has corresponding scene, so we can say that places from the same scene (but diffrent display names)
    /// are the same.
    /// </summary>
    public override bool Equals(object obj)
    {
        // The cast throws InvalidCastException for a non-null object that is not a Place.
        if (this == (Place)obj)
        {
            return true;
        }

        var place = obj as Place;
        if (place == null)
        {
            return false;
        }

        // Equality is by id only, not reference, matching GetHashCode.
        return id == place.id;
    }

    public override int GetHashCode()
    {
        return id.Aggregate(0, (hash, c) => hash * 31 + c);
    }

    public override string ToString()
    {
        return id;
    }

    public Transform[] GetCameraTweenPathForward()
    {
        // Sort is needed (Don't know why, bug in Unity + editor!).
        TweenPathWaypointSimple[] wp = transform.Find("CameraPos").transform.Find("TweenPath").transform.Find("Forward").GetComponentsInChildren<TweenPathWaypointSimple>();
        // Waypoints are sorted so the path order does not depend on hierarchy traversal order.
        Array.Sort(wp);

        var wps = new Transform[wp.Length];
        for (int j = 0; j < wp.Length; j++)
        {
            wps[j] = wp[j].transform;
        }

        return wps;
    }

    public Transform[] GetCameraTweenPathBackward()
    {
        // Sort is needed (Don't know why, bug in Unity + editor!).
        TweenPathWaypointSimple[] wp = transform.Find("CameraPos").transform.Find("TweenPath").transform.Find("Backward").GetComponentsInChildren<TweenPathWaypointSimple>();
        // Same sorting as the forward path, applied to the "Backward" waypoints.
        Array.Sort(wp);

        var wps = new Transform[wp.Length];
        for (int j = 0; j < wp.Length; j++)
        {
            wps[j] = wp[j].transform;
        }

        return wps;
    }

    public GoalTrigger MainTrigger
    {
        get
        {
            return mainTrigger;
        }
    }

    public virtual IBallScoringInfo GetBallScoringInfoInstance()
    {
        return MainTrigger.CreateBallScoringInfo();
    }

    public virtual bool IsPossibleToResetBall()
    {
        return true;
    }

    private void MainTriggerSetUp()
    {
        // A level-specific trigger takes priority over the place's serialized one.
        if (CurrentLevel.goalTrigger != null)
        {
            mainTrigger = CurrentLevel.goalTrigger;
        }
        else
        {
            mainTrigger = goalTrigger;
        }
    }
}
