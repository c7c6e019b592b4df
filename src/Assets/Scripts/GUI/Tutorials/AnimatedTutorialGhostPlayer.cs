/*
 * Runs an animated joystick tutorial through a state machine that is set up in Awake. Under
 * gyroscope control, enabling it closes it at once. Otherwise enabling restarts the level GUI,
 * shows the joystick sprites, enters the see-joystick state and subscribes the skip button, which
 * OnDisable unsubscribes. Each physics step checks the animator's base layer and moves to the
 * follow state once the end state is reached. Closing hides the parent object and puts the player
 * into the options state.
 */
using Assets.Scripts.Control;
using Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState;
using Assets.Scripts.DiFsm;
using Assets.Scripts.NGUI;
using Assets.Scripts.Player;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.GUI.Tutorials
{
    public class AnimatedTutorialGhostPlayer : MyMonoBehaviour<AnimatedTutorialGhostPlayer>
    {
        public Animator Animator { get; set; }
        public static readonly int EndState = Animator.StringToHash("Base Layer.End State");
        public static readonly int MoveTowardsBallState = Animator.StringToHash("Base Layer.moveTowardsBall");

        public UILabel HeaderLabel;
        public UILabel GeneralLabel;
        public UILabel MoveLabel;

        public TutorialJoystickMove TutorialJoystickMove;
        public UISprite JoystickBaseSprite;
        public UISprite JoystickThumbSprite;
        public NguiSimpleButton SkipButton;

        internal void Awake()
        {
            Animator = GetComponentInChildren<Animator>();
            InitializeStateMachine(this);
        }

        internal void Start()
        {
        }

        internal void OnEnable()
        {
            if (GameMgr.Instance.ControlType == ControlType.Gyroscope)
            {
                Close();
                return;
            }

            Singleton<GUISwitcher>.Instance.ForceGuiRestartLevel();

            JoystickBaseSprite.enabled = true;
            JoystickThumbSprite.enabled = true;

            StateMachine.ChangeState<ISeeJoystickTutorialState>();

            SkipButton.ButtonClicked += SkipButtonOnButtonClicked;
        }

        internal void OnDisable()
        {
            SkipButton.ButtonClicked -= SkipButtonOnButtonClicked;
        }

	    private void SkipButtonOnButtonClicked()
	    {
	        StateMachine.ChangeState<ITutorialSkippedJoystickTutorialState>();
	    }

	    public void Close()
        {
            transform.parent.gameObject.SetActive(false);
            Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.ChangeState(new OptionsPlayerState(true));
        }

		public override void FixedUpdate()
		{
            base.FixedUpdate();

            if (Animator.GetCurrentAnimatorStateInfo(0).nameHash == EndState )
		    {
		        // Turning the object off and on runs OnDisable and then OnEnable, which
		        // re-subscribes the skip button and enters the see-joystick state just before the
		        // follow state replaces it.
		        gameObject.SetActive(false);
		        gameObject.SetActive(true);
		        StateMachine.ChangeState<IFollowMoveAwayJoystickTutorialState>();
		    }
		}
    }
}
