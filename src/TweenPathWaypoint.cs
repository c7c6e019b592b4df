/*
 * Per-branch data on a waypoint: its order index, read by TweenPathComparer, and a distance stored
 * by SetCumulativeDistance. Reading either for a branch that was never set throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenPathWaypoint : MonoBehaviour
{
    public Dictionary<string, int> BranchIndexes = new Dictionary<string, int>();

    private readonly Dictionary<string, float> _cumulativeDistances = new Dictionary<string, float>();

    public int IndexForBranch(string branch)
    {
        return BranchIndexes[branch];
    }

    public void SetCumulativeDistance(string branch, float distance)
    {
        _cumulativeDistances[branch] = distance;
    }

    public float GetCumulativeDistance(string branch)
    {
        return _cumulativeDistances[branch];
    }
}
