/*
 * The contract for the controller of a scene's score label and leaderboards button.
 */
using Assets.Scripts.NGUI;

namespace Assets.Scripts.DependencyInjection.General.Single
{
    public interface ILeaderboardsController
    {
        void Initialize(UILabel scoreLabel, NguiSimpleButton leaderboardsButton);

        void Hide();
    }
}
