/*
 * Sorts waypoints by their index in one branch fixed at construction; a waypoint without that
 * branch throws KeyNotFoundException.
 */
using System.Collections.Generic;

public class TweenPathComparer : IComparer<TweenPathWaypoint>
{
    private readonly string _branch;

    public TweenPathComparer(string branch)
    {
        _branch = branch;
    }

    public int Compare(TweenPathWaypoint x, TweenPathWaypoint y)
    {
        return x.IndexForBranch(_branch).CompareTo(y.IndexForBranch(_branch));
    }
}
