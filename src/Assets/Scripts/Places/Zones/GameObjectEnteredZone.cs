/*
 * Raises BallEntered whenever a collider tagged Ball enters this object's trigger, as long as the
 * event has a subscriber.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Places.Zones
{
    public class GameObjectEnteredZone : MonoBehaviour
    {
        public event Action         BallEntered;

        internal void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Ball") && BallEntered != null)
                BallEntered();
        }
    }
}
