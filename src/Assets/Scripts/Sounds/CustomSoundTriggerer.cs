/*
 * Plays the configured sound, passing this object's transform, whenever a collider with the
 * configured tag hits this object.
 */
using UnityEngine;

namespace Assets.Scripts.Sounds
{
    public class CustomSoundTriggerer : MonoBehaviour
    {
        public string CollidingObjectTag;
        public string SoundId;

        internal void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag(CollidingObjectTag))
            {
                AudioController.Play(SoundId, transform);
            }
        }
    }
}
