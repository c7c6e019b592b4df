using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Ball
{
    // Goal scoring (penalty, targets, squash): a goal earns 1000 times the placement coef, raised
    // by the target's extra coefficient, plus the spin score and 500 for each of bar, crossbar and
    // clean hit. A ball that did not score earns nothing.
    public class BallScoringInfo : IBallScoringInfo
    {
        private const float GoalPoints = 1000f;
        private const float HitBonus = 500f;

        private bool scored;

        private readonly Dictionary<string, float> paramsTable;

        public BallScoringInfo()
        {
            paramsTable = new Dictionary<string, float>
                              {
                                  {"coef", 1},
                                  {"spin", 0},
                                  {"bar", 0},
                                  {"crossBar", 0},
                                  {"cleanHit", 0},
                                  {"extraTrigger", 0}
                              };
        }

        #region Implementation of IBallScoringInfo

        public ScoringType GetScoringType()
        {
            return ScoringType.Total;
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
            if (!scored) return 0f;
            // For example coef 1.5, extraTrigger 0.5, spin 400 and a crossbar hit give
            // 1000 * 1.5 * 1.5 + 400 + 500 = 3150.
            var points = GoalPoints*paramsTable["coef"]*(1 + paramsTable["extraTrigger"]);
            foreach (var bonus in SeparateInfo().Values)
            {
                points += bonus;
            }
            return Mathf.Round(points);
        }

        public Dictionary<string, float> SeparateInfo()
        {
            // Only the bonuses that were earned are listed.
            var dict = new Dictionary<string, float>();
            AddBonus(dict, "spin", paramsTable["spin"]);
            AddBonus(dict, "bar", paramsTable["bar"]*HitBonus);
            AddBonus(dict, "crossbar", paramsTable["crossBar"]*HitBonus);
            AddBonus(dict, "clean hit", paramsTable["cleanHit"]*HitBonus);
            return dict;
        }

        #endregion

        private static void AddBonus(Dictionary<string, float> dict, string name, float value)
        {
            if (value > 0)
            {
                dict.Add(name, value);
            }
        }
    }
}
