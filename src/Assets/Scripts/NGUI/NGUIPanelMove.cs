/*
 * Turns NGUI press and drag events on the HUD panel into messages for a state machine. The
 * machine's current state (still, aiming, shooting, lost ball) and its parallel state (dribbling
 * or non-kinematic ball) drive the ball, the line drawing and the highlighter through the
 * references this component exposes. Awake gathers those references. Start puts the machine into
 * StillPanelState with a NullPanelState beside it. OnEnable attaches either the joystick or the
 * gyro controller, depending on GameMgr's control type. The states store the tracked touch and its
 * starting point here, and the drag checks read them back.
 */
using System;
using Assets.Scripts.Control;
using Assets.Scripts.FSM;
using Assets.Scripts.Global;
using Assets.Scripts.GUI.InGame;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Extensions;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NGUIPanelMove : MonoBehaviour
    {
        public event Action TouchPressDown;
        public event Action TouchPressUp;
        /// <summary>
        /// Relays the active controller's MovementAmountChanged. OnEnable adds the handlers
        /// ControlAmountDragged holds at that moment, so handlers added later are only relayed
        /// after the next OnEnable.
        /// </summary>
        public event Action<Vector2> ControlAmountDragged;
        public IMove Move { get; private set; }

        public DFDraw3DLines Lines3D { get; private set; }

        public DFDrawLines Lines2D{ get; private set; }

        public GLHighlighter GLHighlighter { get; set; }

        /// <summary>
        /// Screen position where the current aiming press began, set by AimingPanelState.Enter.
        /// Both the "below start" check and the cancel-zone check measure from this point.
        /// </summary>
        public Vector2 InputTouchPos { get; set; }

        public BallControl BallControl { get; private set; }

        public NGUIDribble DribbleButton { get; private set; }

        /// <summary>
        /// The one touch being tracked; OnDrag ignores drags from any other touch.
        /// </summary>
        public UICamera.MouseOrTouch Touch { get; set; }

        public StateMachine<NGUIPanelMove> StateMachine { get; private set; }

        public const bool FasterHighlighter = true;

        public NGUIMoveCharacter[] moveCharacters;

        private PlayerFPSInputController _playerFpsInputController;
        /// <summary>
        /// Set by NotifyMovePress from NGUIMoveCharacter; _waitingForShot always holds the opposite
        /// value.
        /// </summary>
        private bool _moveButtonPressed;
        private bool _dribbleButtonPressed;
        private bool _waitingForShot;
        private bool _dragging;
        /// <summary>
        /// Whether the tracked touch was inside the cancel zone on the last drag. It lets OnDrag
        /// send a zone message only when this changes.
        /// </summary>
        private bool _cancelShot;
        private JoystickMove _joystickMove;
        private GyroMove _gyroMove;
        private HudStars _hudStars;
        private bool _isPossibleToPlayAnotherKick;

        private void Awake()
        {
            // Requires the PlaceSwitcher singleton's player character and Camera.main to exist
            // when this Awake runs.
            BallControl = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<BallControl>();
            DribbleButton = this.GetComponentInChildren<NGUIDribble>(true);
            _playerFpsInputController = Singleton<PlaceSwitcher>.Instance.playerCharacter.GetComponent<PlayerFPSInputController>();
            Lines3D = gameObject.GetComponent<DFDraw3DLines>();
            Lines2D = gameObject.GetComponent<DFDrawLines>();
            GLHighlighter = Camera.main.GetComponent<GLHighlighter>();
            StateMachine = new StateMachine<NGUIPanelMove>(this);

            _joystickMove = gameObject.GetComponentInChildren<JoystickMove>(true);
            _gyroMove = gameObject.GetComponent<GyroMove>();
            _hudStars = gameObject.GetComponentInChildren<HudStars>(true);
        }

        private void Start()
        {
            _isPossibleToPlayAnotherKick = true;
            // The initial states are set in Start, after every Awake has run, so the states can
            // use the references gathered above.
            StateMachine.CurrentState = new StillPanelState();
            StateMachine.ParallelState = new NullPanelState();
        }

        private void OnEnable()
        {
            // Move is null on the first enable. On later enables the old controller is disabled
            // and unhooked first, so only one controller stays active and the relay is not added
            // twice.
            if (Move != null)
            {
                Move.Disable();
                Move.MovementAmountChanged -= ControlAmountDragged;
            }
            Move = GameMgr.Instance.ControlType == ControlType.Joystick ? (IMove) _joystickMove : _gyroMove;
            Move.Enable();
            Move.MovementAmountChanged += ControlAmountDragged;
            MyLogger.Info(string.Format("HUD enabled with controller {0}", Move));
        }

        public void AttemptNew()
        {
            MyLogger.Info("New atttempt in NGUIPanelMove");
            // Switches the highlighter back on, which NotPossibleToPlayAnotherKick switches off,
            // before returning to the still state.
            GLHighlighter.enabled = true;
            StateMachine.ChangeState(new StillPanelState());
        }

        public void OnPress(bool isDown)
        {
            if (isDown)
            {
                if (TouchPressDown != null)
                {
                    TouchPressDown();    
                }
                // A new press starts outside the cancel zone, so the first drag into the zone
                // raises CancelShotZoneEntered.
                _cancelShot = false;
                StateMachine.HandleMessage(new Message(MessageType.ButtonOrTouchPressedDown));
            }
            else
            {
                if (TouchPressUp != null)
                {
                    TouchPressUp();
                }
                StateMachine.HandleMessage(new Message(MessageType.ButtonOrTouchPressedUp));
            }
        }

        

        private void FixedUpdate()
        {
            StateMachine.FixedUpdate();
        }

        private void Update()
        {
            StateMachine.Update();
        }

        private void OnDrag()
        {
            if (UICamera.currentTouch == Touch)
            {
                // Drags that go lower on screen than the starting point are not forwarded.
                // AimingPanelState then cancels the shot on release.
                if (!IsTouchUnderInputTouch())
                {
                    StateMachine.HandleMessage(new Message(MessageType.Dragging));

                    bool isInCancelArea = IsTouchInCancelShotArea();
                    // If the previous drag was outside the zone and this one is inside,
                    // CancelShotZoneEntered is sent once. Further drags inside the zone send
                    // nothing.
                    if (isInCancelArea != _cancelShot)
                    {
                        CancelShotAreaEvent(isInCancelArea);
                    }
                    _cancelShot = isInCancelArea;
                }
            }
        }


        public bool IsTouchUnderInputTouch()
        {
            // Unity screen y grows upward, so true means the touch is now lower than where aiming
            // began.
            return Touch.pos.y < InputTouchPos.y;
        }

        
        

        private void NotPossibleToPlayAnotherKick()
        {
            _isPossibleToPlayAnotherKick = false;
            GLHighlighter.enabled = false;
        }

        public bool IsTouchInCancelShotArea()
        {
            Vector2 currentPos = Touch.pos;
            // The zone is a square centred on InputTouchPos, 2 × threshold on a side. The
            // comparisons are strict, so a point exactly on an edge is outside. With a 30 px
            // threshold and a start of (100, 200), (125, 210) is inside and (130, 200) is outside.
            var threshold = Globals.ConvertCmToPixels(0.762f);
            return currentPos.x > InputTouchPos.x - threshold &&
                       currentPos.x < InputTouchPos.x + threshold &&
                       currentPos.y > InputTouchPos.y - threshold &&
                       currentPos.y < InputTouchPos.y + threshold;
        }

        public void CancelShotAreaEvent(bool entering)
        {
            StateMachine.HandleMessage(entering ? new Message(MessageType.CancelShotZoneEntered) : new Message(MessageType.CancelShotZoneLeft));
        }

        private bool MoveButtonPressed()
        {
            return _moveButtonPressed;
        }

        public void NotifyMovePress(bool isDown)
        {
            _moveButtonPressed = isDown;
            // Releasing the move button sets _waitingForShot, and pressing it clears it.
            _waitingForShot = !isDown;
        }

        public void NotifyDribblePress(bool isDown)
        {
            StateMachine.HandleMessage(isDown ? new Message(MessageType.DribbleButtonPressedDown) : new Message(MessageType.DribbleButtonPressedUp));
        }

        public void NotifyDribbleUp(float amount)
        {
            MyLogger.Info("Sending dribble up event, amount: " + amount);
            // The amount travels as the message's Data, and StillPanelState unboxes it as a float.
            StateMachine.HandleMessage(new Message(MessageType.DribbleUpEvent, amount));
        }

        public void UpdateHud(int starsCount, bool raw)
        {
            // Does nothing if there is no HudStars child or it is inactive. raw picks ShowStarsRaw
            // instead of ShowStars.
            if (_hudStars != null && _hudStars.gameObject.activeSelf)
            {
                if (!raw)
                {
                    _hudStars.ShowStars(starsCount);
                }
                else
                {
                    _hudStars.ShowStarsRaw(starsCount);
                }
            }
        }
    }
}
