/*
 * Holds a sniper attempt's scoring inputs in a string-keyed table and turns them into points.
 * Callers fill the table with SetParam or AddParam and mark success with SetScored. They then read
 * CalculatePoints for the total or SeparateInfo for a ball and bonus breakdown. Only the five keys
 * seeded by the constructor exist at first. GetParam and AddParam throw KeyNotFoundException for
 * any other key, while SetParam adds it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Ball.ScoringInfo
{
    /// <summary>
    ///   Sniper scoring information data holder.
    /// </summary>
    public class SniperScoringInfo : IBallScoringInfo
    {
        private const float ObjectTriggeredMultiplier = 1000.0f;

        /// <summary>
        ///   Whether ball scored.
        /// </summary>
        private bool scored;

        /// <summary>
        ///   Named parameters table.
        /// </summary>
        private Dictionary<string, float> paramsTable;

        #region Constructors

        /// <summary>
        ///   Default constructor.
        /// </summary>
        public SniperScoringInfo()
        {
            // Seeds every key the scoring methods read. coef starts at 1 so the trigger value is
            // not zeroed when no coefficient is set.
            paramsTable = new Dictionary<string, float>
                              {
                                  {"objectValueTrigger", 0},
                                  {"ballsLeft", 0},
                                  {"itemsCountCoef", 0},
                                  {"hitItemsCount", 0},
                                  {"coef", 1}
                              };
            BallsLeftMultiplier = 2000.0f;
        }

        #endregion

        public float BallsLeftMultiplier { get; set; }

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
            // An unscored attempt earns nothing, whatever the table holds.
            if (!scored) return 0.0f;
            // For example, with objectValueTrigger 2, coef 1, hitItemsCount 3 and itemsCountCoef
            // 0.5, the base is 2*1000*1 = 2000. The next line multiplies it by 1 + 2*0.5 = 2,
            // giving 4000. One ball left adds 2000, so the result is 6000.
            var valueTrigger = paramsTable["objectValueTrigger"]*ObjectTriggeredMultiplier*paramsTable["coef"];
            valueTrigger *= 1 + (paramsTable["hitItemsCount"] - 1)*paramsTable["itemsCountCoef"];
            var balls = paramsTable["ballsLeft"];
            return Mathf.Round(valueTrigger + balls*BallsLeftMultiplier);
        }

        public Dictionary<string, float> SeparateInfo()
        {
            var dict = new Dictionary<string, float>();
            if (paramsTable["ballsLeft"] > 0)
            {
                dict.Add("balls left", paramsTable["ballsLeft"]*BallsLeftMultiplier);
            }
            // The bonus counts only trigger value above hitItemsCount and leaves out the
            // itemsCountCoef factor. The entries therefore need not add up to CalculatePoints, and
            // they ignore the scored flag.
            var additionalHits = paramsTable["objectValueTrigger"] - paramsTable["hitItemsCount"];
            if (additionalHits > 0)
            {
                dict.Add("bonus", additionalHits*ObjectTriggeredMultiplier*paramsTable["coef"]);
            }
            return dict;
        }

        public override string ToString()
        {
            return string.Format(
                "[ objectValueTrigger: {0}, coef:{1}], ballsLeft:{2}",
                paramsTable["objectValueTrigger"],
                paramsTable["coef"],
                paramsTable["ballsLeft"]);
        }
    }
}
