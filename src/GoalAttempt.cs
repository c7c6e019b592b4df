using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class GoalAttempt : Assets.Scripts.Game.IAttempt
{		
    private GoalTrigger goalTrigger;

	public GoalAttempt(GoalTrigger goalTrigger)
	{
        this.goalTrigger = goalTrigger;
	}

    /// <summary>
    /// Once the ball has been shot, the attempt ends due to one of these cases:
    /// - ball is at rest
    /// - ball is behind the goal line
    /// - ball scored
    /// - shot timeout was reached
    /// </summary>
    public bool AttemptEnded(BallController ballController)
    {

	    // In the goal trigger's local space, a negative z means the ball is behind the goal line.
	    Vector3 localBallPos = goalTrigger.transform.InverseTransformPoint(ballController.Position);
        bool ballBehind = localBallPos.z < 0;
        bool ballScored = ballController.ScoringInfo.Scored();
        bool timeout = ballController.IsAfterTimeout;
        bool rest = ballController.Sleeping;
        bool shotRaw = ballController.ShotRaw;

        // Nothing ends the attempt until a shot has been taken, even a ball at rest.
        bool attemptEnded = (rest || ballBehind || ballScored || timeout) && shotRaw;

        if(attemptEnded)
        {
		    MyLogger.Info(string.Format("Attempt ended purpose: ballBehind {0}, ballScored {1}, timeout {2}, rest {3}", ballBehind, ballScored, timeout, rest));
        }
        return attemptEnded;
    }
}
