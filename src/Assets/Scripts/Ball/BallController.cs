using System;
using UnityEngine;
using UnitySharedLibrary.Extensions;

namespace Assets.Scripts.Ball
{
    // The ball of one place. It is kinematic on its spot until kicked or dribbled, counts its kicks
    // into the scoring info and reports kicks and bonuses through the BallRespawning that made it.
    public class BallController : MonoBehaviour, IObservable
    {
        public enum UpdateReason
        {
            Kick,
            Bonus,
            BallStarted,
            BallStopped
        }

        // Seconds after the last kick after which an attempt may end by timeout.
        private const float ShotTimeout = 8f;
        // Distance from the BallWatcher within which the player reaches the ball.
        private const float ReachDistance = 3f;
        // Speed under which the ball counts as at rest.
        private const float RestSpeed = 0.1f;
        // A full swipe curve gives a spin of 0.2, which scores 1000.
        private const float SpinScorePerUnit = 5000f;

        private BallRespawning _respawning;
        private Transform _ballWatcher;
        private Vector3 _lastShotPosition;
        private Vector3 _spin;
        private float _spinDelay;
        private float _shotTime;
        private bool _curving;
        private bool _dribbling;

        public event Action BallHitByCharacter;

        public IBallScoringInfo ScoringInfo { get; private set; }

        public bool ShotRaw { get; private set; }

        public int Kicks { get; private set; }

        public bool Lost { get; set; }

        public Vector3 Position
        {
            get { return transform.position; }
        }

        public Transform BallTransform
        {
            get { return transform; }
        }

        public bool Reachable
        {
            get { return Vector3.Distance(BallWatcherTransform.position, Position) <= ReachDistance; }
        }

        public bool Sleeping
        {
            get { return rigidbody.IsSleeping() || rigidbody.velocity.magnitude < RestSpeed; }
        }

        public bool IsAfterTimeout
        {
            get { return ShotRaw && Time.time - _shotTime > ShotTimeout; }
        }

        private Transform BallWatcherTransform
        {
            get
            {
                if (_ballWatcher == null)
                {
                    _ballWatcher = GameObject.Find("BallWatcher").transform;
                }
                return _ballWatcher;
            }
        }

        internal void Initialize(BallRespawning respawning, IBallScoringInfo scoringInfo)
        {
            _respawning = respawning;
            ScoringInfo = scoringInfo;
            ShotRaw = false;
            Kicks = 0;
            Lost = false;
            _curving = false;
            _dribbling = false;
            _spin = Vector3.zero;

            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.isKinematic = true;
            transform.position = respawning.transform.position;
            transform.rotation = respawning.transform.rotation;
            _lastShotPosition = transform.position;
        }

        public bool IsPossibleToPlayTheBall()
        {
            return !Lost && Reachable && PlaceSwitcher.Instance.IsPossibleToKickTheBall();
        }

        public void IncreaseKicks()
        {
            Kicks++;
            ScoringInfo.SetParam("kicks", Kicks);
        }

        // Kicks the ball. The side spin curves the flight: until the ball first touches anything,
        // each fixed step takes half of the spin off its velocity, as the aiming preview predicts.
        public void ShootBall(Vector3 velocity, Vector3 spin, float spinDelay)
        {
            Debug.Log(string.Format("Shoot velocity={0} spin={1}", velocity, spin));

            _lastShotPosition = Position;
            _shotTime = Time.time;
            _spin = spin;
            _spinDelay = spinDelay;
            _curving = true;
            IncreaseKicks();

            rigidbody.isKinematic = false;
            rigidbody.WakeUp();
            rigidbody.velocity = velocity;
            rigidbody.AddTorque(spin);

            // The first kick of the ball starts the attempt while ShotRaw is still false.
            _respawning.OnAttemptStarted();
            ShotRaw = true;
            _respawning.OnAttemptUpdated(UpdateReason.Kick);
        }

        public float CalculateSideSpinScore()
        {
            return Mathf.Round(_spin.magnitude*SpinScorePerUnit);
        }

        public void BonusUpdatedBallStatus()
        {
            _respawning.OnAttemptUpdated(UpdateReason.Bonus);
        }

        public void StartDribble()
        {
            _dribbling = true;
            SetBallToNonKinematic();
        }

        public void EndDribble()
        {
            _dribbling = false;
        }

        // x pushes sideways and y forwards, as seen from the BallWatcher; a negative z pushes up.
        public void Dribble(float x, float y, float z)
        {
            if (_dribbling)
            {
                rigidbody.AddForce(BallWatcherTransform.TransformDirection(new Vector3(x, -z, y)));
            }
        }

        public void SetBallToNonKinematic()
        {
            rigidbody.isKinematic = false;
            rigidbody.WakeUp();
        }

        public void ReturnBallToLastPositionBeforeShoot()
        {
            _curving = false;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            transform.position = _lastShotPosition;
            rigidbody.Sleep();
        }

        internal void FixedUpdate()
        {
            if (_curving && !Sleeping && Time.time - _shotTime >= _spinDelay)
            {
                rigidbody.velocity -= _spin*0.5f;
            }
        }

        internal void OnCollisionEnter(Collision collision)
        {
            _curving = false;
            if (collision.gameObject.GetComponent<PlayerCharacter>() != null)
            {
                if (BallHitByCharacter != null)
                {
                    BallHitByCharacter();
                }
            }
            else if (ShotRaw && collision.gameObject.CompareTag("Floor"))
            {
                // A bounce is told to the observers of the place (the squash wall counts the
                // jumps, the penalty boys drop their predicted target).
                foreach (var observer in PlaceSwitcher.Instance.CurrentPlace.gameObject.GetInterfaceComponentsInChildren<IObserver>(false))
                {
                    observer.Notify(this);
                }
            }
        }
    }
}
