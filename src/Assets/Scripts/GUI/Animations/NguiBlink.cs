/*
 * Blinks the UISprite on this object by toggling its enabled flag every RepeatRate seconds while
 * the component is enabled.
 */
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.GUI.Animations
{
    public class NguiBlink : MonoBehaviour
    {
        public float RepeatRate = 0.5f;

        private UISprite _sprite;

        internal void Awake()
        {
            _sprite = GetComponent<UISprite>();
        }

        internal void OnEnable()
        {            
            // Starts visible each time; after OnDisable the sprite keeps whatever visibility the
            // last toggle left.
            _sprite.enabled = true;
            InvokeRepeating("ToggleVisibility", RepeatRate, RepeatRate);
        }

        internal void ToggleVisibility()
        {
            _sprite.enabled = !_sprite.enabled;
        }

        internal void OnDisable()
        {
            CancelInvoke("ToggleVisibility");
        }
    }
}
