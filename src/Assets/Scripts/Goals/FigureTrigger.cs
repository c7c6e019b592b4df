/*
 * Ends a golf-style attempt once every Figure in the current level has broken its joint. Each
 * break adds 10000 to the ball's bonuses and refreshes the ball status. When the count of breaks
 * reaches the number of figures, the attempt is marked scored.
 */
using System;
using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;
using Assets.Scripts.Minigames.Figures;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Goals
{
    public class FigureTrigger : GoalTrigger
    {
		/// <summary>
		/// Starts empty so that OnDisable works before PrepareNewLevel has run.
		/// </summary>
		private Figure[] _figures = new Figure[0];
		private int _figuresCompletedCounter;

        public override void OnDisable()
        {
            foreach (Figure figure in _figures)
            {
                figure.JointBroken -= FigureOnJointBroken;
            }
		}

		public override void PrepareNewLevel()
		{
			base.PrepareNewLevel();

			_figures = PlaceSwitcher.Instance.CurrentPlace.CurrentLevel.GetComponentsInChildren<Figure>();

			foreach (Figure figure in _figures)
			{
				// Unsubscribing first keeps repeated PrepareNewLevel calls from attaching the
				// handler twice.
				figure.JointBroken -= FigureOnJointBroken;
				figure.JointBroken += FigureOnJointBroken;
			}

			_figuresCompletedCounter = 0;
		}

		private void FigureOnJointBroken(Figure figure)
        {
			var ball = PlaceSwitcher.Instance.BallController;

			MyLogger.Info("Figure down: " + figure.name);

        	// Counts break events rather than distinct figures; with 3 figures the third break
        	// leaves 0 and completes the goal.
        	_figuresCompletedCounter++;
        	ball.ScoringInfo.AddParam("bonuses", 10000);

        	int figuresLeftToAchieveGoal = _figures.Length - _figuresCompletedCounter;
        	PlaceSwitcher.Instance.BallController.ScoringInfo.Position = ball.Position;
        	ball.BonusUpdatedBallStatus();

        	if (figuresLeftToAchieveGoal <= 0)
        	{
				// With no figures in the level no break event arrives, so the goal is never
				// reached here.
				GoalAchieved(null);
        	}
        }

        protected override void GoalAchieved(GameObject ball)
        {
			MyLogger.Info("Figures game finished by achieving figures trigger (all individual figures completed(turned down)).");
			PlaceSwitcher.Instance.BallController.ScoringInfo.SetScored();
        }

        public override void  Notify(IObservable observable){}
		
		public override IAttempt AttemptType()
		{
			return new GolfAttempt();
        }

		public override IBallScoringInfo CreateBallScoringInfo()
		{
			return new GolfScoringInfo();
		}
	}
}
