/*
 * Active while the player drags to aim a shot. Enter takes the current NGUI touch as the tracked
 * touch and records its start position. It also begins the shot on BallControl and starts the 2D
 * line. Every physics step passes the touch to BallControl.DuringShoot, unless the touch has gone
 * below the start. On release the state moves to CancelShotPanelState or ShootPanelState.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class AimingPanelState : IState<NGUIPanelMove>
    {
        /// <summary>
        /// Mirrors the zone enter and leave messages. Each AimingPanelState instance starts with
        /// false.
        /// </summary>
        private bool _cancelShotArea;

        public void Enter(NGUIPanelMove panelMove)
        {
            panelMove.GLHighlighter.trajectory = true;
            // Touch must be set before the highlighter, the line and InputTouchPos read it on the
            // lines below.
            panelMove.Touch = UICamera.currentTouch;
            panelMove.BallControl.BeginShoot();
            panelMove.GLHighlighter.Touch = panelMove.Touch;
            panelMove.Lines2D.DrawStart(panelMove.Touch);
            panelMove.InputTouchPos = panelMove.Touch.pos;
        }

        public void ExecuteUpdate(NGUIPanelMove panelMove)
        {
            // The trajectory is drawn only while the ball is within shooting range.
            panelMove.GLHighlighter.trajectory = Singleton<PlaceSwitcher>.Instance.IsBallInShootRange();
        }

        public void ExecuteFixedUpdate(NGUIPanelMove panelMove)
        {
            if (!panelMove.IsTouchUnderInputTouch())
            {
                // The shot is not updated while the touch is below the start, which matches the
                // cancel rule on release.
                panelMove.BallControl.DuringShoot(panelMove.Touch);
            }
        }

        public void Exit(NGUIPanelMove panelMove)
        {
            panelMove.GLHighlighter.trajectory = false;
            panelMove.Lines2D.DrawEnd();
        }

        public bool OnMessage(NGUIPanelMove panelMove, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.Dragging:
                    {
                        panelMove.Lines2D.Draw(panelMove.Touch);
                        return true;
                    }
                    case MessageType.CancelShotZoneEntered:
                    {
                        _cancelShotArea = true;
                        // The estimate line is hidden while the finger is inside the cancel zone.
                        panelMove.Lines2D.DrawEstimateLine = false;
                        return true;
                    }
                    case MessageType.CancelShotZoneLeft:
                    {
                        _cancelShotArea = false;
                        panelMove.Lines2D.DrawEstimateLine = true;
                        return true;
                    }
                    case MessageType.ButtonOrTouchPressedUp:
                    {
                        // Releasing inside the cancel zone, or lower than the start point,
                        // cancels; any other release shoots.
                        if (_cancelShotArea || panelMove.IsTouchUnderInputTouch())
                        {
                            panelMove.StateMachine.ChangeState(new CancelShotPanelState());
                        }
                        else
                        {
                            panelMove.StateMachine.ChangeState(new ShootPanelState());
                        }
                        return true;
                    }
            }

            return false;
        }
    }
}
