/*
 * A player object that owns the player state machine, the per-level LevelInfo and a NavMeshAgent
 * used to walk after a target transform. The state machine is ticked in FixedUpdate, so player
 * states advance with physics steps. In the same step, the follow logic steers the agent at a
 * speed capped by distance.
 */
using UnityEngine;

using Assets.Scripts.Sounds;
using Assets.Scripts.Game.Score;
using Assets.Scripts.FSM;
using Assets.Scripts.FSM.Player;


public class PlayerCharacter : MonoBehaviour
{
    private GameObject minigames;

    private LevelInfo levelInfo;

    // FSM
    private StateMachine<PlayerCharacter> stateMachine; 

    // NavMeshAgent
    private NavMeshAgent _navMeshAgent;
    private bool _navMeshAgentRunning;
    private float _originalStoppingDistance;
    private Transform _followTransform;

    public Camera PlayerCamera
    {
        get; private set;
    }

    private void Awake()
    {
        minigames = GameObject.Find("Minigames");
        stateMachine = new StateMachine<PlayerCharacter>(this);
        PlayerCamera = GetComponentInChildren<Camera>();

        _navMeshAgent = GetComponent<NavMeshAgent>();
        _originalStoppingDistance = _navMeshAgent.stoppingDistance;
    }

    private void Start()
    {
        // Registers every Level found under the Minigames object with the shared score before the
        // first LevelInfo is created.
        GameMgr.Instance.Score.AddScorePlaces(GameObject.Find("Minigames").GetComponentsInChildren<Level>());

        ResetLevelInfo();
    }

    public Score Score
    {
        get { return GameMgr.Instance.Score; }
    }

    public LevelInfo LevelInfo
    {
        get { return levelInfo; }
    }

    public void ResetLevelInfo()
    {
        // A new instance replaces the old one, so code that holds the previous LevelInfo keeps
        // reading its old values.
        this.levelInfo = new LevelInfo();
    }

    public StateMachine<PlayerCharacter> StateMachine
    {
        get { return stateMachine; }
    }

    private void FixedUpdate()
    {
        stateMachine.Update();

        if (_navMeshAgent != null && _navMeshAgent.enabled && _navMeshAgentRunning && _followTransform != null)
        {
            // Speed equals the remaining distance, capped at 20. At 8 units away the speed is 8,
            // and at 35 it is 20, so the agent slows as it closes in.
            _navMeshAgent.speed = Mathf.Min(20, Vector3.Distance(transform.position, _followTransform.position));
            _navMeshAgent.destination = _followTransform.position;
        }
    }

    public GameObject Minigames
    {
        get { return minigames; }
    }

    public void FollowTransform(Transform followTransform)
    {
        _navMeshAgent.enabled = true;
        _navMeshAgentRunning = true;
        _followTransform = followTransform;
    }

    public void DisableFollow()
    {
        _navMeshAgent.enabled = false;
        _navMeshAgentRunning = false;
    }

    public void StopFollow()
    {
        // Stop keeps the agent enabled and the target stored, so EnableFollow resumes the same
        // target. DisableFollow turns the agent off instead.
        _navMeshAgent.Stop();
        _navMeshAgentRunning = false;
    }

    public void EnableFollow()
    {
        _navMeshAgent.enabled = true;
        _navMeshAgent.Resume();
        _navMeshAgentRunning = true;
    }

    public void IncreaseStoppingDistance(float stoppingDistance = 4)
    {
        // Replaces the stopping distance rather than adding to it. RevertStoppingDistance restores
        // the value read in Awake.
        _navMeshAgent.stoppingDistance = stoppingDistance;
    }

    public void RevertStoppingDistance()
    {
        _navMeshAgent.stoppingDistance = _originalStoppingDistance;
    }
}
