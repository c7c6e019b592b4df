/*
 * Switches a menu entry between two icons. SetToEnter shows the enter icon and hides the lock
 * icon, and SetToLock does the reverse.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.MainMenu
{
    public class MenuLock : MonoBehaviour
    {
        public GameObject EnterIcon;
        public GameObject LockIcon;

        public void SetToEnter()
        {
            EnterIcon.SetActive(true);
            LockIcon.SetActive(false);
        }

        public void SetToLock()
        {
            EnterIcon.SetActive(false);
            LockIcon.SetActive(true);
        }
    }
}
