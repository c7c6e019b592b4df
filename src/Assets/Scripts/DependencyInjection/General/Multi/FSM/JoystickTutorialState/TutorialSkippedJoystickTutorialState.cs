/*
 * Terminal skip state. On entry it reports the skip to analytics and the log and closes the
 * tutorial at once; its other callbacks do nothing.
 */
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using GA.API;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    internal class TutorialSkippedJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, ITutorialSkippedJoystickTutorialState
    {
        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            // Shares the Tutorial:Ghost:Joystick prefix with the started and finished events.
            Design.NewEvent("Tutorial:Ghost:Joystick:Skipped");
            Global.MyLogger.Info("Tutorial skipped");

            entity.Close();
        }

        public void OnExecuteUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExecuteFixedUpdate(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnExit(AnimatedTutorialGhostPlayer entity)
        {
        }

        public void OnPress(AnimatedTutorialGhostPlayer entity, bool isDown)
        {
        }
    }
}
