/*
 * Turns pointer input over the menu list into swipes and taps, following only the pointer that
 * went down. Pointer down raycasts through HelperCam to find the item under the pointer, dragging
 * shifts the list by the world-space x distance from the drag start, and ending the drag either
 * snaps the list back or pages left or right. A pointer up with no drag raises MenuItemClick with
 * the item's theme scene name, logs analytics and plays the item's sound. When the active item
 * changes, the previous item stops, the new one plays, and its sound follows after a one-second
 * delay.
 */
using UnityEngine;
using SyroLio.Core;
using BookPainter.UI.MainMenu;
using UnityEngine.EventSystems;
using System;
using SyroLio.UI;
using BookPainter.UI.Controls;
using BookPainter.UI.Managers;

namespace BookPainter.UI.MainMenu.Components
{
    public sealed class MenuItemsScrollController : MGComponent,
        IBeginDragHandler, IEndDragHandler,IDragHandler,IPointerUpHandler, IPointerDownHandler
    {
        private const float _delayTime = 1.0f;
        private float _delayTimer;

        [SerializeField] private MainMenuController _sceneController;
        [SerializeField] private MenuListController _menuListController;
        [SerializeField] private ScrollRectPageIndicator _pageIndicator;

        private Vector2 _dragStartPosition;
        private MainMenuItemController _pressedController;
        private MainMenuItemController _previousController;

        /// <summary>
        /// Starts true, so no sound plays until the first active item change.
        /// </summary>
        private bool _soundPlayed = true;
        /// <summary>
        /// The pointer being followed; it is -1 until the first pointer down.
        /// </summary>
        private int _touchId = -1;

        public event Action<string> MenuItemClick;

        protected override void OnStart()
        {
            base.OnStart();

            _menuListController.ActiveItemChanged += OnActiveItemChange;
            _pageIndicator.IndicatorClicked += OnPageIndicatorClicked;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _menuListController.ActiveItemChanged -= OnActiveItemChange;
            _pageIndicator.IndicatorClicked -= OnPageIndicatorClicked;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // _delayTimer is zeroed on each active item change, so the sound plays on the first
            // frame more than one second later.
            if (!_soundPlayed && _delayTimer > _delayTime)
            {
                PlayItemSound(_menuListController.CurrentController);
                _soundPlayed = true;
                _delayTimer = 0;
            }
            else
            {
                _delayTimer += Time.deltaTime;
            }
        }

        private void OnPageIndicatorClicked(int index)
        {
            _menuListController.GoToPage(index);
        }

        private void OnActiveItemChange(MainMenuItemController item)
        {
            // Hands the scene controller to every StoreButton found under this object, on every
            // change.
            var storeBtns = GetComponentsInChildren<StoreButton>();
            foreach (var sb in storeBtns)
            {
                sb.SceneController = _sceneController;
            }
            if (_previousController != null)
            {
                _previousController.Stop();
            }

            _soundPlayed = false;
            _delayTimer = 0f;

            SetIndicator(item);
            item.Play();
            _previousController = item;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _touchId = eventData.pointerId;
            _pressedController = null;
            // Casts a 2D ray along the camera ray; a hit collider that carries a
            // MainMenuItemController becomes the tap candidate.
            var ray = _sceneController.View.HelperCam.ScreenPointToRay (eventData.position);
            var hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit.collider != null)
            {
                _pressedController = hit.collider.GetComponent<MainMenuItemController>();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_touchId != eventData.pointerId)
            {
                return;
            }
            _dragStartPosition = eventData.position;
            // Clears the tap candidate so a drag never counts as a click on pointer up.
            _pressedController = null;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_touchId != eventData.pointerId)
            {
                return;
            }
            // This is the total offset from the drag start in world units, not a per-frame delta,
            // so ShiftItems receives the full displacement on each call.
            var delta = _sceneController.View.HelperCam.ScreenToWorldPoint(eventData.position).x - _sceneController.View.HelperCam.ScreenToWorldPoint(_dragStartPosition).x;
            _menuListController.ShiftItems(delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_touchId != eventData.pointerId)
            {
                return;
            }
            var position = eventData.position;
            var delta = position.x - _dragStartPosition.x;

            // Measured in screen pixels: under 50 the list snaps back, a leftward swipe calls
            // MoveLeft and a rightward one calls MoveRight. Example: start x 400 and end x 300
            // give -100, which calls MoveLeft.
            if (Mathf.Abs(delta) < 50)
            {
                _menuListController.ArrageItems();
            }
            else if(delta < 0)
            {
                _menuListController.MoveLeft();
            }
            else
            {
                _menuListController.MoveRight();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.pointerId != _touchId)
            {
                return;
            }

            if (_pressedController == null)
            {
                return;
            }

            ActionUtils.SafeInvoke(MenuItemClick, _pressedController.Model.Info.ThemeSceneName);
            MonoSingleton<AnalyticsConrtoller>.Instance.LogScreen(_pressedController.Model.Info.ItemName);
            _pressedController.Model.SetChanged();
            AppModel.Instance.SetChanged();

            PlayItemSound(_pressedController);
        }

        private void PlayItemSound(MainMenuItemController item)
        {
			MonoSingleton<FMODWrapper>.Instance.PlaySound(item.Model.Info.Sound, false);
        }

        public void SetIndicator(MainMenuItemController item = null)
        {
            // Both the page count and the current page come from the list controller.
            _pageIndicator.TotalPages = _menuListController.Items.Count;           
            _pageIndicator.CurrentPage = _menuListController.CurrentItemIndex;
        }

        public void ShowIndicator(bool visible)
        {
            _pageIndicator.gameObject.SetActive(visible);
        }
    }
}
