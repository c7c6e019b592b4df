/*
 * Signs the local user into Unity's Social API each time the button is enabled. It keeps the
 * button's widgets and collider off until that sign-in succeeds. On success it shows the button
 * and reports the player's total score to the leaderboard. LeaderboardsButtonOnButtonClicked opens
 * the platform leaderboard UI.
 */
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NGUILeaderboardsButton : NguiSimpleButton
    {
        /// <summary>
        /// Filled by Show from GameMgr's score, and submitted as a whole number.
        /// </summary>
        private float _totalScore;

        private UIWidget[] _widgets;

        internal void Awake()
        {
            _widgets = GetComponentsInChildren<UIWidget>();
        }

        /// <summary>
        /// Hidden on every enable; only Show, once the sign-in started here succeeds, turns the
        /// widgets and collider back on.
        /// </summary>
        internal void OnEnable()
        {
            Hide();
            Social.localUser.Authenticate(SocialCallback);
        }

        internal void OnDisable()
        {
            ButtonClicked -= LeaderboardsButtonOnButtonClicked;
        }

        private void LeaderboardsButtonOnButtonClicked()
        {
            Social.ShowLeaderboardUI();
        }

        private void SocialCallback(bool success)
        {
            if (success)
            {
                MyLogger.Info(string.Format("User '{0}' authenticated", Social.localUser.userName));

                // Show must run before ReportScore, because Show is what refreshes _totalScore
                // from GameMgr.
                Show();
                // The cast to long drops the fraction, so a total of 1234.9 is reported as 1234.
                Social.ReportScore((long) _totalScore, "soccerinhoLeaderboard", OnScoreSubmitted);
            }
            else
            {
                MyLogger.Info("Social authentication failed");
            }
        }

        private void OnScoreSubmitted(bool success)
        {
            MyLogger.Info(string.Format("Score submit '{0}' result '{1}'", (long)_totalScore, success));
        }

        private void Show()
        {
            // Falls back to 0 when GameMgr has no Score object yet.
            _totalScore = GameMgr.Instance.Score != null ? GameMgr.Instance.Score.GetTotalScore() : 0;

            foreach (var widget in _widgets)
            {
                widget.enabled = true;
            }

            collider.enabled = true;
        }

        private void Hide()
        {
            foreach (var widget in _widgets)
            {
                widget.enabled = false;
            }

            // With its collider off, the hidden button cannot be hit by NGUI presses.
            collider.enabled = false;
        }
    }
}
