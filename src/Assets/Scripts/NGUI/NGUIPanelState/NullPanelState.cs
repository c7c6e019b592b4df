/*
 * A do-nothing state used as the parallel state when no dribbling or non-kinematic overlay is
 * active. Switching to it ends such an overlay. OnMessage returns false, so it handles no message.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    public class NullPanelState : IState<NGUIPanelMove>
    {
        public void Enter(NGUIPanelMove entity)
        {
        }

        public void ExecuteUpdate(NGUIPanelMove entity)
        {
        }

        public void ExecuteFixedUpdate(NGUIPanelMove entity)
        {
        }

        public void Exit(NGUIPanelMove entity)
        {
        }

        public bool OnMessage(NGUIPanelMove entity, Message messageContent)
        {
            return false;
        }
    }
}
