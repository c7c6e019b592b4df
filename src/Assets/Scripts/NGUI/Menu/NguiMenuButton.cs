/*
 * Turns NGUI's OnClick message into a ClickEvent, with the button itself as sender and null
 * arguments.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.NGUI.Menu
{
    public class NguiMenuButton : MonoBehaviour
    {
        public string ButtonName;

        public event EventHandler ClickEvent;

        void OnClick()
        {
            if (ClickEvent != null)
            {   
                ClickEvent(this, null);
            }
        }
    }
}
