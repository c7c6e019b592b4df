/*
 * Shows and hides the buy-full-version panel and passes its buy button on to the action given by
 * the latest Show; Initialize must run first, because Show and Hide use the stored panel.
 */
using System;
using Assets.Scripts.GUI.MainMenu;

namespace Assets.Scripts.DependencyInjection.General.Single
{
    /// <summary>
    /// Each scene's panel hands itself over in Awake; the panel stays hidden until Show.
    /// </summary>
    internal class BuyFullVersionPanelController : IBuyFullVersionPanelController
    {
        private BuyFullVersionPanel _panel;
        private Action _buy;

        public void Initialize(BuyFullVersionPanel panel)
        {
            _panel = panel;
            _panel.BuyButton.ButtonClicked += Buy;
            _panel.BackButton.ButtonClicked += Hide;
            Hide();
        }

        public void Show(Action buy)
        {
            // Replaced on each Show and not cleared by Hide.
            _buy = buy;
            NGUITools.SetActive(_panel.Panel.gameObject, true);
        }

        public void Hide()
        {
            NGUITools.SetActive(_panel.Panel.gameObject, false);
        }

        private void Buy()
        {
            // A buy click before any Show does nothing.
            if (_buy != null)
            {
                _buy();
            }
        }
    }
}
