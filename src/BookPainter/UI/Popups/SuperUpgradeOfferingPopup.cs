/*
 * Overrides the upgrade offering popup's price display and bundle id so that it shows the super
 * offer's price, with the full bundle's price in a separate old-price label.
 */
using BookPainter.UI.ThemeScene;
using FenroVio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
	public class SuperUpgradeOfferingPopup : UpgradeOfferingPopup
    {
        [SerializeField]
        private Text _oldPriceLabel;

		protected override void SetPrice()
		{
			_oldPriceLabel.text   = PurchaseController.Instance.GetPrice("unlock_all_tools_themes_drawings");

            string price = PurchaseController.Instance.GetPrice("super_offer_unlock_tools_drawings_themes");

            // Without a loaded inventory, the offer label shows the translated unlock text instead
            // of a price. The old-price label is still set from GetPrice.
            if (!PurchaseController.Instance.inventoryLoaded)
            {
                price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
            }

            _priceLabel.text = price;
		}

		protected override string GetPurchaseBundleId()
		{
			return "super_offer_unlock_tools_drawings_themes";
		}
	}
}
