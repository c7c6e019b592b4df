/*
 * Player state for a failed level. It picks the end-of-game panel or the failed panel, hides the
 * end-of-level info image, and disables first-person input.
 */
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class EndOfLevelFailedPlayerState : IState<PlayerCharacter>
    {
        string message;

        public EndOfLevelFailedPlayerState(string message = "")
        {
            this.message = message;
        }

        public void Enter(PlayerCharacter playerCharacter)
        {
            Global.MyLogger.Info("Level ended FAILED");

            // End of game is shown despite the failure only when all three conditions hold: the
            // loaded scene is FINAL_EPISODE_NAME, the current level index equals
            // FINAL_LEVEL_INDEX, and the player's score entry for that level has at least
            // MIN_STARS_TO_CONTINUE stars. Any other failure shows EndOfLevelFailed.
            if (Application.loadedLevelName == Globals.FINAL_EPISODE_NAME && 
                UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevelIndex == Globals.FINAL_LEVEL_INDEX && 
                UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.playerCharacter.Score.GetScorePlace(UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel).Stars >= Globals.MIN_STARS_TO_CONTINUE)
            {
                UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.EndOfGame);
            }
            else
            {
                UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.EndOfLevelFailed);
            }

            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.imageEolInfo.SetActive(false);
            playerCharacter.GetComponent<PlayerFPSInputController>().enabled = false;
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
