/*
 * Offers no in-app billing: Initialize immediately reloads the GUI, and confirming the purchase
 * panel opens an App Store page and hides the panel.
 */
using System;
using Assets.Scripts.DependencyInjection.General.Single;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.PlatformDependent.Single.Store
{
    internal class IphoneStoreController : IStoreController
    {
        private readonly IBuyFullVersionPanelController _buyFullVersionPanelController;

        public IphoneStoreController(IBuyFullVersionPanelController buyFullVersionPanelController)
        {
            _buyFullVersionPanelController = buyFullVersionPanelController;
        }

        /// <summary>
        /// Nothing to set up, so the GUI is reloaded at once.
        /// </summary>
        public void Initialize(Action onReloadGui)
        {
            onReloadGui();
        }

        public void GetFullVersionAction()
        {
            MyLogger.Info("Showing dialog with purchase information");
            _buyFullVersionPanelController.Show(BuyFullVersion);
        }

        private void BuyFullVersion()
        {
            MyLogger.Info("Going to appstore");
            Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");

            _buyFullVersionPanelController.Hide();
        }
    }
}
