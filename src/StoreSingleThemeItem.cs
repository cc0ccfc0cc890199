/*
 * A theme card for the single-theme store. Init stores the theme, sprite and click callback, wires
 * the buy, play and background-tap handlers, and sets the price and look. A theme that can no
 * longer be bought shows the big image and a Play button instead of the price and Buy button. All
 * three inputs call back with the theme and this card, and only the background tap passes false as
 * the last argument.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FenroVio.Localization;
using SyroLio.Core;
using SyroLio.UI;
using BookPainter.UI.Components;
using BookPainter.UI;
using BookPainter.UI.ThemeScene;
using BookPainter;

public class StoreSingleThemeItem : MonoBehaviour
{
    [SerializeField]
    private Text _themeName;

    [SerializeField]
    private Text _themePrice;

    [SerializeField]
    private Button _buttonBuy;

    [SerializeField]
    private Button _buttonPlay;

    [SerializeField]
    private Image _imageSmall;

    [SerializeField]
    private Image _imageBig;

    [SerializeField]
    private PointerUpScript _background;

    private string _theme;
    private Sprite _themeImage;
    private Action<string, StoreSingleThemeItem, bool> _onClick;

    /// <summary>
    /// Call once per card, because each call adds another set of button listeners and another
    /// pointer-up handler.
    /// </summary>
    public void Init(string theme, Sprite themeImage, Action<string, StoreSingleThemeItem, bool> onClick)
    {
        _theme = theme;
        _themeImage = themeImage;
        _onClick = onClick;
        _themeName.text = BookPainter.UI.Localizator.Instance.Translate(AppConfig.GetLocalizationKeyForTheme(theme));
        _buttonBuy.onClick.AddListener(OnBuyClick);
        _buttonPlay.onClick.AddListener(OnPlayClick);
        UpdatePrice();
        UpdateItem();
        _background.OnPointerUpCallback += OnBackgroundClick;
    }

    public void UpdateAfterBuy()
    {
        UpdateItem();
    }

    /// <summary>
    /// Only switches toward the owned layout. For a theme that can still be bought, only the small
    /// image gets the sprite and the other elements keep their prefab state.
    /// </summary>
    private void UpdateItem()
    {
        if (!PurchaseController.Instance.CanBuyTheme(_theme))
        {
            _themePrice.gameObject.SetActive(false);
            _imageBig.gameObject.SetActive(true);
            _imageSmall.gameObject.SetActive(false);
            _imageBig.sprite = _themeImage;
            _buttonBuy.gameObject.SetActive(false);
            _buttonPlay.gameObject.SetActive(true);
        }
        else
        {
            _imageSmall.sprite = _themeImage;
        }
    }

    /// <summary>
    /// Without a loaded inventory, the translated unlock text replaces the price.
    /// </summary>
    private void UpdatePrice()
    {
         string price = PurchaseController.Instance.GetPrice( AppConfig.GetPurchaseItemByThemeID(_theme));

        if (!PurchaseController.Instance.inventoryLoaded)
        {
            price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
        }

        _themePrice.text = price;
    }

    private void OnBuyClick()
    {
        _onClick(_theme, this, true);
    }

    private void OnPlayClick()
    {
        _onClick(_theme, this, true);
    }

    /// <summary>
    /// Passes false so the receiver can tell a background tap from a button press.
    /// </summary>
    private void OnBackgroundClick()
    {
        _onClick(_theme, this, false);
    }
}
