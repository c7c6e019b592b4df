/*
 * Gives the Animator a "time" float holding the seconds spent in the current base-layer state, and
 * raises AnimationStateChanged when that state changes. On each physics step it reads layer 0,
 * updates the timer, and compares the state's name hash with the last one seen. When the hash
 * differs, it resets the timer to zero before notifying subscribers.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Extensions
{
    [RequireComponent(typeof(Animator))]
    public class MecanimExtension : MonoBehaviour
    {
        private Animator _animator;
        private AnimatorStateInfo _currentBaseState;
        /// <summary>
        /// Starts at 0, so unless the first state's hash is 0, the first FixedUpdate reports the
        /// initial state as a change.
        /// </summary>
        private int _previousBaseStateHash;
        private float _currentStateBeginTime;

        public event Action<AnimatorStateInfo> AnimationStateChanged;

        internal void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        internal void OnEnable()
        {
            _animator.SetFloat("time", 0);
            // Measured in physics time, and re-enabling the component restarts the count.
            _currentStateBeginTime = Time.fixedTime;
        }

        internal void FixedUpdate()
        {
            _currentBaseState = _animator.GetCurrentAnimatorStateInfo(0);
            // For example, a state that began at fixedTime 2.0 reads 0.5 at fixedTime 2.5.
            _animator.SetFloat("time", Time.fixedTime - _currentStateBeginTime);

            if (_currentBaseState.nameHash != _previousBaseStateHash)
            {
                _currentStateBeginTime = Time.fixedTime;
                _animator.SetFloat("time", 0);
                if (AnimationStateChanged != null)
                {
                    AnimationStateChanged(_currentBaseState);
                }
                _previousBaseStateHash = _currentBaseState.nameHash;
            }
        }
    }
}
