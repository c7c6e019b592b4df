/*
 * Hides a progress bar at start. A click shows the bar and loads the scene named by LevelName,
 * while a null or empty name makes the click do nothing.
 */
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NguiLoadLevelOnClick : MonoBehaviour
    {
        public string LevelName;
        public GameObject ProgressBar;

        internal void Start()
        {
            ProgressBar.SetActive(false);
        }

        internal void OnClick()
        {
            if (!string.IsNullOrEmpty(LevelName))
            {
                ProgressBar.SetActive(true);
				Application.LoadLevel(LevelName);
            }
        }
    }
}
