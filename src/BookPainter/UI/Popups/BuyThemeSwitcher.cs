/*
 * Lets the user flip through buyable themes on a purchase popup by swiping the cover image or
 * tapping page indicators. It keeps the cover sprite, the indicator page and the localized title
 * in step, and reports each switch through onThemeChanged. Init filters a fixed theme list down to
 * the buyable ones before anything reads the index.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using BookPainter.UI.Controls;
using SyroLio.Core;
using BookPainter.UI.ThemeScene;

namespace BookPainter.UI.Popups {
    public class BuyThemeSwitcher : MGComponent, IPointerDownHandler, IPointerUpHandler {

        private List<string> themesData = new List<string>();
        [SerializeField]
        private Text _themeNameText;
        [SerializeField]
        private Image _coverImage;
        [SerializeField]
        private ScrollRectPageIndicator _indicator;
        [SerializeField]
        private List<Sprite> _images;

        private Vector2 _dragStartPos;
        private int _curenImageIndex;
        private string _themeName;
        public Action<string> onThemeChanged;

        /// <summary>
        /// The given theme must be among the buyable ones, because its index in the filtered list
        /// picks the first sprite. themesCount reports how many themes remain.
        /// </summary>
        public void Init(string themeName, out int themesCount) {
            _themeName = themeName;
            AddAvailableScene(
                new string[] {"MapMuseum",
                              "AmusementPark",
                              "City",
                              "Kindom",
                              "House",
                              "MapBeach"
                });
            //для того что можно сирпнуть потом в сторону
            _curenImageIndex =  themesData.IndexOf(_themeName);
            _indicator.TotalPages = themesData.Count;
            _indicator.CurrentPage = _curenImageIndex;

            _coverImage.sprite = _images[_curenImageIndex];
            _themeNameText.text = Localizator.Instance.Translate(AppConfig.GetLocalizationKeyForTheme(themeName));
            themesCount = _images.Count;
            _indicator.IndicatorClicked += OnIndicatorClicked;
        }

        /// <summary>
        /// The inspector's _images must follow the order of the names passed here, because sprite i
        /// is kept only together with theme i. The result replaces _images, so both lists stay
        /// index-aligned.
        /// </summary>
        private void AddAvailableScene(string[] scenes) {
            List<Sprite> availableImages = new List<Sprite>();
            for (int i = 0; i < scenes.Length; i++) {
                if (PurchaseController.Instance.CanBuyTheme(scenes[i])) {
                    themesData.Add(scenes[i]);
                    availableImages.Add(_images[i]);
                }
            }
            _images = availableImages;
        }

        public void OnPointerDown(PointerEventData eventData) {
            _dragStartPos = eventData.position;
        }

        /// <summary>
        /// A drag to the right (end x greater than start) steps back; any other release, including
        /// a plain tap, steps forward. The index wraps, so with three themes a forward step from 2
        /// lands on 0.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData) {
            float dir = _dragStartPos.x - eventData.position.x;
            _curenImageIndex += dir < 0 ? -1 : 1;
            if (_curenImageIndex > themesData.Count - 1) {
                _curenImageIndex = 0;
            }else if (_curenImageIndex < 0) {
                _curenImageIndex = themesData.Count - 1;
            }
            GoToNextPage();
        }

        private void GoToNextPage() {
            // With one theme or none, the page never changes.
            if (themesData.Count <= 1) {
                return;
            }
            _indicator.CurrentPage = _curenImageIndex;
            _coverImage.sprite = _images[_curenImageIndex];
            _themeName = themesData[_curenImageIndex];
            if (onThemeChanged != null) {
                onThemeChanged(_themeName);
            }
            _themeNameText.text = Localizator.Instance.Translate(AppConfig.GetLocalizationKeyForTheme(_themeName));
        }

        private void OnIndicatorClicked(int index) {
            _curenImageIndex = index;
            GoToNextPage();
        }

        protected override void OnReleaseResources() {
            base.OnReleaseResources();
            _indicator.IndicatorClicked -= OnIndicatorClicked;
        }
    }
}
