/*
 * Position and rotation pair copied from a Transform at construction, so later moves of that
 * Transform leave it unchanged.
 */
using UnityEngine;

namespace UnitySharedLibrary.Utils
{
    public class PlaceInScene
    {
        public readonly Vector3 position;
        public readonly Quaternion rotation;

        public PlaceInScene(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public PlaceInScene(Transform transform) : this(transform.position, transform.rotation)
        {
        }
    }
}
