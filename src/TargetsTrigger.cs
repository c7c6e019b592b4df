using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

/// <summary>
/// Each ball entry scores, with no Scored check, and records the extra trigger coefficient.
/// </summary>
public class TargetsTrigger : GoalTrigger
{
	#region serialized fields

	[SerializeField]
	public float extraTriggerCoeficient = 0;

	#endregion

	#region unity overrides
	/// <summary>
	/// Unity callback function.
	/// Called when the trigger is enabled.
	/// </summary>
	public override void OnEnable()
	{
	}

	/// <summary>
	/// Unity callback function.
	/// Called on detection of collision with other trigger.
	/// </summary>
	/// <param name="other">The collider of the other object.</param>
	public override void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Ball"))
		{
			GameObject ballGameObject = other.gameObject;
			// The position is written after GoalAchieved, so it replaces any position set there.
			GoalAchieved(ballGameObject);
			//overriden score position
			PlaceSwitcher.Instance.BallController.ScoringInfo.Position = ballGameObject.transform.position;
		}
	}
	#endregion

	protected override void GoalAchieved(GameObject ball)
	{
		base.GoalAchieved(ball);
		MyLogger.Info("Goal scored by entering one of the targets.");
		PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("extraTrigger", extraTriggerCoeficient);
	}

	public override void Notify(IObservable observable) {}

	public override IAttempt AttemptType()
	{
		return new GoalAttempt(this);
	}
}
