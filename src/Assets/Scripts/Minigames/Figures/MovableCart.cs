/*
 * Moves a cart's rigidbody back and forth along world Z over a 4-unit span, stepping 0.01 × Speed
 * per physics step. The cart stops for good once its Figure reports a broken joint, until it is
 * re-enabled. Left chooses whether the cart starts at the low end moving up or at the high end
 * moving down.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.Figures
{
    public class MovableCart : MonoBehaviour
    {
        public Figure Figure;
        public bool Left = true;
        public float Speed = 1f;
        private bool _goingRight;
        private float _startZ;
        private float _currentZ;

        private bool _broken;

        void Start()
        {
            // Subscribes in Start rather than OnEnable, so the handler is added once for the
            // object's lifetime.
            Figure.JointBroken += FigureOnJointBroken;
        }

        private void FigureOnJointBroken(Figure figure)
        {
            _broken = true;
        }

        void OnEnable()
        {
            _broken = false;
            _startZ = rigidbody.position.z;
            if (Left)
            {
                _currentZ = 0;
                _goingRight = true;
            }
            else
            {
                // The right-hand start shifts the base back by 4, so the cart's current Z becomes
                // the top of the span; for example, starting at z=10 gives a span of 6 to 10.
                _currentZ = 4;
                _startZ -= _currentZ;
                _goingRight = false;
            }
        }

        void FixedUpdate()
        {
            if (_broken) return;
            var position = rigidbody.position;
            if (_goingRight)
            {
                _currentZ += .01f*Speed ;
                // The direction flips only after crossing the bound, so the cart can overshoot 4
                // or 0 by up to one step.
                if (_currentZ > 4)
                {
                    _goingRight = false;
                }
            }
            else
            {
                _currentZ -= .01f*Speed ;
                if (_currentZ < 0)
                {
                    _goingRight = true;
                }
            }
            rigidbody.position = new Vector3(position.x,position.y, _startZ + _currentZ);
        }
    }
}
