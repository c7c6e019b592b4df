/*
 * Player state that shows one level's tutorial. Enter switches to the tutorials panel and opens
 * that level's tutorial, and Exit hides whichever tutorial was last opened. Closing the window
 * either continues to the controls check or restarts the level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class TutorialPlayerState : IState<PlayerCharacter>
    {
        private readonly Level _tutorialForLevel;
        private static readonly Dictionary<string, bool> VisitedLevels = new Dictionary<string, bool>();
        private readonly bool _checkControlsAfter;

        /// <summary>
        /// checkControls defaults to true, as used when CheckForTutorialPlayerState creates this
        /// state; MinigamePlayerState passes false.
        /// </summary>
        public TutorialPlayerState(Level level, bool checkControls = true)
        {
            _tutorialForLevel = level;
            _checkControlsAfter = checkControls;
        }
        public void Enter(PlayerCharacter entity)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.Tutorials);
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.NguiTutorials.ShowTutorial(_tutorialForLevel);
        }

        // Execute updates
        public void ExecuteUpdate(PlayerCharacter entity) { }
        public void ExecuteFixedUpdate(PlayerCharacter entity) { }

        public void Exit(PlayerCharacter entity)
        {
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.NguiTutorials.HideLastOpenedTutorial();
        }

        public bool OnMessage(PlayerCharacter entity, Message messageContent)
        {
            switch (messageContent.Type)
            {
                case MessageType.CloseActualWindow:
                    {
                        // ChangeState runs this state's Exit, which hides the tutorial. The
                        // restart branch leaves any state change to RestartLevel, and the tutorial
                        // is hidden whenever this state is left.
                        if (_checkControlsAfter)
                        {
                            entity.StateMachine.ChangeState(new CheckForControlsPlayerState());
                        }
                        else
                        {
                            UnitySharedLibrary.Global.Singleton<PlaceSwitcher>.Instance.RestartLevel();
                        }
                        return true;
                    }
            }
            return false;
        }
    }
}
