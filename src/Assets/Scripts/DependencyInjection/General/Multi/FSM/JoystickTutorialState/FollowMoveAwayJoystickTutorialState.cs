/*
 * Tutorial step that asks the player to move away from the ball with the on-screen joystick, and
 * hands over to the shooting step once the ball is far enough away. Its namespace falls under Di's
 * General.Multi scan, so Autofac registers it against every interface it implements, without
 * SingleInstance. OnEnter sets the labels, constrains and shows the joystick, and subscribes two
 * handlers. OnExecuteFixedUpdate polls the distance to the ball. OnExit restores the sprites and
 * removes the handlers, so it relies on the OnEnter that created them.
 */
using System;
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using GA.API;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    class FollowMoveAwayJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, IFollowMoveAwayJoystickTutorialState
    {
        /// <summary>
        /// Stored so the same delegate instances can be removed in OnExit.
        /// </summary>
        private Action _pressedDownAction;
        private Action _pressedUpAction;

        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            // Reports a GA.API design event when the follow step begins.
            Design.NewEvent("Tutorial:Ghost:Joystick:Follow");

            // Clears the "continue" animator parameter, which SeeJoystickTutorialState sets to
            // true on entry.
            entity.Animator.SetBool("continue", false);

            entity.HeaderLabel.text = "follow \ninstructions!";
            entity.GeneralLabel.text = "use joystick to move \nand change your angle...";
            entity.MoveLabel.text = "move away \nfrom ball";

            // Movement is constrained in the positive direction here; the move-towards step uses
            // the negative one.
            entity.TutorialJoystickMove.PositivelyConstrainMovement();
            entity.TutorialJoystickMove.Show();

            // Each entry builds new delegates that capture this entity, overwriting those from any
            // earlier entry.
            _pressedDownAction = () => FollowMovePressedDown(entity);
            _pressedUpAction = () => FollowMovePressedUp(entity);
            entity.TutorialJoystickMove.PressedDown += _pressedDownAction;
            entity.TutorialJoystickMove.PressedUp += _pressedUpAction;
        }

        public void OnExecuteUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExecuteFixedUpdate(AnimatedTutorialGhostPlayer entity)
        {
            var distance = Singleton<PlaceSwitcher>.Instance.PanelMove.BallControl.DistanceFromBall;
            // Checked every physics step. For example, a distance of 2.6 switches to
            // IShootAfterMoveAwayJoystickTutorialState, while exactly 2.5 does not.
            if (distance > 2.5f)
            {
                entity.StateMachine.ChangeState<IShootAfterMoveAwayJoystickTutorialState>();
            }
        }

        public void OnExit(AnimatedTutorialGhostPlayer entity)
        {
            // Re-enables the sprites first, so leaving while the joystick is held down does not
            // leave them hidden.
            FollowMovePressedUp(entity);
            entity.TutorialJoystickMove.Hide();
            entity.TutorialJoystickMove.PressedDown -= _pressedDownAction;
            entity.TutorialJoystickMove.PressedUp -= _pressedUpAction;
        }

        public void OnPress(AnimatedTutorialGhostPlayer entity, bool isDown)
        {
        }

        /// <summary>
        /// While the joystick is held, its base and thumb sprites are hidden; releasing shows them
        /// again.
        /// </summary>
        private void FollowMovePressedDown(AnimatedTutorialGhostPlayer entity)
        {
            entity.JoystickBaseSprite.enabled = false;
            entity.JoystickThumbSprite.enabled = false;
        }

        private void FollowMovePressedUp(AnimatedTutorialGhostPlayer entity)
        {
            entity.JoystickBaseSprite.enabled = true;
            entity.JoystickThumbSprite.enabled = true;
        }
    }
}
