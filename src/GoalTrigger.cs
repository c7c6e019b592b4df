/*
 * Base goal trigger: a ball entering the box scores once per attempt, with a coefficient that
 * grows with the ball's sideways offset and height inside the box. Its virtual hooks let
 * subclasses change the goal behaviour, the attempt type and the scoring-info type.
 */
using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

public class GoalTrigger : Observer
{
	#region unity callbacks
	public virtual void OnEnable(){}
	public virtual void OnDisable(){}
	public virtual void OnTriggerEnter(Collider other)
    {
		// Unity sends trigger callbacks to disabled components too, hence the enabled check;
		// Scored keeps a second entry from scoring again.
		if (enabled && other.CompareTag("Ball") && !PlaceSwitcher.Instance.BallController.ScoringInfo.Scored())
		{
			GameObject ball = other.gameObject;
			
			GoalAchieved(ball);

			// Needs a BoxCollider on this object.
			Vector3 boxSize = GetComponent<BoxCollider>().size;
			Vector3 ballLocal = transform.InverseTransformPoint(ball.transform.position);

			const float minVal = 1f;
			// For a box size of (4, 2) and a ball at local (1, 0.5): side = 1.25, height = 1.25,
			// coef = 1.5625. The centre gives 1, and a negative local y gives a height factor
			// below 1.
			var sideScore = minVal + Mathf.Abs(ballLocal.x/boxSize.x);
			var heightScore = minVal + ballLocal.y/boxSize.y;

			var resultScore = sideScore*heightScore;
			// Set after GoalAchieved, so this value replaces any "coef" set earlier.
			PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("coef", resultScore);
			PlaceSwitcher.Instance.BallController.ScoringInfo.Position = ball.transform.position;
		}
    }
    #endregion

	protected virtual void GoalAchieved(GameObject ball)
	{
		MyLogger.Info("Goal scored by colliding with goal trigger");
		PlaceSwitcher.Instance.BallController.ScoringInfo.SetScored();

		PlaceSwitcher.Instance.BallController.ScoringInfo.SetParam("spin", PlaceSwitcher.Instance.BallController.CalculateSideSpinScore());
	}

	public virtual void PrepareNewLevel(){}
    public override void Notify(IObservable observable){}
	public virtual IAttempt AttemptType()
	{
		return new GoalAttempt(this);
	}

	public virtual IBallScoringInfo CreateBallScoringInfo()
	{
		return new BallScoringInfo();
	}

}
