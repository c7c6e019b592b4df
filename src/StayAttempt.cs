/*
 * Decides when a stay-type attempt ends, based only on the ball controller's state.
 */
using Assets.Scripts.Ball;
using Assets.Scripts.Game.Attempt;
using Assets.Scripts.Global;

public class StayAttempt : Assets.Scripts.Game.IAttempt {
	private StayTrigger stayTrigger;

	public StayAttempt(StayTrigger stayTrigger) {
		this.stayTrigger = stayTrigger;
	}

	public bool AttemptEnded(BallController ballController) {
		var ballScored = ballController.ScoringInfo.Scored();
		var afterTimeout = ballController.IsAfterTimeout;
		var rest = ballController.Sleeping;
		var ballShotRaw = ballController.ShotRaw; // ball is in shooting state
		// Ends only after a shot, once the ball rests, scores or times out; before the shot, none
		// of these end it.
		var attemptEnded = ((rest || ballScored || afterTimeout) && ballShotRaw);
		if (attemptEnded) {
			MyLogger.Info(string.Format("Attempt ended purpose: ballScored {0}, timeout {1}, rest {2}", ballScored, afterTimeout, rest));
		}
		return attemptEnded;
	}
}
