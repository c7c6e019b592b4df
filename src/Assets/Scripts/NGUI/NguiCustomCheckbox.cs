/*
 * Checkbox built from two sprites that both stay active, while SwitchState decides which one is
 * drawn on top by swapping their UISprite depths. A click only raises ButtonClicked with this
 * checkbox, so the listener must call SwitchState itself to change what is shown.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NguiCustomCheckbox : MonoBehaviour
    {
        public GameObject BasicState;
        public GameObject CheckedState;

        public event Action<NguiCustomCheckbox> ButtonClicked;

        internal void Start()
        {
            // Both sprites stay visible, and depth alone decides which one is seen.
            CheckedState.SetActive(true);
            BasicState.SetActive(true);
        }

        internal void OnClick()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this);
            }
        }

        /// <summary>
        /// Sets proper sprite in front
        /// </summary>
        /// <param name="checkedState">Whether the checked sprite is put in front</param>
        public void SwitchState(bool checkedState)
        {
            if (checkedState)
            {
                // NGUI draws the higher depth on top, so 51 over 50 puts the checked sprite in
                // front. Both objects need a UISprite.
                CheckedState.GetComponent<UISprite>().depth = 51;
                BasicState.GetComponent<UISprite>().depth = 50;
            }
            else
            {
                BasicState.GetComponent<UISprite>().depth = 51;
                CheckedState.GetComponent<UISprite>().depth = 50;
            }
        }
    }
}
