/*
 * Player state that shows every tutorial in sequence. Enter switches to the tutorials panel and
 * shows index 0. Each CloseActualWindow message hides the current tutorial and shows the next one.
 * After the last tutorial, the state hides the background and reverts the state machine to the
 * state active before this one.
 */
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class AllTutorialsPlayerState : IState<PlayerCharacter>
    {
        /// <summary>
        /// When true, Enter shows a background behind the tutorials; HideBackground is called at
        /// the end in either case.
        /// </summary>
        private bool _showBackground;
        /// <summary>
        /// Reset to 0 on each Enter, so re-entering the state starts again from the first tutorial.
        /// </summary>
        private int _actualTutorialIndex;

        public AllTutorialsPlayerState(bool showBackground = false)
        {
            _showBackground = showBackground;
        }
        public void Enter(PlayerCharacter entity)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.Tutorials);
            _actualTutorialIndex = 0;
            NGUITutorials nguiTutorial = UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.NguiTutorials;
            if (_showBackground)
            {
                nguiTutorial.ShowBackground();
            }
            nguiTutorial.ShowTutorialAccordingToIndex(_actualTutorialIndex);
        }

        // Execute updates
        public void ExecuteUpdate(PlayerCharacter entity) { }
        public void ExecuteFixedUpdate(PlayerCharacter entity) { }

        public void Exit(PlayerCharacter entity) { }

        /// <summary>
        /// With TutorialsCount 3, the first and second close show tutorials 1 and 2. The third
        /// close raises the index to 3, which is not below 3, so the state reverts. Other message
        /// types return false, so the state machine offers them to the global and parallel states.
        /// </summary>
        public bool OnMessage(PlayerCharacter entity, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.CloseActualWindow:
                    {
                        NGUITutorials nguiTutorial = UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.NguiTutorials;
                        nguiTutorial.HideLastOpenedTutorial();
                        _actualTutorialIndex++;
                        if (_actualTutorialIndex < nguiTutorial.TutorialsCount)
                        {
                            nguiTutorial.ShowTutorialAccordingToIndex(_actualTutorialIndex);
                        }
                        else
                        {
                            nguiTutorial.HideBackground();
                            entity.StateMachine.RevertToPreviousState();
                        }
                        return true;
                    }
            }
            return false;
        }
    }
}
