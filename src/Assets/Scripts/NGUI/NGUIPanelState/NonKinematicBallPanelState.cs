/*
 * The parallel state StillPanelState starts on levels with KeepBallNonKinematic. Enter makes the
 * current ball non-kinematic and turns the movement controller off. Exit does nothing, so the
 * controller stays off. BallHitByCharacter is only logged.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.Global;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class NonKinematicBallPanelState : IState<NGUIPanelMove>
    {
        public void Enter(NGUIPanelMove panelMove)
        {
            Singleton<PlaceSwitcher>.Instance.BallRespawning.ActualBallController.SetBallToNonKinematic();
            panelMove.Move.Disable();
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
            switch (messageContent.Type)
            {
                case MessageType.BallHitByCharacter:
                    {
                        MyLogger.Info("Ball hit by character, nonkinematic ball attempt lost.");
                        return true;
                    }
            }

            return false;
        }
    }
}
