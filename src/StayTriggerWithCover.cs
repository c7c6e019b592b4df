/*
 * Scores like StayTrigger, then closes the assigned BasketCover.
 */
using Assets.Scripts.Misc;
using UnityEngine;

public class StayTriggerWithCover : StayTrigger
{
	public BasketCover BasketCover;

	protected override void GoalAchieved(GameObject ball)
	{
		base.GoalAchieved(ball);

		BasketCover.CloseCover();
	}
}
