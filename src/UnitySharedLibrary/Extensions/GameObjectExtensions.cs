/*
 * Component lookups with an explicit includeInactive choice: the GameObject single-result forms
 * return the first element of an array search, or null when it is empty, and GetComponentsInParent
 * builds its array by walking the parent chain itself. GetInterfaceComponentsInChildren can search
 * by any reference type, such as an interface, rather than only by a Component subtype.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnitySharedLibrary.Extensions
{
    public static class GameObjectExtensions
    {
        public static T GetComponentInChildren<T>(this GameObject gameObject, bool includeInactive) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public static T GetComponentInChildren<T>(this Component component, bool includeInactive) where T : Component
        {
            return component.gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public static T GetComponentInParent<T>(this GameObject gameObject, bool includeInactive) where T : Component
        {
            return gameObject.GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        }

        public static T[] GetComponentsInParent<T>(this GameObject gameObject, bool includeInactive) where T : Component
        {
            var components = new List<T>();
            // Begins at the object itself and climbs until a null parent; activeInHierarchy is
            // checked at each level, so with an inactive parent between an active child and an
            // active grandparent, child and parent are skipped but the grandparent is still
            // searched.
            for (var transform = gameObject.transform; transform != null; transform = transform.parent)
            {
                if (includeInactive || transform.gameObject.activeInHierarchy)
                {
                    components.AddRange(transform.GetComponents<T>());
                }
            }
            return components.ToArray();
        }

        public static T[] GetInterfaceComponentsInChildren<T>(this GameObject gameObject, bool includeInactive) where T : class
        {
            return gameObject.GetComponentsInChildren<Component>(includeInactive).OfType<T>().ToArray();
        }
    }
}
