/*
 * Wraps a JoystickMove so a tutorial can gate it. Input is forwarded only between Show and Hide,
 * and each forwarded press also raises PressedDown or PressedUp. Hide sends a release to the
 * joystick and clears both movement constraints, which the two Constrain methods only set.
 */
using Assets.Scripts.Control;
using Assets.Scripts.NGUI;
using UnityEngine;

namespace Assets.Scripts.GUI.Tutorials
{
    public class TutorialJoystickMove : MonoBehaviour
    {
        public event System.Action PressedDown;
        public event System.Action PressedUp;

        public JoystickMove JoystickMove;

        /// <summary>
        /// Starts false, so all input is dropped until Show is called.
        /// </summary>
        private bool _enabled;

        internal void OnDrag(Vector2 delta)
        {
            if (_enabled)
            {
                // The drag delta is not passed on, because JoystickMove.OnDrag takes no arguments.
                JoystickMove.OnDrag();
            }
        }

        public void OnPress(bool isDown)
        {
            if (_enabled)
            {
                JoystickMove.OnPress(isDown);

                if (isDown)
                {
                    if (PressedDown != null)
                    {
                        PressedDown();
                    }
                }
                else
                {
                    if (PressedUp != null)
                    {
                        PressedUp();
                    }
                }
            }
        }

        public void PositivelyConstrainMovement()
        {
            JoystickMove.PositivelyConstrainedMovement = true;
        }

        public void NegativelyConstrainMovement()
        {
            JoystickMove.NegativelyConstrainedMovement = true;
        }

        public void Show()
        {
            _enabled = true;
        }

        public void Hide()
        {
            _enabled = false;
            JoystickMove.OnPress(false);
            JoystickMove.PositivelyConstrainedMovement = false;
            JoystickMove.NegativelyConstrainedMovement = false;
        }
    }
}
