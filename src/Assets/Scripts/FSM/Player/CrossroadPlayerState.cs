/*
 * Player state whose only effect is switching the GUI to the Minigames panel on Enter. Update and
 * exit do nothing, and every message returns false, leaving messages to the global and parallel
 * states.
 */
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class CrossroadPlayerState : IState<PlayerCharacter>
    {
        public CrossroadPlayerState()
        {
            
        }
        public void Enter(PlayerCharacter playerCharacter)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.Minigames);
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
