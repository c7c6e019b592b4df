/*
 * Player state for a completed level: it shows the end-of-game panel after the final level of the
 * final episode and the success panel otherwise. It then disables first-person input and logs an
 * event with UniRate.
 */
using Assets.Scripts.Game.Score;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class EndOfLevelSuccessPlayerState : IState<PlayerCharacter>
    {
        public EndOfLevelSuccessPlayerState()
        {

        }
        public void Enter(PlayerCharacter playerCharacter)
        {
            MyLogger.Info("Level ended  SUCCESS");

            // Unlike the failed state, no star count is checked: any success on FINAL_LEVEL_INDEX
            // in the FINAL_EPISODE_NAME scene leads to EndOfGame.
            if (Application.loadedLevelName == Globals.FINAL_EPISODE_NAME && UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevelIndex == Globals.FINAL_LEVEL_INDEX)                
            {
                UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.EndOfGame);
            }
            else
            {
                UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.EndOfLevelSuccess);
            }


            playerCharacter.GetComponent<PlayerFPSInputController>().enabled = false;
            UniRate.Instance.LogEvent(true);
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
