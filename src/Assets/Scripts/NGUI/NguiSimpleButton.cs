/*
 * Button that raises a parameterless ButtonClicked event on click. In Awake it adds an
 * NGUIColorHoverButton only when HoverState is set and none is attached yet, so the hover effect
 * is never added twice. HoverState is read only at that point.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NguiSimpleButton : MonoBehaviour
    {
        public event Action ButtonClicked;

        public bool HoverState = true;

        internal void Awake()
        {
            if (HoverState && GetComponent<NGUIColorHoverButton>() == null)
            {
                gameObject.AddComponent<NGUIColorHoverButton>();    
            }
        }

        internal void OnClick()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked();    
            }
        }
    }
}
