using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// INITIALLY written for Golf game:
/// Zones component is attached to some object.
/// It allows child CameraFollow camera to follow path attached to zones
/// (So that camera follows ball path in 123d perspective)
/// </summary>
public class Zones : MonoBehaviour
{
    public CameraFollow CameraFollow;

    private GolfZone[] _golfZones;

    public event Action BallLost;

    private string _actualZoneBranch = string.Empty;
    public int Par;

    public int ActualZoneIndex { get; private set; }

    internal void Awake()
    {
        // Collected once in Awake; zones added later are never subscribed.
        _golfZones = GetComponentsInChildren<GolfZone>();
    }

    internal void OnEnable()
    {
        foreach (var z in _golfZones)
        {
            // Subscribes in OnEnable and unsubscribes in OnDisable so a disabled Zones does not
            // react to the ball.
            z.GolfZoneEntered += OnGolfZoneEntered;
            z.GolfZoneExited += OnGolfZoneExited;
        }
    }

    internal void OnDisable()
    {
        foreach (var z in _golfZones)
        {
            z.GolfZoneEntered -= OnGolfZoneEntered;
            z.GolfZoneExited -= OnGolfZoneExited;
        }
    }

    /// <summary>
    /// Golf zone calls us with his branch
    /// </summary>
    /// <param name="index">Index of the zone, ball entered to</param>
    /// <param name="branch">Branch of the zone</param>
    private void OnGolfZoneEntered(int index, string branch)
    {

        ActualZoneBranch = branch;
        ActualZoneIndex = index;
    }

    /// <summary>
    /// Exited from the zone
    /// </summary>
    /// <param name="index">Index of the zone, the ball exited from</param>
    /// <param name="branch">Branch of the zone</param>
    private void OnGolfZoneExited(int index, string branch)
    {
        // BallLost fires only when the ball is inside no zone at all, not on every exit.
        var outside = _golfZones.All(golfZone => !golfZone.BallInside);
        if (outside && BallLost != null)
        {
            BallLost();
        }

    }

    /// <summary>
    /// More branches at once not allowed!
    /// </summary>
    public string ActualZoneBranch
    {
        get { return _actualZoneBranch; }

        private set
        {
            // The first branch entered sticks; later branches are ignored until the value is
            // reset, and nothing here resets it.
            if (_actualZoneBranch == string.Empty)
            {
                Assets.Scripts.Global.MyLogger.Info(string.Format("Entering branch '{0}'.", value));
                CameraFollow.NewBranchEntered(value);
                _actualZoneBranch = value;
            }
        }

    }

    /// <summary>
    /// The best score is if ball is in the last zone at the beginning of the level...
    /// </summary>
    public int GetScore(int numAttempts)
    {
        // Integer math: index 4 with 8 attempts gives 4 * 2000 * 4 / 8 = 4000; index 0 gives 0
        // once an attempt is made.
        return  this.ActualZoneIndex * 2000 * this.ActualZoneIndex / numAttempts;
    }
}
