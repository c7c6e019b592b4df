/*
 * Initialize keeps the label and the button, routes button clicks to the platform leaderboard
 * view, hides the button and starts sign-in. The sign-in callback either only logs, or shows the
 * button and reports the game's total score. Hide disables the label and hides the button again.
 */
using Assets.Scripts.Global;
using Assets.Scripts.NGUI;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.General.Single
{
    /// <summary>
    /// The leaderboards button stays invisible and unclickable until the user is signed in; then
    /// the total score is reported.
    /// </summary>
    internal class LeaderboardsController : ILeaderboardsController
    {
        /// <summary>
        /// Sent with the score report, so it names the leaderboard the total lands on;
        /// AndroidLeaderboards uses the same string.
        /// </summary>
        private const string LeaderboardId = "totalScoreLeaderboard";

        private UILabel _scoreLabel;
        private NguiSimpleButton _leaderboardsButton;

        public void Initialize(UILabel scoreLabel, NguiSimpleButton leaderboardsButton)
        {
            _scoreLabel = scoreLabel;
            _leaderboardsButton = leaderboardsButton;
            // Subscribed while the button is still hidden; its disabled collider keeps clicks from
            // arriving before sign-in succeeds.
            _leaderboardsButton.ButtonClicked += Social.ShowLeaderboardUI;
            SetButtonVisible(false);

            // Until this callback reports success, the button stays hidden.
            Social.localUser.Authenticate(OnAuthenticated);
        }

        /// <summary>
        /// Hides the score label and the button while the next scene loads.
        /// </summary>
        public void Hide()
        {
            _scoreLabel.enabled = false;
            SetButtonVisible(false);
        }

        private void OnAuthenticated(bool success)
        {
            // On failure the button stays hidden and no score is sent.
            if (!success)
            {
                MyLogger.Info("Social authentication failed");
                return;
            }

            MyLogger.Info(string.Format("User '{0}' authenticated", Social.localUser.userName));
            SetButtonVisible(true);

            // If there is no score object yet, 0 is reported.
            var totalScore = GameMgr.Instance.Score != null ? GameMgr.Instance.Score.GetTotalScore() : 0;
            Social.ReportScore((long) totalScore, LeaderboardId, OnScoreReported);
        }

        private static void OnScoreReported(bool success)
        {
            MyLogger.Info(string.Format("Score submit result '{0}'", success));
        }

        /// <summary>
        /// The child widgets are turned off to make the button invisible and the collider is turned
        /// off to make it unclickable, so both are needed.
        /// </summary>
        private void SetButtonVisible(bool visible)
        {
            foreach (var widget in _leaderboardsButton.GetComponentsInChildren<UIWidget>())
            {
                widget.enabled = visible;
            }

            _leaderboardsButton.collider.enabled = visible;
        }
    }
}
