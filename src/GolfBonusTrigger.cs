/*
 * Adds a fixed amount to the ball's "bonuses" parameter on the first ball collision after each
 * enable, then refreshes the ball status.
 */
using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class GolfBonusTrigger : BonusTrigger
{
	private bool triggered = false;
	public float amount = 1000f;

    public GolfBonusTrigger()
    {}

	void OnEnable()
	{
		// Re-arms the one-time bonus each time the component is enabled.
		triggered = false;
	}
	void OnCollisionEnter(Collision collisionInfo)
	{
	    if (collisionInfo.gameObject.CompareTag("Ball"))
		{
			if (!triggered)
			{
				BallController ballController = PlaceSwitcher.Instance.BallController;

				float currentBonus = ballController.ScoringInfo.GetParam("bonuses");
				// With 2500 current bonuses and the default amount, the new value is 3500.
				float newBonus = currentBonus + amount;
				ballController.ScoringInfo.SetParam("bonuses", newBonus);

				triggered = true;

				MyLogger.Info(string.Format("Collecting golf bonus, currently have amount of '{0}' bonuses.", newBonus));
            	PlaceSwitcher.Instance.BallController.ScoringInfo.Position = ballController.Position;
				ballController.BonusUpdatedBallStatus();
			}

		}
	}
}
