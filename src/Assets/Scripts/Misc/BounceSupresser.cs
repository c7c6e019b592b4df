/*
 * Damps any object tagged Ball that hits this collider by scaling its linear and angular velocity,
 * which halves both at the default SupressAmount of 0.5.
 */
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class BounceSupresser : MonoBehaviour
    {
        public float SupressAmount = 0.5f;

        void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag("Ball"))
            {
                collision.rigidbody.velocity *= SupressAmount;
                collision.rigidbody.angularVelocity *= SupressAmount;
            }
        }
    }
}
