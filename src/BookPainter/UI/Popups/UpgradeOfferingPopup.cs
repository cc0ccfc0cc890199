/*
 * Offers the full pack. It shows the price (a localized unlock label until inventory loads). On
 * buy, it runs the inventory, ownership and restore checks before opening an AgeVerifyingPopup,
 * the reverse of ThemeBuyPopup's order. A passed gate starts the purchase of GetPurchaseBundleId;
 * success shows a thanks popup and closes this one once that is dismissed. Failure only detaches
 * the purchase callbacks. Subclasses can override GetPurchaseBundleId and SetPrice.
 */
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.Components;
using BookPainter.UI.MainMenu.Components;
using SyroLio.Core;
using SyroLio.UI;
using BookPainter.UI.ThemeScene;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class UpgradeOfferingPopup : PopUpWindowController
    {
        [SerializeField]
        private Transform _holderTransform;
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _buyButton;

		[SerializeField]
		protected Text _priceLabel;
		[SerializeField]
		protected Button _bcg;

        private AgeVerifyingPopup agePopup;
        private ThanksForPurchasePopup thanksForPurchasePopup;

        public static bool wasShown = false;

        protected override void OnStart()
        {
            base.OnStart();
            _closeButton.onClick.AddListener(Close);
			_bcg.onClick.AddListener(Close);
            _buyButton.onClick.AddListener(Buy);

            // Narrow aspect ratios shrink the content: 1024x768 gives 1.33 and scales to 0.8,
            // while 1920x1080 gives 1.78 and stays at 1. The float casts avoid integer division.
            if ((float)Screen.width / (float)Screen.height < 1.5f)
            {
                _holderTransform.localScale = new Vector3(0.8f, 0.8f, 1);
            }

            SetPrice();

            //  Adding OnInventoryRecieved only if inventory isn't loaded
            if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                MonoSingleton<PurchaseController>.Instance.OnInventoryRecieved += OnInventoryRecieved;
            }
        }

        /// <summary>
        /// Removes the close and buy button listeners after the base cleanup.
        /// </summary>
        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            _closeButton.onClick.RemoveListener(Close);
            _buyButton.onClick.RemoveListener(Buy);
        }

        /// <summary>
        /// Only the purchase call uses this. SetPrice and the checks in Buy use the pack id
        /// directly, so a subclass that changes the product must override SetPrice as well.
        /// </summary>
        protected virtual string GetPurchaseBundleId()
        {
            return "unlock_all_tools_themes_drawings";
        }

        protected virtual void SetPrice()
        {
            string price = MonoSingleton<PurchaseController>.Instance.GetPrice("unlock_all_tools_themes_drawings");
            if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
            }
            _priceLabel.text = price;
        }


        /// <summary>
        /// Each failed check shows a message and returns before the gate opens.
        /// </summary>
        private void Buy()
        {
            if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                MessageBox.Show(1, MessageBox.NO_INTERNET);
                return;
            }
            if (!MonoSingleton<PurchaseController>.Instance.CanBuyPremiumPack())
            {
                MessageBox.Show(1, MessageBox.THIS_ITEM_WAS_BOUGHT);
                ProfilerUtils.Log("CanBuyPremiumPack - TRUE. Return");
                return;
            }
            if (MonoSingleton<PurchaseController>.Instance.IsItemInPurchasesList("unlock_all_tools_themes_drawings"))
            {
                MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
                return;
            }

            agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(transform.parent.gameObject);
            agePopup.Closed += OnAgePopupClosed;
        }

        /// <summary>
        /// A failed or dismissed gate does nothing further, and this popup stays open.
        /// </summary>
        private void OnAgePopupClosed(PopUpWindowController popup)
        {
            agePopup.Closed -= OnAgePopupClosed;
            if (agePopup.Result)
            {
                MonoSingleton<PurchaseController>.Instance.PurchaseSucced += onPurchaseSuccess;
                MonoSingleton<PurchaseController>.Instance.PurchaseFinished += onPurchaseFaild;
                MonoSingleton<PurchaseController>.Instance.PurchaseProduct(GetPurchaseBundleId());
            }
        }

        /// <summary>
        /// Both callbacks are removed on either outcome, so each purchase is handled once; flag is
        /// ignored.
        /// </summary>
        private void onPurchaseSuccess(bool flag)
        {
            MonoSingleton<PurchaseController>.Instance.PurchaseSucced -= onPurchaseSuccess;
            MonoSingleton<PurchaseController>.Instance.PurchaseFinished -= onPurchaseFaild;
            thanksForPurchasePopup = UIManager.CreatePanel<ThanksForPurchasePopup>(transform.parent.gameObject, new object[] { false });
            thanksForPurchasePopup.Closed += OnThanksForPurchasePopupClosed;
        }

        private void onPurchaseFaild()
        {
            MonoSingleton<PurchaseController>.Instance.PurchaseSucced -= onPurchaseSuccess;
            MonoSingleton<PurchaseController>.Instance.PurchaseFinished -= onPurchaseFaild;
        }

        /// <summary>
        /// Closes this popup once the thanks popup is dismissed.
        /// </summary>
        private void OnThanksForPurchasePopupClosed(PopUpWindowController arg)
        {
            thanksForPurchasePopup.Closed -= OnThanksForPurchasePopupClosed;
            Close();
        }

        /// <summary>
        /// Runs once: it unsubscribes, then refreshes the price with store data.
        /// </summary>
        private void OnInventoryRecieved()
        {
            MonoSingleton<PurchaseController>.Instance.OnInventoryRecieved -= OnInventoryRecieved;
            SetPrice();
        }
    }
}
