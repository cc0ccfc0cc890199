/*
 * One theme row in the store popup: it shows the localized theme name, image and price, and starts
 * a purchase of that theme when its button is pressed. A successful purchase greys the button and
 * opens a thanks popup under the row's parent. It then asks the owning StorePopup, and the premium
 * bundle controller if one exists, to refresh. Purchase event handlers are attached on each
 * attempt and detached on success or finish.
 */
using FenroVio.Localization;
using BookPainter;
using BookPainter.UI;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using SyroLio.UI;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

public class StorePopupItem : MonoBehaviour
{
    [SerializeField]
    private GameObject _newGameObject;

    [SerializeField]
    private Text _itemName;

    [SerializeField]
    private Button _buttonGameObject;

    [SerializeField]
    private Text _buttonText;

    [SerializeField]
    private Image _themeImage;

    /// <summary>
    /// Theme id used to look up the price, the localization key and the purchase bundle.
    /// </summary>
    private string _themeName;

    private StorePopup _store;

    private void Start()
    {
        _buttonGameObject.onClick.AddListener(BuyButtonClick);
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Must run before the button is pressed, since BuyButtonClick and the price lookup both use
    /// _themeName and _store.
    /// </summary>
    public void Init(string name, StorePopup store, Sprite sprite)
    {
        _themeName = name;
        _store = store;
        _themeImage.sprite = sprite;
        Refresh();
        _itemName.text = BookPainter.UI.Localizator.Instance.Translate(AppConfig.GetLocalizationKeyForTheme(_themeName));
        UpdatePrice();
    }

    /// <summary>
    /// Checks run in order: inventory loaded, theme still buyable, bundle not already in the
    /// purchases list. The first check that fails shows its message and returns before any handler
    /// is subscribed.
    /// </summary>
    private void BuyButtonClick()
    {
        if (!PurchaseController.Instance.inventoryLoaded)
        {
            MessageBox.Show(1, MessageBox.NO_INTERNET);
            return;
        }

        string bundleName = AppConfig.GetPurchaseItemByThemeID(_themeName);

        if (!PurchaseController.Instance.CanBuyTheme(_themeName))
        {
            MessageBox.Show(1, MessageBox.THIS_ITEM_WAS_BOUGHT);
            ProfilerUtils.Log("StorePopupItem.BuyButtonClick. Return", 0);
            return;
        }

        if (PurchaseController.Instance.IsItemInPurchasesList(bundleName))
        {
            MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
            return;
        }

        PurchaseController.Instance.PurchaseSucced += onPurchaseSuccess;
        PurchaseController.Instance.PurchaseFinished += onPurchaseFaild;
        PurchaseController.Instance.PurchaseProduct(bundleName);
    }

    private void onPurchaseSuccess(bool flag)
    {
        RemoveListeners();
        SetDisabled();
        // The thanks popup is created under this row's parent, not under the row itself.
        UIManager.CreatePanel<ThanksForPurchasePopup>(gameObject.transform.parent.gameObject, false);
        _store.Refresh();
        if (PremiumBundleController.Instance != null)
        {
            PremiumBundleController.Instance.Refresh();
        }
    }

    private void onPurchaseFaild()
    {
        RemoveListeners();
    }

    private void SetDisabled()
    {
        // Greys the button by swapping its material; the button itself is not made
        // non-interactive.
        _buttonGameObject.GetComponent<Image>().material = AppConfig.GetGreyScaleMaterial();
    }

    private void RemoveListeners()
    {
        PurchaseController.Instance.PurchaseSucced -= onPurchaseSuccess;
        PurchaseController.Instance.PurchaseFinished -= onPurchaseFaild;
    }

    public void UpdatePrice()
    {
        // Without a loaded inventory, the translated unlock text replaces the price.
        string price = PurchaseController.Instance.GetPrice(AppConfig.GetPurchaseItemByThemeID(_themeName));

        if (!PurchaseController.Instance.inventoryLoaded)
        {
            price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
        }

        _buttonText.text = price;
    }

    /// <summary>
    /// Only ever greys the button and never restores its material, so a row that has been greyed
    /// stays grey.
    /// </summary>
    public void Refresh()
    {
        if (!PurchaseController.Instance.CanBuyTheme(_themeName))
        {
            SetDisabled();
        }
    }
}
