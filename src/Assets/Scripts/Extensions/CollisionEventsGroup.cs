/*
 * Merges the collision and trigger events of CollisionEvents components in this object's hierarchy
 * into one set of events, so a listener subscribes once for a compound object. Awake collects the
 * children and takes them away from any enclosing group on an ancestor, so each child reports only
 * to its nearest group. OnEnable and OnDisable hook and unhook the handlers, and the enter and
 * exit handlers keep counts of current contacts.
 */
using System;
using System.Collections.Generic;
using UnitySharedLibrary.Extensions;
using UnityEngine;

namespace Assets.Scripts.Extensions
{
    public class CollisionEventsGroup : MonoBehaviour
    {
        /// <summary>
        /// Enter increments and exit decrements; for example, two child colliders touching gives 2,
        /// and after one exits it is 1.
        /// </summary>
        private int _triggeredCount;
        private int _collidedCount;
        public List<CollisionEvents> ChildCollisionEvents { get; private set; }

        public event Action<Collision> CollisionEnter;
        public event Action<Collision> CollisionStay;
        public event Action<Collision> CollisionExit;
        public event Action<Collider> TriggerEnter;
        public event Action<Collider> TriggerStay;
        public event Action<Collider> TriggerExit;

        internal void Awake()
        {
            // GetComponentsInChildren also returns a CollisionEvents on this object itself.
            ChildCollisionEvents = new List<CollisionEvents>(GetComponentsInChildren<CollisionEvents>());

            // GetComponentsInParent includes this group, so it is skipped in the loop below.
            var interceptingCollisionEventsGroups = gameObject.GetComponentsInParent<CollisionEventsGroup>(false);

            // groups above this one stop listening to the children that this group handles
            foreach (var interceptingCollisionEventsGroup in interceptingCollisionEventsGroups)
                if (interceptingCollisionEventsGroup != this)
                    foreach (var collisionEvents in ChildCollisionEvents)
                        interceptingCollisionEventsGroup.UnRegisterCollisionEventsListener(collisionEvents);
        }

        /// <summary>
        /// The counts restart at zero because enter and exit events that happen while disabled are
        /// not counted.
        /// </summary>
        internal void OnEnable()
        {
            foreach (var childCollisionEvent in ChildCollisionEvents)
            {
                childCollisionEvent.CollisionEnter += ChildCollisionEventOnCollisionEnter;
                childCollisionEvent.CollisionStay += ChildCollisionEventOnCollisionStay;
                childCollisionEvent.CollisionExit += ChildCollisionEventOnCollisionExit;
                childCollisionEvent.TriggerEnter += ChildCollisionEventOnTriggerEnter;
                childCollisionEvent.TriggerStay += ChildCollisionEventOnTriggerStay;
                childCollisionEvent.TriggerExit += ChildCollisionEventOnTriggerExit;
            }

            _triggeredCount = 0;
            _collidedCount = 0;
        }

        internal void OnDisable()
        {
            foreach (var childCollisionEvent in ChildCollisionEvents)
            {
                childCollisionEvent.CollisionEnter -= ChildCollisionEventOnCollisionEnter;
                childCollisionEvent.CollisionStay -= ChildCollisionEventOnCollisionStay;
                childCollisionEvent.CollisionExit -= ChildCollisionEventOnCollisionExit;
                childCollisionEvent.TriggerEnter -= ChildCollisionEventOnTriggerEnter;
                childCollisionEvent.TriggerStay -= ChildCollisionEventOnTriggerStay;
                childCollisionEvent.TriggerExit -= ChildCollisionEventOnTriggerExit;
            }
        }

        /// <summary>
        /// Unhooks the handlers and drops the component from the list, so a later OnEnable on this
        /// group does not subscribe to it again.
        /// </summary>
        public void UnRegisterCollisionEventsListener(CollisionEvents collisionEvents)
        {
            collisionEvents.CollisionEnter -= ChildCollisionEventOnCollisionEnter;
            collisionEvents.CollisionStay -= ChildCollisionEventOnCollisionStay;
            collisionEvents.CollisionExit -= ChildCollisionEventOnCollisionExit;
            collisionEvents.TriggerEnter -= ChildCollisionEventOnTriggerEnter;
            collisionEvents.TriggerStay -= ChildCollisionEventOnTriggerStay;
            collisionEvents.TriggerExit -= ChildCollisionEventOnTriggerExit;
            ChildCollisionEvents.Remove(collisionEvents);
        }

        /// <summary>
        /// Events are null when they have no subscribers, so every handler checks before raising.
        /// </summary>
        private void ChildCollisionEventOnCollisionEnter(Collision collisionInfo)
        {
            _collidedCount++;
            if (CollisionEnter != null)
                CollisionEnter(collisionInfo);
        }

        /// <summary>
        /// Stay events pass through without changing the counts.
        /// </summary>
        private void ChildCollisionEventOnCollisionStay(Collision collisionInfo)
        {
            if (CollisionStay != null)
                CollisionStay(collisionInfo);
        }

        private void ChildCollisionEventOnCollisionExit(Collision collisionInfo)
        {
            _collidedCount--;
            if (CollisionExit != null)
                CollisionExit(collisionInfo);
        }

        private void ChildCollisionEventOnTriggerEnter(Collider other)
        {
            _triggeredCount++;
            if (TriggerEnter != null)
                TriggerEnter(other);
        }

        private void ChildCollisionEventOnTriggerStay(Collider other)
        {
            if (TriggerStay != null)
                TriggerStay(other);
        }

        private void ChildCollisionEventOnTriggerExit(Collider other)
        {
            _triggeredCount--;
            if (TriggerExit != null)
                TriggerExit(other);
        }
    }
}
