using UnityEngine;

namespace Assets.Scripts.GUI.MainMenu
{
    public class MenuStars : MonoBehaviour
    {
        /// <summary>
        /// The first count stars are shown. For example, count 2 with 3 stars shows stars 0 and 1.
        /// </summary>
        public GameObject[] Stars;

        /// <summary>
        /// A count of zero or less hides every star. A count larger than the array length shows every
        /// star.
        /// </summary>
        public void ShowStars(int count)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(i < count);
            }
        }
    }
}
