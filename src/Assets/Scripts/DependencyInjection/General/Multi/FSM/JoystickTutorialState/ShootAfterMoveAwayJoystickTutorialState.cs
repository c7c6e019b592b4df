/*
 * Shooting step after the move-away step. Press and release on the panel are forwarded to
 * GUISwitcher as simulated panel presses, and a release outside the cancel-shot area fires the
 * shot. Only after that shot does it subscribe to PlaceSwitcher.PlaceAttemptNew, whose handler
 * moves on to IFollowMoveTowardsJoystickTutorialState. OnExit removes that subscription.
 */
using System;
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    internal class ShootAfterMoveAwayJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, IShootAfterMoveAwayJoystickTutorialState
    {
        private Action _placeAttemptNewAction;
        /// <summary>
        /// Set once a shot fires and reset only in OnEnter. While it is set, OnPress returns at
        /// once, so a second release cannot subscribe the handler again.
        /// </summary>
        private bool _shotRealized;

        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            entity.HeaderLabel.text = "shoot!";
            entity.GeneralLabel.text = "shoot the ball and \nwatch its trajectory";
            entity.MoveLabel.text = string.Empty;

            entity.JoystickBaseSprite.enabled = false;
            entity.JoystickThumbSprite.enabled = false;

            // Created on entry but subscribed only when a shot is released outside the cancel
            // area.
            _placeAttemptNewAction = () => NewShotReady(entity);
            _shotRealized = false;
        }

        public void OnExecuteUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExecuteFixedUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExit(AnimatedTutorialGhostPlayer entity)
        {
            Singleton<PlaceSwitcher>.Instance.PlaceAttemptNew -= _placeAttemptNewAction;
        }

        public void OnPress(AnimatedTutorialGhostPlayer entity, bool isDown)
        {
            if (_shotRealized)
            {
                return;
            }


            if (isDown == false)
            {
                

                // A release in the cancel area cancels instead. _shotRealized stays false, so the
                // player can try again.
                if (!Singleton<PlaceSwitcher>.Instance.PanelMove.IsTouchInCancelShotArea())
                {
                    Singleton<GUISwitcher>.Instance.SimulatePanelMoveOnPress(false);
                    Singleton<PlaceSwitcher>.Instance.PlaceAttemptNew += _placeAttemptNewAction;
                    _shotRealized = true;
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

        private void NewShotReady(AnimatedTutorialGhostPlayer entity)
        {
            entity.StateMachine.ChangeState<IFollowMoveTowardsJoystickTutorialState>();
        }
    }
}
