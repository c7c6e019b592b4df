/*
 * Reads its zone index and branch from the GameObject's name, then reports a ball entering or
 * leaving its trigger with both values. For example, a name like "A_golfZone3" gives Index 3 and
 * branch "A". BallInside follows the last enter or exit.
 */
using System;
using UnityEngine;
using Assets.Scripts.Global;

public class GolfZone : MonoBehaviour
{
	private string _branch;

    public event Action<int, string> GolfZoneEntered;
    public event Action<int, string> GolfZoneExited;

    public int      Index { get; private set; }
    public bool  BallInside { get; private set; }

	void Awake()
	{
		string[] splitNames = name.Split('_');

		foreach (string splitName in splitNames)
		{
			// Parts without the golfZone prefix become the branch, so if there are several, the
			// last one wins. A name with no golfZone part leaves Index at 0.
			if (splitName.StartsWith("golfZone"))
			{
				try
				{
					Index = int.Parse(splitName.Replace("golfZone", string.Empty));
				}
				catch (FormatException ex)
				{
					MyLogger.Error(
					    "Can't parse golfZone index, wrong name format '" + name +
					    "'. Name should be in format 'golfZone(num)'. Setting infront to sort priority row.\n" + ex, null
					    );
					// A suffix that is not an integer falls back to 0, the front of the priority
					// order.
					Index = 0;
				}
			}
			else
				_branch = splitName;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Ball"))
		{
			BallInside = true;
			MyLogger.Info(string.Format("Entering zone '{0}'.", name), null);
			// Raised with no null check, so a subscriber must be attached before the ball reaches
			// the zone.
			GolfZoneEntered(Index, _branch);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Ball"))
		{
			BallInside = false;
			MyLogger.Info(string.Format("Leaving zone '{0}'.", name), null);
			GolfZoneExited(Index, _branch);
		}
	}

	public string Branch
	{
		get { return _branch; }
	}
}
