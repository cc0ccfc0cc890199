/*
 * Runs a featured-app carousel: one cover image with a page indicator. It advances every 7
 * seconds, on a horizontal swipe or on an indicator click, and a tap opens the current app's link.
 * On enable it loads the app list from a local XML file, preferring Documents over
 * StreamingAssets, then fetches the same file from the web. When the web version differs, covers
 * for new apps are downloaded to Documents, and the rebuilt list is saved and replaces the one in
 * use.
 */
using BookPainter.Domain.Configs;
using BookPainter.States;
using BookPainter.UI.Components;
using BookPainter.UI.Controls;
using System.Linq;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class FeaturedAppController : MGComponent, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private ScrollRectPageIndicator _indicator;
        [SerializeField]
        private Image _coverImage;

        private FeaturedAppConfig _config;
        private string _currentRedirectLink;

        private int _currentFeatureAppIndex;
        /// <summary>
        /// Setting the index wraps around. With 3 apps, 3 becomes 0 and -1 becomes 2.
        /// </summary>
        private int CurrentFeaturedAppIndex
        {
            get { return _currentFeatureAppIndex; }
            set
            {
                if(value >= _config.FeaturedApps.Length)
                {
                    _currentFeatureAppIndex = 0;
                }
                else if(value < 0)
                {
                    _currentFeatureAppIndex = _config.FeaturedApps.Length - 1;
                }
                else
                {
                    _currentFeatureAppIndex = Mathf.Clamp(value, 0, _config.FeaturedApps.Length);
                }
            }
        }


        private Texture2D _currentTexture;
        /// <summary>
        /// The texture of the cover on screen, kept so it can be destroyed once the next cover
        /// replaces it.
        /// </summary>
        private Texture2D _prevTexture;
        private Vector2 _dragStartPos;

        protected override void OnStart()
        {
            base.OnStart();
            _indicator.IndicatorClicked += OnIndicatorClick;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _indicator.IndicatorClicked -= OnIndicatorClick;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            RefreshConfig();

            _indicator.TotalPages = _config.FeaturedApps.Length;
            _indicator.CurrentPage = CurrentFeaturedAppIndex;

            // Stepping forward and then back leaves the index unchanged, but makes ShowFeaturedApp
            // load the cover and link for it. With 3 apps, index 0 goes to 1 and back to 0; with
            // one app, both steps wrap to 0.
            GoToNextPage(1f);
            GoToNextPage(-1f);

            InvokeImageChange();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            CancelInvoke();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _dragStartPos = eventData.position;
            // Auto-advance stops while the pointer is down and restarts only after a swipe; a tap
            // redirects without restarting it.
            CancelInvoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Under 10 pixels of horizontal movement counts as a tap. Otherwise a leftward swipe
            // (start x greater than end x) gives a positive direction and shows the next app, and
            // a rightward swipe shows the previous one.
            if(Mathf.Abs(eventData.position.x - _dragStartPos.x) < 10f)
            {
                Redirect();
            }
            else
            {
                GoToNextPage(_dragStartPos.x - eventData.position.x);
                InvokeImageChange();
            } 
        }

        private void GoToNextPage()
        {
            GoToNextPage(1f);
        }

        private void GoToNextPage(float direction)
        {
            CurrentFeaturedAppIndex += direction < 0 ? -1 : 1;
            ShowFeaturedApp();
        }

        private void ShowFeaturedApp()
        {
            // An entry without an image is skipped as a whole, so the cover, link and indicator
            // keep showing the previous app.
            if(String.IsNullOrEmpty(_config.FeaturedApps[CurrentFeaturedAppIndex].ImageUrl))
            {
                return;
            }

            if(_config.FeaturedApps[CurrentFeaturedAppIndex].Prebuilded)
            {
                SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, _config.FeaturedApps[CurrentFeaturedAppIndex].ImageUrl, FilterMode.Bilinear, out _currentTexture);
            }
            else
            {
                SaveTexturesCommand.LoadTexture(StorageType.Documents, _config.FeaturedApps[CurrentFeaturedAppIndex].ImageUrl, FilterMode.Bilinear, out _currentTexture);
            }

            _currentRedirectLink = _config.FeaturedApps[CurrentFeaturedAppIndex].RedirectUrl;
            // The sprite is destroyed only after a texture has been loaded here before, so the
            // sprite assigned in the scene survives the first call.
            if(_prevTexture != null)
            {
                Destroy(_coverImage.sprite);
            }
            _coverImage.sprite = UnityUIUtil.CreateSprite(_currentTexture);
            _indicator.TotalPages = _config.FeaturedApps.Length;
            _indicator.CurrentPage = CurrentFeaturedAppIndex;

            if(_prevTexture != null)
            {
                Destroy(_prevTexture);
            }

            _prevTexture = _currentTexture;
        }

        private void OnIndicatorClick(int index)
        {
            CurrentFeaturedAppIndex = index;
            ShowFeaturedApp();
            InvokeImageChange();
        }

        private void InvokeImageChange()
        {
            CancelInvoke();
            // Calls the parameterless overload by name after 7 s and then every 7 s. The
            // CancelInvoke above keeps repeats from stacking.
            InvokeRepeating("GoToNextPage", 7f, 7f);
        }

        private void Redirect()
        {
            AnalyticsConrtoller.Instance.LogFeaturedApp(_currentRedirectLink);
            Application.OpenURL(_currentRedirectLink);
        }

        private void RefreshConfig()
        {
            _config = Config<FeaturedAppConfig, XmlSerializationPolicy>.IsExists(StorageType.Documents, "FeaturedAppConfig.xml")
                ? Config<FeaturedAppConfig, XmlSerializationPolicy>.Load(StorageType.Documents, "FeaturedAppConfig.xml")
                : Config<FeaturedAppConfig, XmlSerializationPolicy>.Load(StorageType.StreamingAssets, "FeaturedAppConfig.xml");

            // The local config is used at once; the web result arrives later and may replace it.
            StartCoroutine(LoadWebConfig(MergeConfigs));
        }

        private IEnumerator LoadWebConfig(Action<FeaturedAppConfig> callback)
        {
            WWW www = new WWW("https://featured.example/FeaturedAppConfig.xml?dl=1");
            yield return www;

            if(www.error != null)
            {
                yield break;
            }

            var webConfig = Config<FeaturedAppConfig, XmlSerializationPolicy>.LoadFromBytes(string.Empty, www.bytes);
            ActionUtils.SafeInvoke(callback, webConfig);
        }

        private void MergeConfigs(FeaturedAppConfig webConfig)
        {
            if(_config.Version == webConfig.Version)
            {
                return;
            }

            StartCoroutine(LoadAppCovers(webConfig));
        }

        private IEnumerator LoadAppCovers(FeaturedAppConfig webConfig)
        {
            var newConfig = new FeaturedAppConfig();
            var featuredApps = new System.Collections.Generic.List<FeaturedAppModel>();

            for (int i = 0; i < webConfig.FeaturedApps.Length; i++)
            {
                // Apps are matched by redirect link, so an app already in the local list keeps its
                // stored cover and is not downloaded again.
                FeaturedAppModel appModel = _config.FeaturedApps.FirstOrDefault(app => app.RedirectUrl.Equals(webConfig.FeaturedApps[i].RedirectUrl));

                if(appModel == null)
                {
                    // LoadImageIntoTexture resizes the texture to the downloaded image, so 256 by
                    // 256 is only a starting size.
                    var cover = new Texture2D(256, 256);

                    using (var www = new WWW(webConfig.FeaturedApps[i].ImageUrl))
                    {
                        yield return www;
                        www.LoadImageIntoTexture(cover);
                    }

                    appModel = new FeaturedAppModel(webConfig.FeaturedApps[i].RedirectUrl,
                        webConfig.FeaturedApps[i].RedirectIOSUrl,
                        SaveTexturesCommand.SaveTexture(cover, StorageType.Documents, "Covers", cover.GetHashCode().ToString()), false);
                    Destroy(cover);
                }

                featuredApps.Add(appModel);
                // The partial list is saved after each app, while the web version is copied in
                // only after the loop, so a file saved mid-run does not yet carry it.
                newConfig.FeaturedApps = featuredApps.ToArray();
                newConfig.Save(StorageType.Documents, "FeaturedAppConfig.xml");
                yield return new WaitForSeconds(1f);
            }

            newConfig.Version = webConfig.Version;
            newConfig.Save(StorageType.Documents, "FeaturedAppConfig.xml");
            // The carousel keeps showing the old list until every download has finished.
            _config = newConfig;
        }
    }
}
