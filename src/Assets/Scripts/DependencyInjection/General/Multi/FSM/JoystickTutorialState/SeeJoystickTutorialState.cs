/*
 * First joystick-tutorial step. It shows the instruction texts, sets the "continue" animator
 * parameter and keeps the tutorial joystick hidden. Its update, exit and press callbacks are
 * empty, so leaving it depends on a ChangeState call made elsewhere.
 */
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using GA.API;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    class SeeJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, ISeeJoystickTutorialState
    {
        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            Design.NewEvent("Tutorial:Ghost:Joystick:Started");

            entity.Animator.SetBool("continue", true);

            entity.HeaderLabel.text = "see \ninstructions...";
            entity.GeneralLabel.text = "use joystick to move \nand change your angle";
            entity.MoveLabel.text = "move player \nwith joystick";

            // The joystick stays hidden here; FollowMoveAwayJoystickTutorialState is what shows
            // it.
            entity.TutorialJoystickMove.Hide();
        }

        public void OnExecuteUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExecuteFixedUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExit(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnPress(AnimatedTutorialGhostPlayer entity, bool isDown)
        {
        }
    }
}
