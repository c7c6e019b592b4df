/*
 * The idle state between shots. Enter shows the dribble button when the place allows it. It also
 * starts NonKinematicBallPanelState as the parallel state on levels that keep the ball
 * non-kinematic. Each frame checks whether the ball is lost, and a press starts aiming when the
 * ball can be played. Exit hides the dribble button and resets the parallel state, so any
 * dribbling or non-kinematic overlay ends whenever this state is left.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.NGUI.NGUIPanelState;
using UnitySharedLibrary.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.NGUIPanelState
{
    internal class StillPanelState : IState<NGUIPanelMove>
    {
        public void Enter(NGUIPanelMove panelMove)
        {
            // Dribbling is offered only if the place allows it and either the kick count is
            // unlimited (maxKicksCount below 0) or the ball has not been shot raw.
            panelMove.DribbleButton.gameObject.SetActive(Singleton<PlaceSwitcher>.Instance.CurrentPlace.dribbling && 
                (Singleton<PlaceSwitcher>.Instance.CurrentPlace.maxKicksCount < 0 || !Singleton<PlaceSwitcher>.Instance.BallController.ShotRaw));
            if (Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.KeepBallNonKinematic)
            {
                panelMove.StateMachine.ChangeParallelState(new NonKinematicBallPanelState());
            }
        }

        public void ExecuteUpdate(NGUIPanelMove panelMove)
        {
            // && binds tighter than ||. Either way, the ball counts as lost when it is out of
            // shooting range and the controller is off. On KeepBallNonKinematic levels, the ball
            // must also not have been shot raw.
            if (!Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.KeepBallNonKinematic &&
                !Singleton<PlaceSwitcher>.Instance.IsBallInShootRange() && !panelMove.Move.IsEnabled() ||
                Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.KeepBallNonKinematic && 
                !Singleton<PlaceSwitcher>.Instance.IsBallInShootRange() && !panelMove.Move.IsEnabled() && !Singleton<PlaceSwitcher>.Instance.BallController.ShotRaw)
                panelMove.StateMachine.ChangeState(new LostBallPanelState());
        }

        public void ExecuteFixedUpdate(NGUIPanelMove entity)
        {
        }

        public void Exit(NGUIPanelMove panelMove)
        {
            panelMove.DribbleButton.gameObject.SetActive(false);
            panelMove.StateMachine.ChangeParallelState(new NullPanelState());
        }

        public bool OnMessage(NGUIPanelMove entity, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.ButtonOrTouchPressedDown:
                    {
                        // A press while the ball cannot be played is still consumed, but nothing
                        // happens.
                        if (Singleton<PlaceSwitcher>.Instance.IsPossibleToPlayTheBall())
                        {
                            entity.StateMachine.ChangeState(new AimingPanelState());
                        }
                        return true;
                    }
                case MessageType.DribbleButtonPressedDown:
                    {
                        entity.StateMachine.ChangeParallelState(new DribblingPanelState());
                        return true;
                    }
                case MessageType.DribbleUpEvent:
                {
                    // Data must be a boxed float, as NotifyDribbleUp sends it; any other boxed
                    // type throws on this cast.
                    float amount = (float)messageContent.Data;
                    entity.GetComponent<BallDribble>().DribbleUp(amount);
                    GA.API.Design.NewEvent("Gui:Dribbling:Up", amount);
                    return true;
                }
            }

            return false;
        }
    }
}
