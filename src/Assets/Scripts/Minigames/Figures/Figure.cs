/*
 * A figure hinged to ConnectedBody by a ConfigurableJoint that allows only limited, sprung
 * rotation about local Z. OnEnable creates the joint if no limited-Z joint exists. Each physics
 * step, FixedUpdate checks the figure's local X tilt and, past BreakAngle, destroys the joint and
 * raises JointBroken once per enable. Ball collisions lose half their velocity when leaving the
 * figure.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Minigames.Figures
{
    public class Figure : MonoBehaviour
    {
        public Rigidbody ConnectedBody;
        public float Spring = 10f;
        public float BreakAngle = 45f;

        public event Action<Figure> JointBroken;

        private GameObject _ball;

        private ConfigurableJoint _configurableJoint;

        private bool _isJointManuallyBroken;

        void Awake()
        {
            // Takes the first ConfigurableJoint present; OnEnable replaces this reference only
            // when it creates a new joint.
            _configurableJoint = GetComponent<ConfigurableJoint>();
        }

        void OnEnable()
        {
            var configurableJoints = GetComponents<ConfigurableJoint>();
            // Searching for an existing limited-Z joint keeps re-enabling from stacking a second
            // joint on the figure.
            var jointExists = configurableJoints.Any(configurableJoint => configurableJoint.angularZMotion == ConfigurableJointMotion.Limited);
            
            if (!jointExists)
            {
                _configurableJoint = gameObject.AddComponent<ConfigurableJoint>();
                _configurableJoint.connectedBody = ConnectedBody;
                _configurableJoint.anchor = new Vector3(0, 0, 0);
                _configurableJoint.axis = new Vector3(0, 0, 1);
                _configurableJoint.xMotion = ConfigurableJointMotion.Locked;
                _configurableJoint.yMotion = ConfigurableJointMotion.Locked;
                _configurableJoint.zMotion = ConfigurableJointMotion.Locked;
                _configurableJoint.angularXMotion = ConfigurableJointMotion.Locked;
                _configurableJoint.angularYMotion = ConfigurableJointMotion.Locked;
                _configurableJoint.angularZMotion = ConfigurableJointMotion.Limited;

                var limit = new SoftJointLimit { spring = Spring };
                _configurableJoint.angularZLimit = limit;
                _configurableJoint.lowAngularXLimit = limit;
                _configurableJoint.highAngularXLimit = limit;
                // High break limits keep the physics engine from breaking the joint under normal
                // hits; breaking is driven by the tilt check in FixedUpdate.
                _configurableJoint.breakTorque = 100000;
                _configurableJoint.breakForce = 10000;
            }

            _isJointManuallyBroken = false;
        }

        void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag("Ball"))
            {
                _ball = collision.gameObject;
            }
        }

        void OnCollisionExit(Collision collision)
        {
            if (collision.collider.CompareTag("Ball"))
            {
                // Halves the ball's velocity as it separates from the figure, damping the rebound.
                collision.rigidbody.velocity *= .5f;                           
            }
        }   

        private void OnManualJointBreak()
        {
            if (JointBroken != null)
                JointBroken(this);
        }

        void FixedUpdate()
        {
            if (!_isJointManuallyBroken)
            {
                // Local Euler X lies in [0, 360), so tilting one way gives small values and
                // tilting the other gives values near 360. With BreakAngle 45, 50 breaks and 300
                // breaks, but 320 stays within the limit.
                if ((transform.localEulerAngles.x > BreakAngle && transform.localEulerAngles.x < 180) ||
                    (transform.localEulerAngles.x < (360 - BreakAngle) && transform.localEulerAngles.x > 180))
                {
                    Destroy(_configurableJoint);
                    OnManualJointBreak();
                    // The flag stops a second break and a second JointBroken event until OnEnable
                    // clears it.
                    _isJointManuallyBroken = true;
                }
            }
        }
    }
}
