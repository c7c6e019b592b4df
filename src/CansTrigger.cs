/*
 * Completes a cans goal once every Can in the current level has been put down. OnEnable collects
 * the cans and subscribes to each one, and OnDisable unsubscribes. Each can put down marks it,
 * adds a 1000-point bonus, reports the cans left, and the last one marks the ball as scored.
 */
using System;
using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class CansTrigger : GoalTrigger {
	public Material MarkMaterial;

	private Can[] _cans;
	private int _cansCompletedCounter;
	/// <summary>
	/// Starts true and is cleared on enable.
	/// </summary>
	private bool _completed = true;

	public event Action<int> CansCountUpdated;

	/// <summary>
	/// Counts events, so a can that reports twice lowers this twice.
	/// </summary>
	public int CansLeft { get { return _cans.Length - _cansCompletedCounter; } }

	#region Unity event functions

	public override void OnEnable() {
		base.OnEnable();

		_completed = false;

		// The true argument also collects inactive cans, so hidden cans count toward completion.
		_cans = Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.GetComponentsInChildren<Can>(true);
		foreach (var can in _cans) {
			can.CanWasPutDown += OnCanWasPutDown;
		}
		_cansCompletedCounter = 0;
	}

	public override void OnDisable() {
		base.OnDisable();
		foreach (var can in _cans) {
			can.CanWasPutDown -= OnCanWasPutDown;
		}
	}
	#endregion

	public override void PrepareNewLevel() {
		base.PrepareNewLevel();
	}

	private void OnCanWasPutDown(Can can) {
		can.MarkAsHit(MarkMaterial);
		var ballController = Singleton<PlaceSwitcher>.Instance.BallController;

		_cansCompletedCounter++;

		if (CansCountUpdated != null) {
			CansCountUpdated(CansLeft);
		}
		MyLogger.Info(string.Format("Can completed, count of completed items = '{0}'", _cansCompletedCounter));

		// Update ball scoring info (add bonuses)
		ballController.ScoringInfo.AddParam("bonuses", 1000f);
		Singleton<PlaceSwitcher>.Instance.BallController.ScoringInfo.Position = ballController.Position;
		ballController.BonusUpdatedBallStatus();

		// Equality fires completion only once, when the count reaches the number of collected
		// cans.
		if (_cansCompletedCounter == _cans.Length) {
			_completed = true;
			GoalAchieved(null);
		}
	}

	/// <summary>
	/// Replaces the base behaviour: it only marks the scoring info as scored, and the ball argument
	/// is ignored.
	/// </summary>
	protected override void GoalAchieved(GameObject ball) {
		MyLogger.Info("Cans completed");
		MyLogger.Info("Cans game finished by achieving cans trigger (all cansGroups completed).");
		Singleton<PlaceSwitcher>.Instance.BallController.ScoringInfo.SetScored();
	}

	public override void Notify(IObservable observable) { }

	public override Assets.Scripts.Game.IAttempt AttemptType() {
		return new GolfAttempt();
	}

	public override IBallScoringInfo CreateBallScoringInfo() {
		return new CansScoringInfo();
	}
}
