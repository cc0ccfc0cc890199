using BookPainter.Domain.Configs;
using BookPainter.States;
using BookPainter.UI.Components;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class FeaturedAppPopup : PopUpWindowController, IPointerClickHandler
    {
        [SerializeField]
        private Image _coverImage;
        [SerializeField]
        private Button _getItNowButton;

        private Texture2D _coverTexture;
        private FeaturedAppModel _featuredApp;

        [SerializeField]
        private Button closeBtn;
        [SerializeField]
        private Button background;
        private Button imageBtn;

        public static bool wasShown = false;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            _featuredApp = args[0] as FeaturedAppModel;

            if(_featuredApp.Prebuilded)
            {
                SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, _featuredApp.ImageUrl, FilterMode.Bilinear, out _coverTexture);
            }
            else
            {
                SaveTexturesCommand.LoadTexture(StorageType.Documents, _featuredApp.ImageUrl, FilterMode.Bilinear, out _coverTexture);
            }

            _coverImage.sprite = UnityUIUtil.CreateSprite(_coverTexture);

            imageBtn = _coverImage.GetComponent<Button>();
            _getItNowButton.onClick.AddListener(GetApp);
            imageBtn.onClick.AddListener(GetApp);
            closeBtn.onClick.AddListener(OnClose);
            background.onClick.AddListener(OnClose);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            Destroy(_coverTexture);
            _getItNowButton.onClick.RemoveListener(GetApp);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        private void GetApp()
        {
            AnalyticsConrtoller.Instance.LogCrossMarketingOffer(_featuredApp.RedirectUrl);
            Close();

            string link = _featuredApp.RedirectUrl;
            #if UNITY_IPHONE
            link = _featuredApp.RedirectIOSUrl;
            #endif
            Application.OpenURL(link);
        }

        private void OnClose()
        {
            Close();
        }
    }
}
