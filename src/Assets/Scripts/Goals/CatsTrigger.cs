/*
 * Scores a ball hitting a cat in two ways: entering the outer trigger frightens the cat, and
 * colliding with the cat hits it. Each path writes its own parameters into the ball's scoring
 * info, calls GoalAchieved, raises Triggered and tells the cat. Each path fires at most once per
 * enable.
 */
using System;
using Assets.Scripts.Ball;
using Assets.Scripts.Ball.ScoringInfo;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;
using Assets.Scripts.Minigames.Cats;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Goals
{
	public class CatsTrigger : GoalTrigger, ITriggeredObject {
		public Cat cat;

		/// <summary>
		/// Reset in OnEnable, these flags keep each hit kind from scoring twice.
		/// </summary>
		private bool _catHit = false;
		private bool _catFrightened = false;

		/// <summary>
		/// Written into the scoring info as "coef" on an outer hit.
		/// </summary>
		public float ScoreCoef = 1f;

		public event Action<ITriggeredObject> Triggered;

		#region Unity event functions

		public override void OnEnable() {
			if (cat == null) {
				MyLogger.Warning("No Cat script reference with animator was found", this);
			}
			_catHit = false;
			_catFrightened = false;
		}

		public override void OnTriggerEnter(Collider other) {
			if (!_catFrightened && other.CompareTag("Ball")) {
				MyLogger.Info("Outside of cat trigger was hit");
				var ball = other.gameObject;
				var ballController = Singleton<PlaceSwitcher>.Instance.BallController;
				// The outer hit sets the multipliers and adds 0.5 object value and one hit item
				// before GoalAchieved reads the scoring info.
				ballController.ScoringInfo.SetParam("coef", ScoreCoef);
				ballController.ScoringInfo.SetParam("itemsCountCoef", 0f);
				ballController.ScoringInfo.AddParam("objectValueTrigger", 0.5f);
				ballController.ScoringInfo.AddParam("hitItemsCount", 1f);
				ballController.ScoringInfo.Position = ball.transform.position;
				GoalAchieved(ball);
				if (Triggered != null) {
					Triggered(this);
				}
				cat.OutsideOfCatWasHitByBall();
				_catFrightened = true;
			}
		}

		internal void OnCollisionEnter(Collision collision) {
			// Unity passes a Collision, and this forwards its collider to the private overload.
			OnCollisionEnter(collision.collider);
		}

		private void OnCollisionEnter(Collider other) {
			if (!_catHit && other.CompareTag("Ball")) {
				MyLogger.Info("Cat trigger was hit");
				var ball = other.gameObject;
				var ballController = Singleton<PlaceSwitcher>.Instance.BallController;
				ballController.ScoringInfo.AddParam("objectValueTrigger", 0.5f);
				// The direct hit uses the controller's position, not the ball transform, and then
				// refreshes the bonus state.
				ballController.ScoringInfo.Position = ballController.Position;
				ballController.BonusUpdatedBallStatus();
				GoalAchieved(ball);
				if (Triggered != null) {
					Triggered(this);
				}
				cat.CatWasHitByBall();
				_catHit = true;
			}
		}
		#endregion

		public override Assets.Scripts.Game.IAttempt AttemptType() {
			return new SniperAttempt(this);
		}

		public override IBallScoringInfo CreateBallScoringInfo() {
			// The current level's OneStarDifference becomes the multiplier for balls left.
			return new SniperScoringInfo { BallsLeftMultiplier = Singleton<PlaceSwitcher>.Instance.CurrentPlace.CurrentLevel.Rating.OneStarDifference };
		}
	}
}
