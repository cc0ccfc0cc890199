/*
 * Opens the parents area from a button. A click first shows an age-verification popup. If the
 * check passes, it opens a for-parents panel, chosen by screen aspect ratio. The click listener is
 * removed while either popup is open and added back when the check fails or the panel closes, so
 * only one such flow runs at a time. `ShowRateUsPopup` logs an analytics event, shows a popup and
 * saves the app model when it closes.
 */
using BookPainter.UI.Components;
using BookPainter.UI.Popups;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.MainMenu.Components
{
  public class OptionsButton : MGComponent
  {
    [SerializeField]
    private Button _button;

    [SerializeField]
    private MainMenuController _controller;

    private OptionsAgeVerifyingPopup _agePopup;

    private ForParentsTabController _statistics;

    protected override void OnStart()
    {
      base.OnStart();
      _button.onClick.AddListener(ShowPaintedImages);
    }

    protected override void OnReleaseResources()
    {
      _button.onClick.RemoveListener(ShowPaintedImages);
      base.OnReleaseResources();
    }

    private void ShowPaintedImages()
    {
      _button.onClick.RemoveListener(ShowPaintedImages);
      _agePopup = UIManager.CreatePanel<OptionsAgeVerifyingPopup>(_controller.View.HelperCanvas.gameObject);
      _agePopup.Closed += OnPopUpClose;
    }

    private void OnPopUpClose(PopUpWindowController popup)
    {
      if (popup is OptionsAgeVerifyingPopup)
      {
        _agePopup.Closed -= OnPopUpClose;

        if (_agePopup.Result)
        {
          // Ratios below 1.5 use the standard panel, so 4:3 (1.33) gets it and 16:9 (1.78) gets
          // the wide one. The wide panel is stored in the same field, so it derives from
          // `ForParentsTabController`.
          if ((float)Screen.width / (float)Screen.height < 1.5f)
          {
            _statistics = UIManager.CreatePanel<ForParentsTabController>(_controller.View.HelperCanvas.gameObject);
          }
          else
          {
            _statistics = UIManager.CreatePanel<ForParentsTabWideController>(_controller.View.HelperCanvas.gameObject);
          }

          _statistics.Closed += OnPopUpClose;
        }
        else
        {
          _button.onClick.AddListener(ShowPaintedImages);
        }
      }

      // A separate check rather than an else. It also matches the wide panel through inheritance.
      if(popup is ForParentsTabController)
      {
        _statistics.Closed -= OnPopUpClose;
        _button.onClick.AddListener(ShowPaintedImages);
      }
    }

    private void ShowRateUsPopup()
    {
      MonoSingleton<AnalyticsConrtoller>.Instance.LogEvent("NotificationPopupShown", "SeeYouSoonPopup");
      var popup = UIManager.CreatePanel<SeeYouSoonPopup>(_controller.View.HelperCanvas.gameObject);
      popup.Closed += OnRateUsPopupClosed;
    }

    private void OnRateUsPopupClosed(PopUpWindowController popup)
    {
      popup.Closed -= OnRateUsPopupClosed;
      AppModel.Instance.Save();
    }
  }
}
