/*
 * Holds this rigidbody to ConnectedObject with a very weak fixed joint and scores when that joint
 * breaks. A ball collision is recorded first, so that the break counts as a goal only for that
 * ball and the scoring info that was current then. Every break adds scoring parameters and raises
 * Triggered. The attempt and scoring-info factories produce sniper-type objects.
 */
using System;
using System.Collections;
using Assets.Scripts.Ball;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Attempt;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Goals
{
    public class JointTrigger : GoalTrigger, ITriggeredObject 
    {
        public Rigidbody ConnectedObject;

        private GameObject _ball;
        private IBallScoringInfo _ballScoringInfo;
    	public float ScoreCoef = 1;

    	private FixedJoint _fixedJoint;

        public event Action<ITriggeredObject> Triggered;

        internal void Awake()
        {
            
        }
        /// <summary>
        /// A joint left from an earlier enable is kept; otherwise a new one is built on the next
        /// physics step.
        /// </summary>
        public override void OnEnable()
        {
            if (GetComponent<FixedJoint>() == null)
            {
                StartCoroutine(AddFixedJoint());
            }
            else
            {
                if (rigidbody != null)
            	    rigidbody.isKinematic = false;
            }
        }

        private IEnumerator AddFixedJoint()
        {
            // Waiting for the fixed update puts the joint creation at a physics step.
            yield return new WaitForFixedUpdate();
            _fixedJoint = gameObject.AddComponent<FixedJoint>();

            _fixedJoint.connectedBody = ConnectedObject;
            // A break force and torque of 1 mean that almost any push breaks the joint.
            _fixedJoint.breakForce = 1;
            _fixedJoint.breakTorque = 1;
            if (rigidbody != null)
            {
                rigidbody.isKinematic = false;  
                // Puts the body to sleep so that it does not start moving before it is hit.
                rigidbody.Sleep();
            }      		
        }

    	public override void OnDisable()
    	{
    		base.OnDisable();

        	if (rigidbody != null)
        		rigidbody.isKinematic = true;
        }

        /// <summary>
        /// Left empty so that entering this object's trigger volume never scores.
        /// </summary>
        public override void OnTriggerEnter(Collider other)
        {
            
        }

        internal void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag("Ball"))
            {
                _ball = collision.gameObject;
                // Remembers the scoring info as it was at the touch, for comparison when the joint
                // breaks.
                _ballScoringInfo = PlaceSwitcher.Instance.BallController.ScoringInfo;
            }
        }

        internal void OnJointBreak( float breakForce )
        {
            BallController ball = PlaceSwitcher.Instance.BallController;

            ball.ScoringInfo.SetParam("coef", ScoreCoef);
            ball.ScoringInfo.AddParam("objectValueTrigger", 1);
            ball.ScoringInfo.AddParam("hitItemsCount", 1.0f);
            ball.ScoringInfo.Position = ball.Position;
			ball.BonusUpdatedBallStatus();

            // A touch recorded under a different scoring-info object does not count, although the
            // parameters above were still added.
            if (_ball != null && _ballScoringInfo == ball.ScoringInfo)
            {
                ball.ScoringInfo.Position = _ball.transform.position;
                GoalAchieved(_ball);
            }
    		if(Triggered != null)
    			Triggered(this);
        }

		
		public override IAttempt AttemptType()
		{
			return new SniperAttempt(this);
		}

		public override IBallScoringInfo CreateBallScoringInfo()
		{
			return new Ball.ScoringInfo.SniperScoringInfo()
			{
				BallsLeftMultiplier = PlaceSwitcher.Instance.CurrentPlace.CurrentLevel.Rating.OneStarDifference
			};
		}
    }
}
