/*
 * Waypoint with a single index; sorting a list of these orders them by it.
 */
using System;
using UnityEngine;

public class TweenPathWaypointSimple : MonoBehaviour, IComparable<TweenPathWaypointSimple>
{
    public int index;

    public int CompareTo(TweenPathWaypointSimple other)
    {
        return index.CompareTo(other.index);
    }
}
