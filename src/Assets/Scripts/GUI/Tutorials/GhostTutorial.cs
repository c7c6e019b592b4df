/*
 * A tutorial panel that sorts by game object name. Show activates it and disables the place
 * switcher's move control. Hide deactivates it and re-enables that control, but only when the
 * switcher, its panel and the control all exist.
 */
using Assets.Scripts.Places;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.GUI.Tutorials
{
    public class GhostTutorial : MonoBehaviour, System.IComparable<GhostTutorial>, ITutorial
    {
        public Level Level;

	    public int CompareTo(GhostTutorial other)
	    {
	        return name.CompareTo(other.name);
	    }

		public virtual void Show()
		{
		    gameObject.SetActive(true);

            Singleton<PlaceSwitcher>.Instance.PanelMove.Move.Disable();
		}

		public virtual void Hide()
		{
            gameObject.SetActive(false);

            if (Singleton<PlaceSwitcher>.Instance != null &&
                Singleton<PlaceSwitcher>.Instance.PanelMove != null &&
                Singleton<PlaceSwitcher>.Instance.PanelMove.Move != null)
            {
                Singleton<PlaceSwitcher>.Instance.PanelMove.Move.Enable();
            }
		}
	}
}
