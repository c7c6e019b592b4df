/*
 * Forwards a click as a CloseActualWindow message to the player's state machine, so the active
 * player state decides how to react.
 */
using Assets.Scripts.FSM;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.NGUI
{
    public class NguiCloseActualWindow : MonoBehaviour
    {
        private void OnClick()
        {
            Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.HandleMessage(new Message(MessageType.CloseActualWindow));
        }
    }
}
