using Assets.Scripts.Ball;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class SquashAttempt : Assets.Scripts.Game.IAttempt
{		
    private SquashTrigger squashTrigger;

	public SquashAttempt(SquashTrigger squashTrigger)
	{
        this.squashTrigger = squashTrigger;
	}

    /// <summary>
    /// Once the ball has been shot, the attempt ends due to one of these cases:
    /// - ball is at rest
    /// - ball bounced more than once
    /// - ball scored
    /// </summary>
    public bool AttemptEnded(BallController ballController)
    {
        bool rest = ballController.Sleeping;
        // One bounce is allowed. The attempt ends from the second bounce on.
        bool ballJumped = squashTrigger.ActualBallJumpsCount > 1;
        bool ballScored = ballController.ScoringInfo.Scored();
        bool shotRaw = ballController.ShotRaw;

        // There is no timeout condition here, so a shot ball that never rests, bounces twice or
        // scores keeps the attempt open.
        bool attemptEnded = (rest || ballJumped || ballScored) && shotRaw;

        return attemptEnded;
    }
}
