/*
 * Exists only for an instant: Enter finishes the shot through BallControl.EndShoot and then
 * switches straight back to StillPanelState. Exit turns the movement controller back on.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class ShootPanelState : IState<NGUIPanelMove>
    {
        public void Enter(NGUIPanelMove panelMove)
        {
            // EndShoot runs before the state change, so the shot is complete before the still
            // state checks for a lost ball.
            panelMove.BallControl.EndShoot();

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
            panelMove.Move.Enable();
        }

        public bool OnMessage(NGUIPanelMove entity, Message messageContent)
        {
            return false;
        }
    }
}
