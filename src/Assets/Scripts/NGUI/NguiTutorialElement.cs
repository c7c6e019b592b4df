using System;
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NguiTutorialElement : MonoBehaviour
    {
        /// <summary>
        /// Is invoked everytime the button is pressed down.
        /// </summary>
		public event Action ButtonPressedDown;

		/// <summary>
		/// Is invoked everytime the button is pressed up.
		/// </summary>
		public event Action ButtonPressedUp;

		/// <summary>
		/// Is invoked everytime the button is being dragged over.
		/// </summary>
		public event Action Dragging;

        /// <summary>
        /// NGUI calls this with true on press and false on release; each raises its matching event.
        /// </summary>
        internal void OnPress(bool isDown)
        {
            if (isDown)
            {
                if (ButtonPressedDown != null)
                {
                    ButtonPressedDown();
                }
            }
            else
            {
                if (ButtonPressedUp != null)
                {
                    ButtonPressedUp();
                }
            }
        }

        /// <summary>
        /// Raised for every drag callback that NGUI sends over this element.
        /// </summary>
        internal void OnDrag()
        {
            if (Dragging != null)
            {
                Dragging();
            }
        }
    }
}
