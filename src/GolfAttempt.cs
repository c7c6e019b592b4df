using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class GolfAttempt : Assets.Scripts.Game.IAttempt
{

	public GolfAttempt()
	{
	}

    /// <summary>
    /// The attempt ends only once the ball has been shot and has scored.
    /// </summary>
    public bool AttemptEnded(BallController ballController)
    {
        // Rest, timeout and position are ignored, so a shot that misses never ends the attempt by
        // itself.
        bool ballScored = ballController.ScoringInfo.Scored();
        bool shotRaw = ballController.ShotRaw;
        bool attemptEnded = ballScored && shotRaw;

        if(attemptEnded)
        {
		    MyLogger.Info(string.Format("Attempt ended purpose: ballScored {0}", ballScored ));
        }
        return attemptEnded;
    }
}
