/*
 * The contract for reporting a finished scene to the platform's leaderboards.
 */
namespace Assets.Scripts.DependencyInjection.PlatformDependent.Single.Game
{
    public interface ILeaderboards
    {
        void ReportSceneProgress(string sceneName);
    }
}
