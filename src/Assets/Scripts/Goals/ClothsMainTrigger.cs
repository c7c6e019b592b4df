/*
 * Makes this goal use the sniper attempt and sniper scoring, with the current level's
 * OneStarDifference as the multiplier for balls left.
 */
using Assets.Scripts.Ball.ScoringInfo;
using Assets.Scripts.Game.Attempt;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Goals {
   public class ClothsMainTrigger : GoalTrigger {
      public override Assets.Scripts.Game.IAttempt AttemptType() {
         return new SniperAttempt(this);
      }

      public override IBallScoringInfo CreateBallScoringInfo() {
         return new SniperScoringInfo { BallsLeftMultiplier = Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.Rating.OneStarDifference };
      }
   }
}
