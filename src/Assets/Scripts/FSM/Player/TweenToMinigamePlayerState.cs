/*
 * Player state whose Enter switches the GUI to the Tween panel. It does nothing on update or exit
 * and returns false for every message, so messages reach the global and parallel states.
 */
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    //Scena przelotu do minigry
    public class TweenToMinigamePlayerState : IState<PlayerCharacter>
    {
        public TweenToMinigamePlayerState()
        {
            
        }
        public void Enter(PlayerCharacter playerCharacter)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.Tween);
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
