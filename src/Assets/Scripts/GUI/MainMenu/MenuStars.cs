using UnityEngine;

namespace Assets.Scripts.GUI.MainMenu
{
    public class MenuStars : MonoBehaviour
    {
        /// <summary>
        /// The first num stars are shown. For example, num 2 with 3 stars shows stars 0 and 1.
        /// </summary>
        public GameObject[] Stars;

        /// <summary>
        /// A num of zero or less hides every star. A num larger than the array length shows every
        /// star.
        /// </summary>
        public void ShowStars(int num)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                GameObject go = Stars[i];
                go.SetActive( (i<num) );
            }
        }
    }
}
