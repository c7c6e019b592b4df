/*
 * Per-type singleton base for MonoBehaviours: Awake registers the most recently awoken instance,
 * Instance otherwise falls back to a scene search, and OnDestroy clears the slot only if it still
 * holds the destroyed object.
 */
using UnityEngine;

namespace UnitySharedLibrary.Global
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T) FindObjectOfType(typeof (T));
                }
                return _instance;
            }
        }

        private void Awake()
        {
            _instance = this as T;
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
