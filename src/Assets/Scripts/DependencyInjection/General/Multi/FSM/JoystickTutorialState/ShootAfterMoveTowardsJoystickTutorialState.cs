/*
 * Final shooting step. Press and release are forwarded as simulated panel presses. A release
 * outside the cancel-shot area fires the shot and switches straight to
 * ITutorialCompletedJoystickTutorialState, without waiting for a new placement as the move-away
 * shooting step does. A release in the cancel area cancels the shot and leaves this state active.
 */
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    internal class ShootAfterMoveTowardsJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, IShootAfterMoveTowardsJoystickTutorialState
    {
        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            entity.HeaderLabel.text = "shoot!";
            entity.GeneralLabel.text = "shoot the ball and \nwatch its trajectory";
            entity.MoveLabel.text = string.Empty;

            entity.JoystickBaseSprite.enabled = false;
            entity.JoystickThumbSprite.enabled = false;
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
            if (isDown == false)
            {
                // The simulated release is sent before ChangeState, so the shot is issued before
                // the completed state takes over.
                if (!Singleton<PlaceSwitcher>.Instance.PanelMove.IsTouchInCancelShotArea())
                {
                    Singleton<GUISwitcher>.Instance.SimulatePanelMoveOnPress(false);
                    entity.StateMachine.ChangeState<ITutorialCompletedJoystickTutorialState>();
                }
                else
                {
                    Singleton<GUISwitcher>.Instance.SimulateCancelShot();
                }
            }
            else
            {
                Singleton<GUISwitcher>.Instance.SimulatePanelMoveOnPress(true);
            }
        }
    }
}
