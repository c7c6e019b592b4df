/*
 * Lets a drag turn the view by hand. A press turns PlayerLook off and records where the touch is.
 * Each drag turns the player around its own Y axis by half the horizontal pixel change, and the
 * camera around its X axis by minus half the vertical change. Exit turns PlayerLook back on; a
 * release does not.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    public class FreeMovePanelState : IState<NGUIPanelMove>
    {
        private Vector2 _inputPos;
        /// <summary>
        /// The touch position at the previous drag. Each rotation uses the change since then, not
        /// the total change since the press.
        /// </summary>
        private Vector2 _lastPos;

        public void Enter(NGUIPanelMove entity)
        {
        }

        public void ExecuteUpdate(NGUIPanelMove entity)
        {
        }

        public void ExecuteFixedUpdate(NGUIPanelMove entity)
        {
        }

        public void Exit(NGUIPanelMove entity)
        {
            Singleton<PlaceSwitcher>.Instance.PlayerCamera.GetComponent<PlayerLook>().enabled = true;
        }

        public bool OnMessage(NGUIPanelMove panelMove, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.ButtonOrTouchPressedDown:
                    {
                        Singleton<PlaceSwitcher>.Instance.PlayerCamera.GetComponent<PlayerLook>().enabled = false;
                        panelMove.Touch = UICamera.currentTouch;
                        _inputPos = panelMove.Touch.pos;
                        _lastPos = _inputPos;
                        return true;
                    }
                case MessageType.ButtonOrTouchPressedUp:
                    {
                        // The release is consumed without turning PlayerLook back on; only Exit
                        // does that.
                        return true;
                    }
                case MessageType.Dragging:
                    {
                        Vector2 inputPos = panelMove.Touch.pos;
                        RotateCamera(inputPos - _lastPos);
                        _lastPos = inputPos;
                        return true;
                    }
            }

            return false;
        }

        private void RotateCamera(Vector2 delta)
        {
            // Rotate takes degrees. A 20 px drag right and 10 px up turns the player by +10° and
            // the camera by −5°.
            Singleton<PlaceSwitcher>.Instance.playerCharacter.transform.Rotate(0, delta.x / 2f, 0, Space.Self);
            Camera.main.transform.Rotate(-delta.y / 2f, 0, 0, Space.Self);
        }
    }
}
