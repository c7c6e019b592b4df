using System;
using System.Collections;
using Assets.Scripts.Game;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.Ball
{
    // Sits in each place at the spot the ball starts from. It makes the ball, watches each attempt
    // and raises, in this order: AttemptStarted on every kick, AttemptUpdated on kicks, bonuses and
    // the ball starting or stopping, AttemptEnded once the attempt is over and
    // AttemptEndedPlusTimeout after a pause that lets the score label be read.
    public class BallRespawning : MonoBehaviour
    {
        // The flight time of the score label.
        private const float EndOfAttemptPause = 2f;

        public GameObject ballPrefab;

        private bool _ballDestroyed = true;
        private bool _watching;
        private bool _attemptEnded;
        private bool _ballMoving;
        // Changes with every new ball, so a pause started for an earlier ball raises nothing.
        private int _ballVersion;

        public event Action AttemptStarted;
        public event Action<BallController.UpdateReason, IBallScoringInfo> AttemptUpdated;
        public event Action<IBallScoringInfo> AttemptEnded;
        public event Action AttemptEndedPlusTimeout;

        public IAttempt Attempt { get; set; }

        public BallController ActualBallController { get; private set; }

        public bool BallReady { get; private set; }

        // Puts a ball with a new scoring info of the current place on the spot, making it from the
        // prefab when there is none.
        public void InitializeBall()
        {
            _ballVersion++;
            if (_ballDestroyed || ActualBallController == null)
            {
                var ball = (GameObject) Instantiate(ballPrefab, transform.position, transform.rotation);
                ActualBallController = ball.GetComponent<BallController>();
                _ballDestroyed = false;
            }
            ActualBallController.Initialize(this, PlaceSwitcher.Instance.GetActualBallScoringInfo());
            _watching = false;
            _attemptEnded = false;
            _ballMoving = false;
            BallReady = true;
            MyLogger.Info(string.Format("Ball initialized in '{0}'", name));
        }

        // The destroyed controller stays referenced, so handlers can still be removed from it.
        public void DestroyOldBall()
        {
            _ballVersion++;
            BallReady = false;
            _watching = false;
            if (!_ballDestroyed && ActualBallController != null)
            {
                Destroy(ActualBallController.gameObject);
            }
            _ballDestroyed = true;
        }

        // The kick is over: from now on each fixed step asks the attempt whether it has ended.
        public void ControlEndedAction()
        {
            _watching = true;
        }

        // Ends the running attempt at once (when it has not ended yet) and puts a new ball on the
        // spot, without the pause and without AttemptEndedPlusTimeout.
        public void EndOfAttemptImmediate()
        {
            if (_ballDestroyed) return;
            if (!_attemptEnded)
            {
                _attemptEnded = true;
                if (AttemptEnded != null)
                {
                    AttemptEnded(ActualBallController.ScoringInfo);
                }
            }
            InitializeBall();
        }

        internal void OnAttemptStarted()
        {
            if (AttemptStarted != null)
            {
                AttemptStarted();
            }
        }

        internal void OnAttemptUpdated(BallController.UpdateReason reason)
        {
            if (AttemptUpdated != null)
            {
                AttemptUpdated(reason, ActualBallController.ScoringInfo);
            }
        }

        internal void FixedUpdate()
        {
            if (_ballDestroyed || _attemptEnded || ActualBallController == null)
            {
                return;
            }

            var ball = ActualBallController;
            if (_watching && ball.Sleeping == _ballMoving)
            {
                _ballMoving = !_ballMoving;
                OnAttemptUpdated(_ballMoving ? BallController.UpdateReason.BallStarted : BallController.UpdateReason.BallStopped);
            }

            // A lost ball ends the attempt even without a kick.
            if (ball.Lost || (_watching && Attempt != null && Attempt.AttemptEnded(ball)))
            {
                EndAttempt();
            }
        }

        internal void OnDisable()
        {
            _ballVersion++;
        }

        private void EndAttempt()
        {
            _attemptEnded = true;
            BallReady = false;
            MyLogger.Info("Attempt ended");
            if (AttemptEnded != null)
            {
                AttemptEnded(ActualBallController.ScoringInfo);
            }
            StartCoroutine(RaiseAttemptEndedPlusTimeout(_ballVersion));
        }

        private IEnumerator RaiseAttemptEndedPlusTimeout(int ballVersion)
        {
            yield return new WaitForSeconds(EndOfAttemptPause);
            if (ballVersion == _ballVersion && AttemptEndedPlusTimeout != null)
            {
                AttemptEndedPlusTimeout();
            }
        }
    }
}
