/*
 * Static wrapper that forwards to a GetComponentInChildren call with includeInactive on the given
 * GameObject.
 */
using UnityEngine;

namespace UnitySharedLibrary.Extensions
{
    public static class MyGameObject
    {
        public static T GetComponentInChildren<T>(GameObject gameObject, bool includeInactive) where T : Component
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }
    }
}
