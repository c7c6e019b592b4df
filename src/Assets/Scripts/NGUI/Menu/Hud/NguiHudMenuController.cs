/*
 * Drives the HUD menu. It routes clicks from its NguiMenuButton children to four public events,
 * toggles the panel on the menu button, and closes the panel on other clicks or when PanelMove
 * reports a touch. While the panel is hidden, every button except buttonMenu has its collider
 * switched off so only the toggle can be pressed; showing the panel switches them back on.
 * OnEnable resets the panel to its start position in the hidden state.
 */
using System;
using Assets.Scripts.FSM;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.NGUI.Menu.Hud
{
    [RequireComponent(typeof(NguiHudMenu))]
    public class NguiHudMenuController : NguiMenuController
    {
        public event Action OptionsButtonClicked;
        public event Action LevelsButtonClicked;
        public event Action TutorialsButtonClicked;
        public event Action RestartLevelButtonClicked;

        public NGUIPanelMove PanelMove;

        private NguiHudMenu _hudMenu;

        

        internal override void Awake()
        {
            base.Awake();
            _hudMenu = GetComponent<NguiHudMenu>();
            // MainScale comes from the object tagged NguiRoot, and Awake throws if no such object
            // exists.
            _hudMenu.MainScale = GameObject.FindGameObjectWithTag("NguiRoot").transform.localScale;
        }


        internal override void OnEnable()
        {
            base.OnEnable();
            if (PanelMove != null)
            {
                PanelMove.TouchPressDown += HideMenu;
            }

            // base.OnEnable has already subscribed the buttons. The panel is then reset to hidden
            // and its other buttons made unclickable to match.
            _hudMenu.SetToBasicPosition();
            DisableNonMenuButtonsColliders();
        }


        internal override void OnDisable()
        {
            base.OnDisable();
            if (PanelMove != null)
            {
                PanelMove.TouchPressDown -= HideMenu;
            }
        }


		public override void MenuButtonClicked(string buttonName)
		{
			switch (buttonName)
			{
				case "buttonControls":
					if (OptionsButtonClicked != null)
					{
						OptionsButtonClicked();
					}

			        HideMenu();
					break;

				case "buttonLevels":
					if (LevelsButtonClicked != null)
					{
						LevelsButtonClicked();
					}
			        HideMenu();
					break;

				case "buttonTutorials":
					if (TutorialsButtonClicked != null)
					{
						TutorialsButtonClicked();
					}

					HideMenu();
					break;

				case "buttonRestart":
					if (RestartLevelButtonClicked != null)
					{
						RestartLevelButtonClicked();
					}

					HideMenu();
					break;

				case "buttonMenu":
					// ToggleMenu returns true when it has started hiding, so the other buttons
					// lose their colliders. False means the panel is opening, so they become
					// clickable.
					if (_hudMenu.ToggleMenu())
					{
					    DisableNonMenuButtonsColliders();
					}
					else
					{
					    EnableNonMenuButtonsColliders();
					}
					break;

				default:
                    //je tam, kdyby se nejaky prvek sm za hudMenu (coz itween hash nedovoluje)
                    HideMenu();
			        break;
			}

		}

        private void HideMenu()
        {
            // Does nothing when the panel is already up or going up, so repeated touches neither
            // start a new tween nor touch the colliders.
            if (_hudMenu.MakesSenseToHideMenu())
            {
                _hudMenu.HideMenu();
                DisableNonMenuButtonsColliders();
            }
        }

        private void DisableNonMenuButtonsColliders()
        {
            foreach (var menuButton in _menuButtons)
            {
                if (menuButton.ButtonName != "buttonMenu")
                {
                    menuButton.collider.enabled = false;
                }
            }
        }

        private void EnableNonMenuButtonsColliders()
        {
            foreach (var menuButton in _menuButtons)
            {
                if (menuButton.ButtonName != "buttonMenu")
                {
                    menuButton.collider.enabled = true;
                }
            }
        }
    }
}
