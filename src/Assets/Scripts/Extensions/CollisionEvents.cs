/*
 * Republishes Unity's collision and trigger messages for this object as C# events, so other
 * objects can react to its contacts without adding components of their own. Each handler raises
 * its event only when something has subscribed, and passes Unity's Collision or Collider argument
 * through unchanged. Unity calls the Stay messages repeatedly while contact lasts, so Stay
 * subscribers run often.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Extensions
{
    public class CollisionEvents : MonoBehaviour 
    {
        // Collisions events
        public event Action<Collision> CollisionEnter;
        public event Action<Collision> CollisionStay;
        public event Action<Collision> CollisionExit;

        // Triggers events
        public event Action<Collider> TriggerEnter;
        public event Action<Collider> TriggerStay;
        public event Action<Collider> TriggerExit;

        internal void OnCollisionEnter(Collision collisionInfo)
        {
            // An event with no subscribers is null, and invoking it would throw
            // NullReferenceException.
            if(CollisionEnter != null)
            {
                CollisionEnter(collisionInfo);
            }
        }
 
        internal void OnCollisionStay(Collision collisionInfo)
        {
            if( CollisionStay != null)
            {
                CollisionStay(collisionInfo);
            }
        }
 
        internal void OnCollisionExit(Collision collisionInfo)
        {
            if(CollisionExit != null)
            {
                CollisionExit(collisionInfo);
            }
        }
 
        /// <summary>
        /// Trigger messages pass the other Collider instead of a Collision, so no contact points or
        /// relative velocity are available to subscribers.
        /// </summary>
        internal void OnTriggerEnter(Collider other)
        {
            if(TriggerEnter != null)
            {
                TriggerEnter(other);
            }
        }
 
        internal void OnTriggerStay(Collider other)
        {
            if(TriggerStay != null)
            {
                TriggerStay(other);
            }
        }
 
        internal void OnTriggerExit(Collider other)
        {
            if(TriggerExit != null)
            {
                TriggerExit(other);
            }
        }
    }
}
