using System.Collections.Generic;
using UnityEngine;

// Scoring data of one ball (one attempt), filled by the triggers and read when the attempt ends.
public interface IBallScoringInfo
{
    ScoringType GetScoringType();

    Vector3 Position { get; set; }

    bool Scored();

    void SetScored();

    void SetParam(string param, float value);

    float GetParam(string param);

    void AddParam(string param, float value);

    float CalculatePoints();

    Dictionary<string, float> SeparateInfo();
}
