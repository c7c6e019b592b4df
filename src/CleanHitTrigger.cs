/*
 * Sets the "cleanHit" flag in the ball's scoring info when the ball enters this trigger volume.
 */
using UnityEngine;
using UnitySharedLibrary.Global;

public class CleanHitTrigger : BonusTrigger
{
    public CleanHitTrigger()
    {}

    private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Ball"))
		{
			PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("cleanHit", 1);
		}
	}
}
