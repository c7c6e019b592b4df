/*
 * Shows or hides the object this component sits on, and plays the "ID_81" AudioController entry
 * each time it is shown.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.InGame
{
    public class HudHighScore : MonoBehaviour
    {
        public void ShowHighScoreAchieved()
        {
            gameObject.SetActive(true);
            AudioController.Play("ID_81");
        }

        public void HideHighScoreAchieved()
        {
            gameObject.SetActive(false);
        }
    }
}
