/*
 * Stay goal: the ball must remain inside the trigger for more than two seconds after its last
 * entry before the attempt scores. On scoring, Triggered is raised first, then the scoring
 * parameters are set and the timer is cleared so that the goal does not fire again until the next
 * entry.
 */
using System;
using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;
using Assets.Scripts.Goals;
using UnityEngine;
using UnitySharedLibrary.Global;

public class StayTrigger : GoalTrigger, ITriggeredObject
{
	public float ScoreCoef = 1;
	private float enterTime;

	public event Action<ITriggeredObject> Triggered;


	public override void OnEnable()
	{
		// -1 means no entry yet; the check at OnTriggerStay needs a positive time.
		enterTime = -1;
	}

	public override void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Ball"))
		{
			// Each new entry restarts the timer; leaving does not clear it.
			enterTime = Time.time;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// An entry at 10.0 scores on the first stay callback after 12.0, provided the attempt is
		// not already scored.
		if (other.CompareTag("Ball") && !PlaceSwitcher.Instance.BallController.ScoringInfo.Scored() && enterTime > 0 && Time.time > enterTime + 2f)
		{
			BallIsInside(other);
		}
	}

	private void BallIsInside(Collider other)
	{
		// Listeners run before the goal parameters are written.
		if (Triggered != null)
			Triggered(this);

		GoalAchieved(other.gameObject);
	}

	
	protected override void GoalAchieved(GameObject ball)
	{
		MyLogger.Info("Goal scored by staying and sleeping in stay trigger.");

		var ballController = PlaceSwitcher.Instance.BallController;
		ballController.ScoringInfo.SetScored();
		ballController.ScoringInfo.SetParam("coef", ScoreCoef);
		ballController.ScoringInfo.AddParam("objectValueTrigger", 1);
		ballController.ScoringInfo.AddParam("hitItemsCount", 1);
		ballController.ScoringInfo.Position = ballController.Position;

		// Clears the timer so that later stay callbacks do not score again.
		enterTime = -1;
	}

	public override void Notify(IObservable observable)
	{
	}

	public override IAttempt AttemptType()
	{
		return new StayAttempt(this);
	}

	public override IBallScoringInfo CreateBallScoringInfo()
	{
		return new Assets.Scripts.Ball.ScoringInfo.SniperScoringInfo()
		{
			BallsLeftMultiplier = PlaceSwitcher.Instance.CurrentPlace.CurrentLevel.Rating.OneStarDifference
		};
	}

}
