/*
 * A settings-area tab with four buttons: open an external store page, restore purchases, open a
 * social page, and show an about popup. Each click logs an analytics event first. The about popup
 * variant depends on the screen's aspect ratio. Its button is disconnected while the popup is open
 * and reconnected when it closes, so repeated taps cannot stack popups. Losing application focus
 * logs an app-exit event for this tab.
 */
using BookPainter.States;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.Components;
using Scripts.BookPainter.UI.Controls;
using BookPainter.UI.Managers;
using BookPainter.UI.ThemeScene;

namespace BookPainter.UI.Popups
{
    public class MoreTab : Tab
    {
        [SerializeField]
        private Button _moreFun;
        [SerializeField]
        private Button _restorePurchases;
        [SerializeField]
        private Button _followUs;
        [SerializeField]
        private Button _aboutUs;

        private AboutUs _aboutPopUp;

        protected override void OnStart()
        {
            base.OnStart();
            _moreFun.onClick.AddListener(OnMoreFunClick);
            _restorePurchases.onClick.AddListener(OnRestorePurchasesClick);
            _followUs.onClick.AddListener(OnFollowUsClick);
            _aboutUs.onClick.AddListener(OnAboutUsClick);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _moreFun.onClick.RemoveListener(OnMoreFunClick);
            _restorePurchases.onClick.RemoveListener(OnRestorePurchasesClick);
            _followUs.onClick.RemoveListener(OnFollowUsClick);
            _aboutUs.onClick.RemoveListener(OnAboutUsClick);
        }

        /// <summary>
        /// Unity calls this on focus changes, and only the loss of focus is logged.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            if(hasFocus == false)
                AnalyticsConrtoller.Instance.LogAppExit("MoreTab");
        }  

        private void OnMoreFunClick()
        {
            AnalyticsConrtoller.Instance.LogToFunPage();
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Velterel");
        }

        private void OnRestorePurchasesClick()
        {
            ProfilerUtils.Log("OnRestorePurchasesClick");
            AnalyticsConrtoller.Instance.LogEvent("MorePage_RestorePurchases", string.Empty);
            // Restoring is handed entirely to the purchase controller; this tab shows no result
            // itself.
            PurchaseController.Instance.RestorePurchases();
        }

        private void OnFollowUsClick()
        {
            AnalyticsConrtoller.Instance.LogEvent("MorePage_FollowUs", string.Empty);
            Application.OpenURL("https://www.facebook.com/velterelgames");
        }

        private void OnAboutUsClick()
        {
            AnalyticsConrtoller.Instance.LogEvent("MorePage_AboutUs", string.Empty);
            // The listener is removed so a second tap cannot open another popup before this one
            // closes.
            _aboutUs.onClick.RemoveListener(OnAboutUsClick);
            // Width divided by height below 1.5 picks the regular layout. For example, 1024×768
            // gives 1.33 and picks AboutUs, while 1920×1080 gives 1.78 and picks AboutUsWide.
            if ((float)Screen.width / (float)Screen.height < 1.5f)
            {
                _aboutPopUp = UIManager.CreatePanel<AboutUs>(gameObject);
            }
            else
            {
                _aboutPopUp = UIManager.CreatePanel<AboutUsWide>(gameObject);
            }
            _aboutPopUp.Closed += _aboutPopUp_Closed;
        }

        /// <summary>
        /// Reconnects the about button once the popup it opened has closed.
        /// </summary>
        private void _aboutPopUp_Closed(PopUpWindowController popUp)
        {
            _aboutUs.onClick.AddListener(OnAboutUsClick);
        }
    }

}
