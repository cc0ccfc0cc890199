/*
 * A single palette button that shows a colour or pattern, with a selection frame and icon, and
 * reports its own clicks.
 */
using System;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
  public sealed class PalleteItem : MGComponent, IPointerClickHandler
  {
    [SerializeField]
    private ExtendedImage _colorImage;
    [SerializeField]
    private ExtendedImage _frameImage;
    [SerializeField]
    private ExtendedImage _activeIcon;

    public Action<PalleteItem> ItemClicked;

    public void Init(Color color)
    {
      // Clearing the sprite lets the colour tint fill the image on its own.
      _colorImage.Image.sprite = null;
      _colorImage.Image.color = color;
    }

    public void Init(Texture2D tex)
    {
      // White leaves the pattern sprite untinted.
      _colorImage.Image.color = Color.white;
      _colorImage.Image.sprite = UnityUIUtil.CreateSprite(tex);
    }

    public void SetActiveStatus(bool selected)
    {
      _activeIcon.gameObject.SetActive(selected);
      if(selected)
      {
        _frameImage.SetSprite(ThemeUiAtlas.RamkaSelect_White);
      }
      else
      {
        _frameImage.SetSprite(ThemeUiAtlas.RamkaDeselect_Brown);
      }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      // Passes itself so that PalletPanel can find its index in the list.
      ActionUtils.SafeInvoke(ItemClicked, this);
    }
  }
}
