/*
 * Saves the starting rotation and puts it back whenever the object is enabled; CloseCover spins it
 * with iTween to local z -360 over one second.
 */
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class BasketCover : MonoBehaviour
    {
        private Quaternion _originalRotation;

        void Awake()
        {
            _originalRotation = transform.rotation;
        }

        void OnEnable()
        {
            transform.rotation = _originalRotation;
        }

        public void CloseCover()
        {
            iTween.RotateTo(gameObject, iTween.Hash("z", -360, "time", 1, "islocal", true));
        }
    }
}
