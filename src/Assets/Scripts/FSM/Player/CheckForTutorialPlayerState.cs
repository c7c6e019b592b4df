/*
 * Decision state: it asks NGUITutorials whether the current level's tutorial should be shown. It
 * then moves to TutorialPlayerState for that level, or otherwise straight to
 * CheckForControlsPlayerState.
 */
using Assets.Scripts.Global;
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class CheckForTutorialPlayerState : IState<PlayerCharacter>
    {
        public CheckForTutorialPlayerState()
        {

        }
        public void Enter(PlayerCharacter playerCharacter)
        {
            NGUITutorials tutorials = UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.NguiTutorials;
            Level actualLevel = UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel;

            // Both branches change state inside Enter, so the next state's Enter has already run
            // when EnableCameraFrustum below is called; the frustum is enabled whichever branch
            // was taken.
            if (tutorials.ShouldTutorialBeShown(actualLevel))
            {
                MyLogger.Info(string.Format("Going to tutorial for level '{0}'", actualLevel));
                playerCharacter.StateMachine.ChangeState(new TutorialPlayerState(actualLevel));
            }
            else
            {
                playerCharacter.StateMachine.ChangeState(new CheckForControlsPlayerState());
            }

            UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.EnableCameraFrustum();
        }
        public void ExecuteUpdate(PlayerCharacter playerCharacter)
        {
        }
        public void ExecuteFixedUpdate(PlayerCharacter entity) { }

        public void Exit(PlayerCharacter playerCharacter)
        {
        }
        public bool OnMessage(PlayerCharacter entity, Message messageContent)
        {
            return false;
        }
    }
}
