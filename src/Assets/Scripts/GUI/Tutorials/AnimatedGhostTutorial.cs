/*
 * Shows and hides only its own game object, skipping the base class's disabling and re-enabling of
 * the move panel.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.Tutorials
{
    public class AnimatedGhostTutorial : GhostTutorial
    {
        public override void Show()
        {
            gameObject.active = true;
            gameObject.SetActive(true);
        }

        public override void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
