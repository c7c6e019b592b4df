/*
 * Player state for a forced failure. Enter disables input and hides the info image. ExecuteUpdate
 * then waits more than two seconds before switching to the forced-failure panel, playing the named
 * full-screen video first on some entries.
 */
using Assets.Scripts.Game.Score;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.FSM.Player
{
    public class EndOfLevelForceFailedPlayerState : IState<PlayerCharacter>
    {
        string _videoName;
        /// <summary>
        /// Time.time at Enter; the two-second delay in ExecuteUpdate is measured from this value.
        /// </summary>
        float _initTime;
        /// <summary>
        /// Makes the panel switch fire once per entry; Enter resets it so each new entry waits
        /// again.
        /// </summary>
        bool _switchFired;
        public EndOfLevelForceFailedPlayerState(string videoName = "")
        {            
        
            _videoName = videoName;
        }

        public void Enter(PlayerCharacter playerCharacter)
        {
            MyLogger.Info("Level ended FORCE FAILED");
           

            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.imageEolInfo.SetActive(false);

            playerCharacter.GetComponent<PlayerFPSInputController>().enabled = false;
            _initTime = Time.time;
            _switchFired = false;
        }
        public void ExecuteUpdate(PlayerCharacter playerCharacter)
        {
            if (!_switchFired && Time.time - _initTime > 2)
            {
                SwitchToGuiPanel();
                _switchFired = true;
            }
        }
        public void ExecuteFixedUpdate(PlayerCharacter entity) { }

        public void Exit(PlayerCharacter playerCharacter)
        {
            playerCharacter.StopCoroutine("SwitchToGuiPanel");
        }
        public bool OnMessage(PlayerCharacter entity, Message messageContent)
        {
            return false;
        }

        private void SwitchToGuiPanel()
        {            
            MyLogger.Info("Switching to gui panel");
            // The counter lives on GameMgr, so it persists across instances of this state. The
            // video plays only at 0. The counter then counts up and is reset after passing 4 (4
            // becomes 5, then 0), so the video plays on the 1st, 6th, 11th forced failure, and so
            // on.
            if (GameMgr.Instance.BadBoyPlayVideoCounter == 0)
            {
                MyLogger.Info(string.Format("Playing video file '{0}'...", _videoName));
                Handheld.PlayFullScreenMovie(_videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
            GameMgr.Instance.BadBoyPlayVideoCounter++;

            if (GameMgr.Instance.BadBoyPlayVideoCounter > 4)
            {
                GameMgr.Instance.BadBoyPlayVideoCounter = 0;
            }
            UnitySharedLibrary.Global.Singleton<GUISwitcher>.Instance.SwitchToPanelType(GUISwitcher.PanelType.EndOfLevelForceFailed);
        }
    }
}
