using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.PlatformDependent.Single.Game
{
    /// <summary>
    /// A finished scene completes the achievement named after it and sends the total score to the
    /// leaderboard; nothing is sent unless the user is signed in.
    /// </summary>
    internal class AndroidLeaderboards : ILeaderboards
    {
        private const string LeaderboardId = "totalScoreLeaderboard";

        public void ReportSceneProgress(string sceneName)
        {
            if (!Social.localUser.authenticated)
            {
                MyLogger.Info(string.Format("Not signed in, progress of '{0}' not reported", sceneName));
                return;
            }

            Social.ReportProgress(sceneName, 100.0, OnReported);

            var totalScore = GameMgr.Instance.Score != null ? GameMgr.Instance.Score.GetTotalScore() : 0;
            Social.ReportScore((long) totalScore, LeaderboardId, OnReported);
        }

        private static void OnReported(bool success)
        {
            MyLogger.Info(string.Format("Leaderboards report result '{0}'", success));
        }
    }
}
