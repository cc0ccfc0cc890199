/*
 * Premium store popup that sells the all-content bundle and holds a separate single-theme store.
 * OnStart mutes sound, wires the buttons, sets the prices, lowers the parent canvas sorting order
 * to 0 and hides the main menu scroll. Half a second later it creates the single-theme panel,
 * hidden. Unsubscribe restores the canvas order and the scroll. Prices show an unlock label until
 * the purchase inventory loads, and a premium purchase listens to PurchaseController events only
 * while that purchase is running.
 */
using System;
using BookPainter.States;
using BookPainter.UI.Components;
using BookPainter.UI.ImageReview;
using BookPainter.UI.Managers;
using BookPainter.UI.MainMenu;
using BookPainter.UI.ThemeScene;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.UI;
using SyroLio.UI.Tabs;
using Prime31;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class StorePopup : PopUpWindowController
    {
        [SerializeField] private Button _closeButton;
		[SerializeField] private Button _buyPremiumButton;
        [SerializeField] private Button _buySingleButton;

        [SerializeField]
        private Button _premiumBackground;
        [SerializeField]
        private Button _singleBackground;

		[SerializeField] private Text _buyPremiumPackText;
        [SerializeField] private Text _buySingleThemeText;

        /// <summary>
        /// Set by Init. When true, closing leaves the sound muted.
        /// </summary>
        private bool _fromParentTab;

		/// <summary>
		/// Parent canvas sorting order, saved in OnStart and restored in Unsubscribe.
		/// </summary>
		int helperCanvasOrder;
		MainMenuController mainMenuController;
		

		Canvas helperCanvas;
		StoreSingleTheme singleThemeStore;

		protected override void OnStart()
		{
			base.OnStart();
            FMODWrapper.Instance.SetSoundMuted(true);
            Closed += OnPopupClosed;
            this._buyPremiumButton.onClick.AddListener(this.OnBuyButtonClik);
            this._buySingleButton.onClick.AddListener(this.OnSingleThemeBuyClick);
			this._premiumBackground.onClick.AddListener(this.OnBuyButtonClik);
            this._singleBackground.onClick.AddListener(this.OnSingleThemeBuyClick);
			this._closeButton.onClick.AddListener(Close);

			this.Refresh();
			UpdatePremiumPrice();
			UpdateSinglePrice();

			// Finds the main menu controller through a GameObject named "Controller". It is needed
			// to hide the menu scroll and to hand to the single-theme store.
			GameObject controllerObject = GameObject.Find("Controller");
			mainMenuController = controllerObject.GetComponent<MainMenuController>();

			helperCanvas = this.gameObject.transform.parent.GetComponent<Canvas>();

			helperCanvasOrder = helperCanvas.sortingOrder;

			helperCanvas.sortingOrder = 0;

			mainMenuController.View.MenuItemsScrollController.gameObject.SetActive(false);

            // Subscribes only while the inventory is not loaded yet; the handler unsubscribes
            // itself once it runs.
            if (!PurchaseController.Instance.inventoryLoaded)
                PurchaseController.Instance.OnInventoryRecieved += OnInventoryRecieved;

		    // Until this delayed call runs, singleThemeStore is null and OnSingleThemeBuyClick
		    // does nothing.
		    Invoke("CreateSingleStore", 0.5f);
		}

        private void CreateSingleStore()
        {
            singleThemeStore = UIManager.CreatePanel<StoreSingleTheme>(this.transform.parent.gameObject, mainMenuController);
            // Creates the panel hidden; the single-theme buttons show it later.
            singleThemeStore.Init(new object[] { false });
            singleThemeStore.ShowStore(false);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            this._buyPremiumButton.onClick.RemoveListener(this.OnBuyButtonClik);
            this._buySingleButton.onClick.RemoveListener(this.OnSingleThemeBuyClick);
			this._buyPremiumButton.onClick.RemoveListener(Close);

			helperCanvas.sortingOrder = helperCanvasOrder;

			mainMenuController.View.MenuItemsScrollController.gameObject.SetActive(true);
            PurchaseController.Instance.OnInventoryRecieved -= OnInventoryRecieved;
		}

        public void Init(bool fromParentTab)
        {
            this._fromParentTab = fromParentTab;
        }

        /// <summary>
        /// Checks run in order: no inventory shows a no-internet message, a pack that cannot be
        /// bought shows already-bought, and a pack in the purchases list shows can-be-restored.
        /// Only after all three pass are the result handlers attached and the purchase started.
        /// </summary>
        private void OnBuyButtonClik()
        {
            PurchaseController purchases = PurchaseController.Instance;
            if (!purchases.inventoryLoaded)
            {
                MessageBox.Show(1, MessageBox.NO_INTERNET);
                return;
            }

            if (!purchases.CanBuyPremiumPack(null))
            {
                MessageBox.Show(1, MessageBox.THIS_ITEM_WAS_BOUGHT);
                ProfilerUtils.Log("CanBuyPremiumPack - TRUE. Return", 0);
                return;
            }

            if (purchases.IsItemInPurchasesList("unlock_all_tools_themes_drawings"))
            {
                MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
                return;
            }

            // Both handlers call RemoveListeners, so whichever fires first detaches both.
            purchases.PurchaseSucced += onPurchaseSuccess;
            purchases.PurchaseFinished += onPurchaseFaild;
            purchases.PurchaseProduct("unlock_all_tools_themes_drawings");
        }

        /// <summary>
        /// On success the premium button is greyed out, the shop icon is removed and a thanks popup
        /// opens beside this one.
        /// </summary>
        private void onPurchaseSuccess(bool flag)
        {
            RemoveListeners();
            SetDisabled();
            PremiumBundleController.RemoveShopIcon(true);
            UIManager.CreatePanel<ThanksForPurchasePopup>(this.gameObject.transform.parent.gameObject, false);
        }

        private void onPurchaseFaild()
        {
            RemoveListeners();
        }

        private void RemoveListeners()
        {
            PurchaseController.Instance.PurchaseSucced -= onPurchaseSuccess;
            PurchaseController.Instance.PurchaseFinished -= onPurchaseFaild;
        }

        /// <summary>
        /// Greys out the premium button when the pack can no longer be bought.
        /// </summary>
        public void Refresh()
        {
            if (!PurchaseController.Instance.CanBuyPremiumPack(null))
                SetDisabled();
        }

        private void SetDisabled()
        {
            _buyPremiumButton.GetComponent<Image>().material = AppConfig.GetGreyScaleMaterial();
        }

        public override void Close()
        {
            base.Close();
            // The catch covers a single-theme store that does not exist yet, for example when the
            // popup closes before the 0.5 s delay ends.
            try
            {
                Destroy(singleThemeStore.gameObject);
            }
            catch (Exception e)
            {
                ProfilerUtils.Log(e.Message, 0);
            }
            singleThemeStore = null;
        }

        /// <summary>
        /// Unmutes the sound muted in OnStart unless the popup was opened from a parent tab, then
        /// detaches itself so it runs only once.
        /// </summary>
        private void OnPopupClosed(PopUpWindowController popup)
        {
            if (!_fromParentTab)
                FMODWrapper.Instance.SetSoundMuted(false);
            Closed -= OnPopupClosed;
        }

        /// <summary>
        /// When the app resumes and the inventory is still not loaded, asks PurchaseController to
        /// check purchases again.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            ProfilerUtils.Log("OnApplicationPause - " + paused, 0);
            if (!paused && !PurchaseController.Instance.inventoryLoaded)
                PurchaseController.Instance.CheckPurchases();
        }

        /// <summary>
        /// Shows the localized unlock text instead of the price while the inventory is not loaded.
        /// </summary>
        private void UpdatePremiumPrice()
        {
            string price = PurchaseController.Instance.GetPrice("unlock_all_tools_themes_drawings");
            if (!PurchaseController.Instance.inventoryLoaded)
                price = Singleton<Localizatron>.Instance.Translate(Localizatron.UNLOCK);
            _buyPremiumPackText.text = price;
        }

        private void UpdateSinglePrice()
        {
            string price = PurchaseController.Instance.GetSinglePackPrice();
            if (!PurchaseController.Instance.inventoryLoaded)
                price = Singleton<Localizatron>.Instance.Translate(Localizatron.UNLOCK);
            _buySingleThemeText.text = price;
        }

        /// <summary>
        /// Runs once: it unsubscribes itself, then replaces the unlock labels with real prices.
        /// </summary>
        private void OnInventoryRecieved()
        {
            PurchaseController.Instance.OnInventoryRecieved -= OnInventoryRecieved;
            UpdatePremiumPrice();
            UpdateSinglePrice();
        }

        /// <summary>
        /// Shows the single-theme store created by the delayed CreateSingleStore.
        /// </summary>
        private void OnSingleThemeBuyClick()
        {
            if (singleThemeStore != null)
                singleThemeStore.ShowStore(true);
        }
    }

    
}
