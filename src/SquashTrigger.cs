/*
 * Squash goal: the ball's entries into this trigger count as bounces while fewer than two Notify
 * calls have come in since the last counted entry. The third counted bounce marks the attempt
 * scored.
 */
using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class SquashTrigger : GoalTrigger
{
    private int actualBallJumpsCount;
	private int bouncesCount;

    public SquashTrigger() : base()
    {
    }

    public void OnEnable()
	{
		base.OnEnable();

	    actualBallJumpsCount = 0;
	    bouncesCount = 0;
	}

    public override void OnTriggerEnter(Collider other)
    {
        // For example: enter (0 jumps) counts bounce 1; one Notify, enter counts bounce 2; after
        // two Notify calls, further entries are ignored and the count is not reset until OnEnable.
        if (other.CompareTag("Ball") && actualBallJumpsCount < 2)
        {
            bouncesCount++;

            // A counted entry resets the Notify count for the next bounce.
            actualBallJumpsCount = 0;

            if (bouncesCount >= 3 && !PlaceSwitcher.Instance.BallController.ScoringInfo.Scored())
            {
            	MyLogger.Info("Goal scored by having done 'bouncesCount' bounces about wall.");
				PlaceSwitcher.Instance.BallController.ScoringInfo.SetScored();
            }
        }
    }

	public override void Notify(IObservable observable)
	{
		// Each notification from the observed object adds one jump.
		actualBallJumpsCount++;
	}

	public override Assets.Scripts.Game.IAttempt AttemptType()
	{
		return new SquashAttempt(this);
	}

    public int ActualBallJumpsCount
    {
        get { return actualBallJumpsCount; }
    }
}
