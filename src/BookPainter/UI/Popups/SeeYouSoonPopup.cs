/*
 * A rate-us prompt with four choices. Close and no mark the app as rated and log a rate failure
 * with their reason. Remind-later records the current launch count instead of marking the app as
 * rated. Rate marks the app as rated and shows the age popup; when that popup closes, it logs
 * success, opens the store page and closes.
 */
using DG.Tweening;
using SyroLio.Core;
using SyroLio.Signals;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
	public class SeeYouSoonPopup : PopUpWindowController
	{
		[SerializeField] private Button _closeButton;
		[SerializeField] private Button _remindLaterButton;
		[SerializeField] private Button _noThanksButton;
		[SerializeField] private Button _rateKCW;

	    private AgeVerifyingPopup agePopup;

		protected override void OnStart()
		{
			base.OnStart();
			
			_closeButton.onClick.AddListener(OnCloseClick);
			_remindLaterButton.onClick.AddListener(OnRemindLaterClick);
			_noThanksButton.onClick.AddListener(OnNoClick);
			_rateKCW.onClick.AddListener(OnRateClick);
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();
			
			_closeButton.onClick.RemoveListener(OnCloseClick);
			_remindLaterButton.onClick.RemoveListener(OnRemindLaterClick);
			_noThanksButton.onClick.RemoveListener(OnNoClick);
			_rateKCW.onClick.RemoveListener(OnRateClick);
		}

		private void OnCloseClick()
		{
			AppModel.Instance.AppRated = true;
			MonoSingleton<AnalyticsConrtoller>.Instance.LogRateFail("Closed");
			Close();
		}

		private void OnRemindLaterClick()
		{
			// Leaves AppRated unset, unlike the other choices; the stored launch count records
			// when the prompt was last dismissed this way.
			AppModel.Instance.RateUsLastShownAppLaunch = AppModel.Instance.EnterCount;
			MonoSingleton<AnalyticsConrtoller>.Instance.LogRateFail("Remind later");
			Close();
		}

		private void OnNoClick()
		{
			AppModel.Instance.AppRated = true;
			MonoSingleton<AnalyticsConrtoller>.Instance.LogRateFail("No");
			Close();
		}

		private void OnRateClick()
		{
			// Marked as rated as soon as the rate button is clicked, before the age popup opens.
			AppModel.Instance.AppRated = true;

            agePopup= UIManager.CreatePanel<AgeVerifyingPopup>(transform.parent.gameObject);
            agePopup.Closed += OnRate;
		}

        private void OnRate(PopUpWindowController popup)
        {
            agePopup.Closed -= OnRate;
            MonoSingleton<AnalyticsConrtoller>.Instance.LogRateSuccess();
            Application.OpenURL("market://details?id=com.Velterel.KidsColoringWorld");
            Close();
        }
	}
}
