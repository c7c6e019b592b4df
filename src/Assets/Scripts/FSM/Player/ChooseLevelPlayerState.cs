/*
 * Player state for level selection: entering it only switches the GUI to the Levels panel.
 * OnMessage returns false for every message, so StateMachine offers messages to the global and
 * parallel states.
 */
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class ChooseLevelPlayerState : IState<PlayerCharacter>
    {
        public ChooseLevelPlayerState()
        {
            
        }
        public void Enter(PlayerCharacter playerCharacter)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.Levels);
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
