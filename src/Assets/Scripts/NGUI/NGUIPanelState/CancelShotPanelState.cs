/*
 * Exists only for an instant: entering it switches straight back to StillPanelState. Unlike
 * ShootPanelState, it never calls BallControl.EndShoot on the shot begun while aiming.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnityEngine;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class CancelShotPanelState : IState<NGUIPanelMove>
    {
        public void Enter(NGUIPanelMove panelMove)
        {
            panelMove.StateMachine.ChangeState(new StillPanelState());
        }

        public void ExecuteUpdate(NGUIPanelMove panelMove)
        {
        }

        public void ExecuteFixedUpdate(NGUIPanelMove entity)
        {
        }

        public void Exit(NGUIPanelMove panelMove)
        {
        }

        public bool OnMessage(NGUIPanelMove entity, Message messageContent)
        {
            return false;
        }
    }
}
