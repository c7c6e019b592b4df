/*
 * Reached from StillPanelState when the ball has left shooting range with the controller off. It
 * counts a kick. If the place still allows a kick, it returns to the still state. Otherwise it
 * marks the ball as lost, counts an attempt, and stays here until some other caller changes the
 * state. Exit re-enables the controller and clears the lost flag.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class LostBallPanelState : IState<NGUIPanelMove>
    {
        public void Enter(NGUIPanelMove panelMove)
        {
            Singleton<PlaceSwitcher>.Instance.BallController.IncreaseKicks();

            if (Singleton<PlaceSwitcher>.Instance.IsPossibleToKickTheBall())
            {
                panelMove.StateMachine.ChangeState(new StillPanelState());
            }
            else
            {
                // Without another kick, the state stays here with Lost set until some other caller
                // changes the state.
                Singleton<PlaceSwitcher>.Instance.BallController.Lost = true;
                Singleton<PlaceSwitcher>.Instance.playerCharacter.LevelInfo.IncreaseAttemptsMade();
            }
        }

        public void ExecuteUpdate(NGUIPanelMove panelMove)
        {
            
        }

        public void ExecuteFixedUpdate(NGUIPanelMove entity)
        {
        }

        public void Exit(NGUIPanelMove panelMove)
        {
            panelMove.Move.Enable();
            Singleton<PlaceSwitcher>.Instance.BallController.Lost = false;
        }

        public bool OnMessage(NGUIPanelMove entity, Message messageContent)
        {
            return false;
        }
    }
}
