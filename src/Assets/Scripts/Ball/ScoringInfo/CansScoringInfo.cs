using System.Collections.Generic;

namespace Assets.Scripts.Ball
{
    // Cans scoring: the bonuses of the cans put down, plus, once all cans are down, the golf score
    // of the kicks against par.
    public class CansScoringInfo : GolfScoringInfo, IBallScoringInfo
    {
        public new ScoringType GetScoringType()
        {
            return ScoringType.ContinuousCans;
        }

        public new float CalculatePoints()
        {
            // For example par 4, 2 kicks and 3 cans at 1000 give 4000 + 3000 = 7000.
            return Scored() ? base.CalculatePoints() : GetParam("bonuses");
        }

        public new Dictionary<string, float> SeparateInfo()
        {
            var dict = new Dictionary<string, float>();
            if (GetParam("bonuses") > 0)
            {
                dict.Add("bonus", GetParam("bonuses"));
            }
            return dict;
        }
    }
}
