/*
 * Darkens every UIWidget under this object while it is pressed and puts back their own colors on
 * release or re-enable. Awake takes a one-time snapshot of each widget's color, and every later
 * change is computed from that snapshot, never from the current color.
 */
using UnityEngine;

namespace Assets.Scripts.NGUI
{
    public class NGUIColorHoverButton : MonoBehaviour
    {
        private UIWidget[] _widgets;
        private Color[] _originalColors;

        internal void Awake()
        {
            _widgets = GetComponentsInChildren<UIWidget>();
            // The snapshot is index-aligned with _widgets, so the two arrays must keep the same
            // order and length.
            _originalColors = new Color[_widgets.Length];
            for (int i = 0; i < _widgets.Length; i++)
            {
                _originalColors[i] = _widgets[i].color;
            }
        }

        internal void OnEnable()
        {
            for (int i = 0; i < _widgets.Length; i++)
            {
                // Restores the snapshot so a press that was never released before a disable does
                // not leave the widgets dark.
                _widgets[i].color = _originalColors[i];
            }
        }

        internal void OnPress(bool pressed)
        {
            if (pressed)
            {
                for (int i = 0; i < _widgets.Length; i++)
                {
                    // Halves red, green and blue and keeps alpha, so (0.8, 0.6, 0.4, 1) becomes
                    // (0.4, 0.3, 0.2, 1).
                    _widgets[i].color = new Color(_originalColors[i].r/2f, _originalColors[i].g/2f, _originalColors[i].b/2f, _originalColors[i].a);
                }
            }
            else
            {
                for (int i = 0; i < _widgets.Length; i++)
                {
                    _widgets[i].color = _originalColors[i];
                }
            }
        }
    }
}
