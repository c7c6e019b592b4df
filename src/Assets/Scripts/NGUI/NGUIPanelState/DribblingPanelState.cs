/*
 * Runs as the parallel state while the dribble button is held. Enter turns the movement controller
 * off, turns the panel's BallDribble on, raises the player's stopping distance and logs a start
 * event. Exit reverses these. Releasing the dribble button replaces this state with
 * NullPanelState. StillPanelState.Exit does the same, so dribbling also ends when the still state
 * is left.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;
using UnityEngine;
using MyLogger = Assets.Scripts.Global.MyLogger;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class DribblingPanelState : IState<NGUIPanelMove>
    {
        /// <summary>
        /// The time at which Enter ran; Exit subtracts it to get the dribble duration.
        /// </summary>
        private float _startTime;
        /// <summary>
        /// Whether the controller was enabled on entry. Exit re-enables it only in that case, so a
        /// controller that was already off stays off.
        /// </summary>
        private bool _moveWasEnabled;

        public void Enter(NGUIPanelMove panelMove)
        {
            MyLogger.Info("Dribbling started.");
            
            _moveWasEnabled = panelMove.Move.IsEnabled();
            panelMove.Move.Disable();
            panelMove.GetComponent<BallDribble>().enabled = true;
            // Raises the player's stopping distance by 10; RevertStoppingDistance in Exit undoes
            // it.
            Singleton<PlaceSwitcher>.Instance.playerCharacter.IncreaseStoppingDistance(10f);
            _startTime = Time.time;

            GA.API.Design.NewEvent("Gui:Dribbling:Start");
        }

        public void ExecuteUpdate(NGUIPanelMove panelMove)
        {
            
        }

        public void ExecuteFixedUpdate(NGUIPanelMove entity)
        {
        }

        public void Exit(NGUIPanelMove panelMove)
        {
            // Undoes Enter's control, ball and stopping-distance changes and reports the dribble's
            // length in seconds to GameAnalytics.
            if (_moveWasEnabled)
            {
                panelMove.Move.Enable();
            }
            panelMove.GetComponent<BallDribble>().enabled = false;
            Singleton<PlaceSwitcher>.Instance.playerCharacter.RevertStoppingDistance();

            GA.API.Design.NewEvent("Gui:Dribbling:End", Time.time - _startTime);
        }

        public bool OnMessage(NGUIPanelMove entity, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.DribbleButtonPressedUp:
                    {
                        entity.StateMachine.ChangeParallelState(new NullPanelState());
                        return true;
                    }
                case MessageType.BallHitByCharacter:
                    {
                        // The message is only logged and marked handled; dribbling continues.
                        MyLogger.Info("Ball hit by character, dribbling lost.");
                        return true;
                    }
            }

            return false;
        }
    }
}
