/*
 * Shakes this object once per placement attempt when a ball hits it, with the shake scaled by
 * impact speed. Whenever PlaceSwitcher announces a new attempt, it puts the rigidbody back at the
 * pose captured in Start and re-arms the shake.
 */
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Effects
{
    public class CollisionShaker : MonoBehaviour
    {
        private Vector3 _originalPosition;
        private Quaternion _originalRotation;
        /// <summary>
        /// Limits the shake to the first ball hit until the next attempt clears it.
        /// </summary>
        private bool _triggeredInAttempt;

        internal void Start()
        {
            _originalPosition = rigidbody.position;
            _originalRotation = rigidbody.rotation;

            Singleton<PlaceSwitcher>.Instance.PlaceAttemptNew += InstanceOnPlaceAttemptNew;
        }

        private void InstanceOnPlaceAttemptNew()
        {
            // Sleeping the body first stops the physics engine from simulating it until something
            // wakes it, so leftover motion does not carry over.
            rigidbody.Sleep();
            rigidbody.position = _originalPosition;
            rigidbody.rotation = _originalRotation;
            _triggeredInAttempt = false;
        }

        internal void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag("Ball") && !_triggeredInAttempt)
            {
                var magnitude = collision.relativeVelocity.magnitude;
                MyLogger.Info(string.Format("Ball collided with shaker object with force {0}", magnitude));
                // Amount and duration both grow with speed: a hit at 5 units per second gives
                // amount 5 on the x axis for 0.5 seconds.
                iTween.ShakeRotation(gameObject, new Vector3(1*magnitude, 0, 0), 0.1f*magnitude);
                _triggeredInAttempt = true;
            }
        }
    }
}
