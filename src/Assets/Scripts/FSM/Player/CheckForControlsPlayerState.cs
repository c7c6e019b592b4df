/*
 * Pass-through state that moves straight on to OptionsPlayerState(true) as soon as it is entered.
 */
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class CheckForControlsPlayerState : IState<PlayerCharacter>
    {
        public CheckForControlsPlayerState()
        {

        }
        /// <summary>
        /// ChangeState runs inside Enter, so this state is exited at once and becomes the machine's
        /// PreviousState.
        /// </summary>
        public void Enter(PlayerCharacter playerCharacter)
        {
            playerCharacter.StateMachine.ChangeState(new OptionsPlayerState(true));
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
