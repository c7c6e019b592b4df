/*
 * Player state for active play. Enter turns on first-person input, ball control and every
 * PlayerLook under the player, unlocking them, then shows the HUD and tells PlaceSwitcher to begin
 * the level. Exit turns the same components off and locks the look scripts again. Two messages
 * open a tutorial for the current or the first level.
 */
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class MinigamePlayerState : IState<PlayerCharacter>
    {
        public MinigamePlayerState()
        {
            
        }
        public void Enter(PlayerCharacter playerCharacter)
        {            
            // Each component enabled here is disabled again in Exit; a component added to this
            // list needs a matching line there, or it stays active after play ends.
            playerCharacter.GetComponent<PlayerFPSInputController>().enabled = true;
            

            playerCharacter.GetComponent<BallControl>().enabled = true;
            
            foreach (PlayerLook lookScript in playerCharacter.GetComponentsInChildren<PlayerLook>())
            {
                lookScript.enabled = true;
                lookScript.locked = false;                
            }
            
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.Hud);
            UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.BeginLevel();
        }
        public void ExecuteUpdate(PlayerCharacter playerCharacter)
        {
        }
        public void ExecuteFixedUpdate(PlayerCharacter entity) { }

        public void Exit(PlayerCharacter playerCharacter)
        {
            playerCharacter.GetComponent<PlayerFPSInputController>().enabled = false;

            playerCharacter.GetComponent<BallControl>().enabled = false;
            foreach (PlayerLook lookScript in playerCharacter.GetComponentsInChildren<PlayerLook>())
            {
                lookScript.enabled = false;
                lookScript.locked = true;
            }
        }

        /// <summary>
        /// Both tutorials are created with checkControls false, so closing them makes
        /// TutorialPlayerState restart the level instead of going to the controls check.
        /// ChangeState runs this state's Exit first, freezing input while the tutorial is shown.
        /// </summary>
        public bool OnMessage(PlayerCharacter entity, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.ShowTutorialForCurrentLevel:
                {
                    entity.StateMachine.ChangeState(
                        new TutorialPlayerState(
                            UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel, 
                            checkControls: false));
                        break;
                }
                case MessageType.ShowTutorialForFirstLevel:
                {
                    entity.StateMachine.ChangeState(
                        new TutorialPlayerState(
                            UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.CurrentPlace.FirstLevel,
                            checkControls: false));
                    break;
                }                   
            }
            return false;
        }
    }
}
