/*
 * A player state that shows the options panel when entered and restarts the current level through
 * PlaceSwitcher when a close-window message arrives. When built with registerNumberOfUsages true,
 * it shows nothing and instead moves the state machine straight to MinigamePlayerState.
 */
using Assets.Scripts.FSM;
using Assets.Scripts.FSM.Player;
using Assets.Scripts.Global;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Player
{
    public class OptionsPlayerState : IState<PlayerCharacter>
    {
        private readonly bool _registerNumberOfUsages;
        private const int MaximumRegisteredUsages = 3;

        public OptionsPlayerState(bool registerNumberOfUsages = false)
        {
            _registerNumberOfUsages = registerNumberOfUsages;
        }

        #region IState<PlayerCharacter>

        public void Enter(PlayerCharacter entity)
        {
            // The redirect returns at once, so the options panel is never shown for a state built
            // with the flag set.
            if (_registerNumberOfUsages) {
                entity.StateMachine.ChangeState (new MinigamePlayerState());
                return;
            }

            MyLogger.Info("Switching to options gui");
            GUISwitcher.Instance.SwitchToPanelType(GUISwitcher.PanelType.Options);
        }

        public void ExecuteUpdate(PlayerCharacter entity)
        {
        }

        public void ExecuteFixedUpdate(PlayerCharacter entity)
        {
        }

        public void Exit(PlayerCharacter entity)
        {
        }

        public bool OnMessage(PlayerCharacter entity, Message messageContent)
        {
            switch (messageContent.Type)
            {
                // Returning true marks the message as handled. Other message types return false.
                case MessageType.CloseActualWindow:
                    PlaceSwitcher.Instance.RestartLevel();
                    return true;
            }
            return false;
        }

        #endregion
    }
}
