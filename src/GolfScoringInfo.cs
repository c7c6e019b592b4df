using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Golf scoring: fewer kicks against par earn more points. GetParam and AddParam throw
/// KeyNotFoundException for any key not seeded in the constructor; SetParam adds new keys.
/// </summary>
public class GolfScoringInfo : IBallScoringInfo
{
    private bool scored;

    private readonly Dictionary<string, float> paramsTable;

    public GolfScoringInfo()
    {
        paramsTable = new Dictionary<string, float>
                          {
                              {"actualZone", 0},
                              {"kicks", 0},
                              {"par", 0},
                              {"bonuses", 0}
                          };
    }

    #region Implementation of IBallScoringInfo

    public ScoringType GetScoringType()
    {
        return ScoringType.Continuous;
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
        var kickCount = GetParam("kicks");
        var par = GetParam("par");
        // One kick under par counts as even. For example, with par 4 and 2 kicks, overPar is 1 and
        // the score is 4000. With 4 kicks the score is 2000; with 7 kicks it is clamped to 0. The
        // bonuses are added on top.
        var overPar = par - kickCount - 1;

        // With no kicks recorded the attempt scores nothing.
        if (kickCount > 0) return Mathf.Max(3000f + overPar * 1000f, 0) + GetParam("bonuses");
        return 0;
    }

    public Dictionary<string, float> SeparateInfo()
    {
        return new Dictionary<string, float>();
    }

    #endregion

    public override string ToString()
    {
        return String.Format("[ actualZone: {0}, kicks: {1} ]", paramsTable["actualZone"], paramsTable["kicks"]);
    }
}
