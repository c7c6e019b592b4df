using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Ball
{
    // Cans scoring: the bonuses of the cans put down, plus, once all cans are down, the golf score
    // of the kicks against par (3000 at one kick under par, 1000 less for each further kick).
    public class CansScoringInfo : IBallScoringInfo
    {
        private bool scored;

        private readonly Dictionary<string, float> paramsTable;

        public CansScoringInfo()
        {
            paramsTable = new Dictionary<string, float>
                              {
                                  {"par", 0},
                                  {"kicks", 0},
                                  {"bonuses", 0}
                              };
        }

        #region Implementation of IBallScoringInfo

        public ScoringType GetScoringType()
        {
            return ScoringType.ContinuousCans;
        }

        public Vector3 Position { get; set; }

        public bool Scored()
        {
            return scored;
        }

        public void SetScored()
        {
            scored = true;
        }

        public void SetParam(string param, float value)
        {
            paramsTable[param] = value;
        }

        public float GetParam(string param)
        {
            return paramsTable[param];
        }

        public void AddParam(string param, float value)
        {
            paramsTable[param] += value;
        }

        public float CalculatePoints()
        {
            var kicks = paramsTable["kicks"];
            // For example par 4, 2 kicks and 3 cans at 1000 give 4000 + 3000 = 7000.
            var kickPoints = scored && kicks > 0 ? Mathf.Max(3000f + (paramsTable["par"] - kicks - 1)*1000f, 0) : 0;
            return kickPoints + paramsTable["bonuses"];
        }

        public Dictionary<string, float> SeparateInfo()
        {
            var dict = new Dictionary<string, float>();
            if (paramsTable["bonuses"] > 0)
            {
                dict.Add("bonus", paramsTable["bonuses"]);
            }
            return dict;
        }

        #endregion
    }
}
