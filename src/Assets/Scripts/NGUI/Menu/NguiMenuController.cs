/*
 * Base for NGUI menus. It collects every NguiMenuButton below it, inactive ones included, and
 * passes their clicks to the subclass by ButtonName. Subscriptions follow OnEnable and OnDisable.
 * Every click then runs CommonActionsAfterClick, even when the sender was not a button.
 */
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.NGUI.Menu
{
    public abstract class NguiMenuController : MonoBehaviour
    {
        protected NguiMenuButton[] _menuButtons;

        internal virtual void Awake()
        {
            // Gathered once in Awake, so buttons added later are not wired.
            _menuButtons = GetComponentsInChildren<NguiMenuButton>(true);
        }

        internal virtual void OnEnable()
        {
            foreach (var menuButton in _menuButtons)
            {
                menuButton.ClickEvent += MenuButtonClicked;
            }
        }

        internal virtual void OnDisable()
        {
            foreach (var menuButton in _menuButtons)
            {
                menuButton.ClickEvent -= MenuButtonClicked;
            }
        }


        /// <summary>
        /// This private overload matches EventHandler and passes the work to the abstract string
        /// overload.
        /// </summary>
        private void MenuButtonClicked(object buttonObject, System.EventArgs args)
        {
            var menuButton = buttonObject as NguiMenuButton;
            if (menuButton != null)
            {
                MenuButtonClicked(menuButton.ButtonName);
            }
            else
            {
                MyLogger.Error("No appropriate sender found for type", gameObject);
            }
            CommonActionsAfterClick();
        }

        public abstract void MenuButtonClicked(string buttonName);

        public virtual void CommonActionsAfterClick()
        {
        }


    }
}
