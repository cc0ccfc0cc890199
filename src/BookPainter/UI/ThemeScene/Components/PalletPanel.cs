/*
 * Manages the drawing palette for the active theme group: a column of colour or pattern buttons on
 * a background sized to fit them, toggled by the start-drawing button. Init binds a group
 * controller and fills the buttons from its brush colours or patterns. A button click stores its
 * index in CurrentIndex and in the controller's DrawToolIndex, then highlights that button.
 * isOpened and isOpening track the open state, so a toggle cannot start while the open animation
 * runs.
 */
using System;
using System.Collections.Generic;
using BookPainter.UI.Managers;
using BookPainter.UI.ThemeScene.Behaviours;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


#pragma warning disable 0649

namespace BookPainter.UI.ThemeScene.Components
{
    public class PalletPanel : MGComponent
    {
        [SerializeField]
        private Button _startDrawingButton;
        [SerializeField]
        List<PalleteItem> _palletItems;
        [SerializeField]
        Image _bgImage;
        [SerializeField]
        Image _palletBtn;

        /// <summary>
        /// Raised when the palette opens, and also on a start-button click while no group
        /// controller is bound.
        /// </summary>
        public event Action PalleteItemClick;

        private ThemeGroupController _currentController;
        private Vector2 sizeDelta;
        /// <summary>
        /// The vertical gap between buttons, derived once from the palette button's position.
        /// </summary>
        private float itemsThreshold;
        private bool originalSizeSaved;

        public int CurrentIndex { get; private set; }

        private bool isOpened;
        private bool isOpening;

        private int colorsCount;

        protected override void OnStart()
        {
            base.OnStart();
            foreach(var item in _palletItems)
            {
                item.ItemClicked += OnPalleteButtonClick;
            }

            _startDrawingButton.onClick.AddListener(OnStartButtonClick);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            foreach(var item in _palletItems)
            {
                item.ItemClicked -= OnPalleteButtonClick;
            }

            _startDrawingButton.onClick.RemoveListener(OnStartButtonClick);
        }

        private void OnStartButtonClick()
        {
            if(_currentController == null)
            {
                ActionUtils.SafeInvoke(PalleteItemClick);
                return;
            }

            // Clicks during the scale animation are ignored; OnScaleUpFinish clears the flag.
            if(isOpening)
                return;

            if(isOpened)
                Hide();
            else
            {
                isOpening = true;
                Show();
                ActionUtils.SafeInvoke(PalleteItemClick);
                Tweener tw = null;
                foreach(var item in _palletItems)
                    tw = item.transform.DOScale(1.1f, .2f);
                tw.OnComplete(OnScaleUpFinish);
            }
        }

        private void OnScaleUpFinish()
        {
            foreach(var item in _palletItems)
            {
                item.transform.DOScale(1f, .2f);
            }

            isOpening = false;
        }

        public void Init(ThemeGroupController controller)
        {
            if(controller == null)
            {
                Hide();
                return;
            }

            // Binding the same controller again leaves the current buttons and selection
            // untouched.
            if(controller == _currentController)
                return;
            _currentController = controller;
            
            if (controller.Model.Info.BrushStyle == BrushStyle.Color)
                InitButtons(new List<Color32>(controller.Model.Info.BrushColors));
            else
                InitButtons(controller.Patterns);
            
            // The selected index carries over from the previous group to the new controller.
            _currentController.DrawToolIndex = CurrentIndex;
            SetActiveTool(_currentController.DrawToolIndex);
            // InitButtons has just made the items visible, so the panel counts as open.
            isOpened = true;
        }

        private void InitButtons(List<Color32> colors)
        {
            colorsCount = colors.Count;
            SaveInitBgHeight();
            _bgImage.gameObject.SetActive(true);

            for(int i = 0; i < _palletItems.Count; i++)
            {
                if(i >= colors.Count)
                {
                    _palletItems[i].gameObject.SetActive(false);
                    continue;
                }

                _palletItems[i].gameObject.SetActive(true);
                _palletItems[i].Init(colors[i]);
            }

            UpdatePalletBgHeight(colorsCount);
        }

        private void InitButtons(List<Texture2D> textures)
        {
            colorsCount = textures.Count;
            SaveInitBgHeight();
            _bgImage.gameObject.SetActive(true);

            for(int i = 0; i < _palletItems.Count; i++)
            {
                if(i >= textures.Count)
                {
                    _palletItems[i].gameObject.SetActive(false);
                    continue;
                }

                _palletItems[i].gameObject.SetActive(true);
                _palletItems[i].Init(textures[i]);
            }

            UpdatePalletBgHeight(colorsCount);
        }

        private void SaveInitBgHeight()
        {
            // Measured only once, on the first InitButtons call.
            if(!originalSizeSaved)
            {
                originalSizeSaved = true;
                sizeDelta = _palletBtn.rectTransform.sizeDelta;
                // Gap = (button y - half the button height) * 1.2; a button at y 100 with height
                // 80 gives (100-40)*1.2 = 72.
                itemsThreshold = _palletBtn.rectTransform.anchoredPosition.y - sizeDelta.y/2 ;
                itemsThreshold = itemsThreshold + itemsThreshold * 0.2f;
            }
        }

        private void UpdatePalletBgHeight(int itemsCount)
        {
            // One extra slot counts the palette button itself, and there is one more gap than
            // there are slots.
            itemsCount++;
            var itemHeight = sizeDelta.y;
            var spacesCount = itemsCount + 1;
            // With 5 colours, height 80 and gap 72: 6 slots and 7 gaps give 480 + 504 = 984.
            var bgHeight = itemHeight * itemsCount + spacesCount * itemsThreshold;
            _bgImage.rectTransform.sizeDelta = new Vector2(_bgImage.rectTransform.sizeDelta.x, bgHeight);
            // Anchored y is half the height, so with a centre pivot the background grows upward
            // from its anchor.
            _bgImage.rectTransform.anchoredPosition = new Vector2(_bgImage.rectTransform.anchoredPosition.x, bgHeight/2);
        }

        public void Hide()
        {
            isOpened = false;
            isOpening = false;
            foreach(var item in _palletItems)
            {
                item.gameObject.SetActive(false);
            }

            _bgImage.gameObject.SetActive(false);
        }

        private void Show()
        {
            isOpened = true;
            for(int i = 0; i < _palletItems.Count; i++)
            {
                // Only the first colorsCount items are shown, matching the last InitButtons call.
                var needShow = i < colorsCount ? true : false;
                _palletItems[i].gameObject.SetActive(needShow);
            }

            _bgImage.gameObject.SetActive(true);
        }

        private void OnPalleteButtonClick(PalleteItem item)
        {
            FMODWrapper.Instance.PlaySound("event:/SFX/sfx_ui_3", false);
            // The index is the item's position in _palletItems, which is also the index of its
            // colour or pattern.
            var index = _palletItems.IndexOf(item);
            CurrentIndex = index;
            _currentController.DrawToolIndex = index;
            SetActiveTool(index);
        }

        private void SetActiveTool(int index)
        {
            for(int i = 0; i < _palletItems.Count; i++)
                _palletItems[i].SetActiveStatus(i == index);
        }
    }
}
