/*
 * Tutorial step that asks the player to walk back towards the ball with the joystick. It is
 * reached from ShootAfterMoveAwayJoystickTutorialState after the first shot. It mirrors the
 * move-away step: labels, a constrained joystick, press handlers kept in fields, and a distance
 * check each physics step. The differences are the opposite movement constraint, a closing rather
 * than an opening threshold, and the shooting state it moves to. OnExit undoes what OnEnter set
 * up.
 */
using System;
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    class FollowMoveTowardsJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, IFollowMoveTowardsJoystickTutorialState
    {
        /// <summary>
        /// Stored so the same delegate instances can be removed in OnExit.
        /// </summary>
        private Action _pressedDownAction;
        private Action _pressedUpAction;

        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            // With a transition time of 0, the animator switches straight to the move-towards clip
            // instead of blending.
            entity.Animator.CrossFade(AnimatedTutorialGhostPlayer.MoveTowardsBallState, 0);

            // The preceding shooting state disabled both sprites, so they are turned back on here.
            entity.JoystickBaseSprite.enabled = true;
            entity.JoystickThumbSprite.enabled = true;

            entity.HeaderLabel.text = "follow \ninstructions!";
            entity.GeneralLabel.text = "use joystick to move \nand change your angle...";
            entity.MoveLabel.text = "move towards \nthe ball";

            // The negative constraint is the counterpart of the positive one used by the move-away
            // step.
            entity.TutorialJoystickMove.NegativelyConstrainMovement();
            entity.TutorialJoystickMove.Show();

            // The delegates capture this entity and are replaced on each entry.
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
            // For example, a distance of 1.4 switches to
            // IShootAfterMoveTowardsJoystickTutorialState; 1.5 and above keeps waiting.
            if (distance < 1.5f)
            {
                entity.StateMachine.ChangeState<IShootAfterMoveTowardsJoystickTutorialState>();
            }
        }

        public void OnExit(AnimatedTutorialGhostPlayer entity)
        {
            // Shows the sprites before unsubscribing, in case the joystick is still held when the
            // state ends.
            FollowMovePressedUp(entity);
            entity.TutorialJoystickMove.Hide();
            entity.TutorialJoystickMove.PressedDown -= _pressedDownAction;
            entity.TutorialJoystickMove.PressedUp -= _pressedUpAction;
        }

        public void OnPress(AnimatedTutorialGhostPlayer entity, bool isDown)
        {
        }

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
