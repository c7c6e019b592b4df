using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Game.Attempt
{
    public class SniperAttempt : IAttempt
    {
        private readonly GoalTrigger _goalTrigger;

        public SniperAttempt(GoalTrigger goalTrigger)
        {
            this._goalTrigger = goalTrigger;
        }

        /// <summary>
        /// Once the ball has been shot, the attempt ends due to one of these cases:
        /// - ball is at rest
        /// - ball is behind the goal line
        /// - shot timeout was reached
        /// </summary>
        public bool AttemptEnded(BallController ball)
        {
            // The ball is taken from PlaceSwitcher rather than from the argument.
            BallController ballController = PlaceSwitcher.Instance.BallController;

            // As in GoalAttempt, a negative local z means the ball is past the goal line.
            Vector3 localBallPos = _goalTrigger.transform.InverseTransformPoint(ballController.Position);
            bool ballBehind = localBallPos.z < 0;
            bool timeout = ballController.IsAfterTimeout;
            bool rest = ballController.Sleeping;
            bool shotRaw = ballController.ShotRaw;

            // Unlike GoalAttempt, scoring is not a condition here. A shot that scores ends only
            // through rest, position or timeout.
            bool attemptEnded = (rest || ballBehind || timeout) && shotRaw;

            if(attemptEnded)
            {
		        MyLogger.Info(string.Format("Attempt ended purpose: timeout {0}, rest {1}, ballBehind {2}", timeout, rest, ballBehind));
            }

            return attemptEnded;
        }
    }
}
