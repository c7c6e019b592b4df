/*
 * Terminal success state. It reports the finish to analytics and the log, shows a congratulation
 * header, and closes the tutorial two seconds later through a coroutine.
 */
using System.Collections;
using Assets.Scripts.DiFsm;
using Assets.Scripts.GUI.Tutorials;
using GA.API;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.General.Multi.FSM.JoystickTutorialState
{
    internal class TutorialCompletedJoystickTutorialState : IDiState<AnimatedTutorialGhostPlayer>, IJoystickTutorialState, ITutorialCompletedJoystickTutorialState
    {
        public void OnEnter(AnimatedTutorialGhostPlayer entity)
        {
            Design.NewEvent("Tutorial:Ghost:Joystick:Finished");
            Global.MyLogger.Info("Tutorial completed");

            entity.HeaderLabel.text = "GREAT!";
            entity.GeneralLabel.text = string.Empty;

            // This state class is not a component, so the coroutine runs on the entity.
            // WaitForSeconds counts scaled time, so a time scale of 0 would delay the close
            // indefinitely.
            entity.StartCoroutine(CloseTutorial(entity));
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

        IEnumerator CloseTutorial(AnimatedTutorialGhostPlayer entity)
        {
            yield return new WaitForSeconds(2);

            entity.Close();
        }
    }
}
