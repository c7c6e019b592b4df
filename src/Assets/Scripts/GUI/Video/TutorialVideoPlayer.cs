/*
 * Each time the object is enabled, starts a coroutine that logs and reports a start event and
 * plays the named movie full screen, cancelable by input. It then waits one second of scaled time
 * and reports a finish event with the elapsed real time minus that second. Last, it tells the
 * player's state machine to close the current window.
 */
using System.Collections;
using Assets.Scripts.FSM;
using Assets.Scripts.Global;
using Assets.Scripts.Places;
using Assets.Scripts.Player;
using GA.API;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.GUI.Video
{
    public class TutorialVideoPlayer : MonoBehaviour
    {
        public string VideoFileName;

        void OnEnable()
        {
            StartCoroutine(PlayVideo());
        }

        private IEnumerator PlayVideo()
        {
            MyLogger.Info(string.Format("Playing video file '{0}'...", VideoFileName) );

            float startTime = Time.realtimeSinceStartup;
            Design.NewEvent("Tutorial:Video:" + VideoFileName + ":Started");
            Handheld.PlayFullScreenMovie(VideoFileName, Color.black, FullScreenMovieControlMode.CancelOnInput);

            yield return new WaitForSeconds(1f);

            Design.NewEvent("Tutorial:Video:" + VideoFileName + ":Finished", Time.realtimeSinceStartup - startTime - 1f);
            MyLogger.Info(string.Format("Closing tutorial with video file '{0}'...", VideoFileName));

            Singleton<PlaceSwitcher>.Instance.playerCharacter.StateMachine.HandleMessage(new Message(MessageType.CloseActualWindow));
        }
    }
}
