/*
 * Sets up in-app purchasing for the lite build through Unibiller and switches the game between
 * lite and full version when the premium product is found purchased, is bought or is refunded.
 * Initialize stores the GUI reload callback and, once only and only in the lite build, starts the
 * biller. When the biller reports success, past transactions are restored the first time ever,
 * then the purchase count decides whether to unlock now or to wait for purchase events.
 * GetFullVersionAction shows the purchase panel, whose confirm action starts the purchase.
 */
using System;
using CustomPlayerPrefs.DependencyInjection.General.Single.Prefs;
using Assets.Scripts.DependencyInjection.General.Single;
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.DependencyInjection.PlatformDependent.Single.Store
{
    internal class AndroidStoreController : IStoreController
    {
        private const string PremiumPurchaseId = "com.elnemex.soccerinho.premium";

        private readonly IPlayerPrefs _playerPrefs;
        private readonly IBuyFullVersionPanelController _buyFullVersionPanelController;
        /// <summary>
        /// Set by Initialize and invoked without a null check, so Initialize must run with a
        /// non-null callback before the biller becomes ready.
        /// </summary>
        private Action _onReloadGui;
        private bool _initialized;
        private bool _ready;
        private bool _restored;

        public AndroidStoreController(IPlayerPrefs playerPrefs, IBuyFullVersionPanelController buyFullVersionPanelController)
        {
            _playerPrefs = playerPrefs;
            _buyFullVersionPanelController = buyFullVersionPanelController;
        }

        public void Initialize(Action onReloadGui)
        {
            // The callback is replaced on every call, but the biller setup below runs only on the
            // first.
            _onReloadGui = onReloadGui;
            if (_initialized)
                return;

            _initialized = true;

            MyLogger.Info("Initializing in-app purchase");
            // In the full build the biller is never started, so _ready stays false and purchases
            // are never initiated.
            if (Globals.LITE)
            {
                Unibiller.onBillerReady += UnibillerOnOnBillerReady;
                Unibiller.Initialise();

                // Persisted flag, so the restore below runs at most once across app sessions.
                _restored = _playerPrefs.GetBool("transactionsRestored");
            }
        }

        private void UnibillerOnOnBillerReady(UnibillState unibillState)
        {
            if (unibillState == UnibillState.SUCCESS)
            {
                MyLogger.Info("Unibill connections succeeded");

                _ready = true;

                // On the first run, restored transactions trigger another purchase check through
                // UnibillerOnOnTransactionsRestored.
                if (!_restored)
                {
                    Unibiller.restoreTransactions();
                    Unibiller.onTransactionsRestored += UnibillerOnOnTransactionsRestored;

                    _restored = true;
                    _playerPrefs.SetBool("transactionsRestored", true);
                }

                // initialize purchased item
                InitialisePurchasedItem();
            }
            else
            {
                MyLogger.Info("Unibill connection failed");
            }
        }

        /// <summary>
        /// Unlocks immediately if the premium item has a purchase count above zero; otherwise
        /// listens for purchase results and reloads the GUI in its lite state.
        /// </summary>
        private void InitialisePurchasedItem()
        {
            if (Unibiller.GetPurchaseCount(PremiumPurchaseId) > 0)
            {
                MyLogger.Info("Premium item already purchased, reloading");

                SetFullVersion();
            }
            else
            {
                Unibiller.onPurchaseCancelled += UnibillerOnOnPurchaseCancelled;
                Unibiller.onPurchaseFailed += UnibillerOnOnPurchaseFailed;
                Unibiller.onPurchaseComplete += UnibillerOnOnPurchaseComplete;

                _onReloadGui();
            }

            // Registered in both branches, so a refund can revert a full version found at startup
            // as well as one bought later.
            Unibiller.onPurchaseRefunded += UnibillerOnOnPurchaseRefunded;
        }

        /// <summary>
        /// The bool argument is not used; the purchase count is checked again.
        /// </summary>
        private void UnibillerOnOnTransactionsRestored(bool b)
        {
            InitialisePurchasedItem();
        }

        private void UnibillerOnOnPurchaseCancelled(PurchasableItem obj)
        {
            MyLogger.Info("Purchase canceled:" + obj.Id);
        }

        private void UnibillerOnOnPurchaseFailed(PurchasableItem obj)
        {
            MyLogger.Error("Purchase failed:" + obj.Id);
        }

        private void UnibillerOnOnPurchaseComplete(PurchasableItem obj)
        {
            MyLogger.Info("Purchase completed:" + obj);

            // Only the premium id unlocks anything; any other id is logged as a warning.
            if (obj.Id == PremiumPurchaseId)
            {
                // this is our premium product
                SetFullVersion();
            }
            else
            {
                MyLogger.Warning(string.Format("Purchased item {0} doesn't exist", obj.Id));
            }
        }

        private void UnibillerOnOnPurchaseRefunded(PurchasableItem purchasableItem)
        {
            if (purchasableItem.Id == PremiumPurchaseId)
            {
                MyLogger.Warning(string.Format("Item {0} refunded", purchasableItem.Id));
                SetFullVersion(true);
            }
            else
            {
                MyLogger.Warning(string.Format("Refunded item {0} doesn't exist", purchasableItem.Id));
            }
        }

        /// <summary>
        /// Globals.LITE takes the refund flag, so a purchase gives false (full version) and a
        /// refund gives true (lite again). Outside the "menu" scene the menu is loaded so the
        /// change takes effect; inside it the GUI is reloaded in place.
        /// </summary>
        private void SetFullVersion(bool refund = false)
        {
            Globals.LITE = refund;
            if (Application.loadedLevelName != "menu")
            {
                MyLogger.Info("Going to main menu...");

                Application.LoadLevel("menu");
            }
            else
            {
                _onReloadGui();
            }
        }

        public void GetFullVersionAction()
        {
            MyLogger.Info("Showing dialog with purchase information");
            _buyFullVersionPanelController.Show(BuyFullVersion);
        }

        /// <summary>
        /// The panel is hidden whether or not the purchase could start.
        /// </summary>
        private void BuyFullVersion()
        {
            if (_ready)
            {
                Unibiller.initiatePurchase(PremiumPurchaseId);
            }
            else
            {
                MyLogger.Info("Unibill not ready");
            }

            _buyFullVersionPanelController.Hide();
        }
    }
}
