/*
 * Handles presses on the theme scene. A pointer down either records the pressed menu item or
 * starts drawing in the group whose opaque pixel lies under the touch. A pointer up stops drawing,
 * resolves a menu click and schedules saving. Menu items are hit-tested first with a 2D physics
 * raycast, and groups only after that by per-pixel alpha. The current group, the pressed item and
 * the last activated item persist in fields across presses, and saving runs as a coroutine started
 * by name on release and stopped by name on the next press, so a new press cancels a pending save.
 */
using System;
using System.Collections;
using BookPainter.Domain.Configs;
using BookPainter.States;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.ThemeScene.Behaviours;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Services;
using System.Linq;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using Logger = SyroLio.Utils.Logger;
using Random = UnityEngine.Random;

namespace BookPainter.UI.ThemeScene.Commands
{

    public sealed class DetectPressCommand : StateCommand, IPointerDownHandler, IPointerUpHandler
    {
        private ThemeSceneController _sceneContrroller;
        private TouchController _touchController;

        /// <summary>
        /// Group currently being drawn in; it stays set after release, so the next press on a
        /// different group stops it before the new one starts.
        /// </summary>
        private ThemeGroupController _currentGroup;
        /// <summary>
        /// _pressedMenuItem is the item under the pointer at press time, and a release counts as a
        /// click only on that same item; _prevActiveItem is the last item activated by a click.
        /// </summary>
        private ThemeSceneMenuItemController _pressedMenuItem, _prevActiveItem;
        /// <summary>
        /// Set when a save pass wrote at least one texture, and cleared once the main menu state
        /// has been saved.
        /// </summary>
        private bool _shouldSave;

        public event Action<ThemeSceneMenuItemController> ThemeSceneMenuItemClick;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Expects args[0] to be the ThemeSceneController; the added TouchController supplies
            // the last touch position, id and touched state used below.
            _sceneContrroller = args[0] as ThemeSceneController;
            _sceneContrroller.View.Pallet.Hide();
            _touchController = gameObject.AddComponent<TouchController>();
            _sceneContrroller.View.Pallet.PalleteItemClick += OnPalletButtonClick;
        }

        protected override void OnReleaseResources()
        {
            _sceneContrroller.View.Pallet.PalleteItemClick -= OnPalletButtonClick;
        }

        private void OnPalletButtonClick()
        {
            // Before any group has been pressed, a palette button falls back to the first group,
            // so GroupControllers needs at least one entry.
            if (_currentGroup == null)
            {
                _sceneContrroller.View.Pallet.Init(_sceneContrroller.GroupControllers[0]);
            }
        }

        /// <summary>
        /// In this method detecting whether or not user has pressed any sprite.
        /// Coz of transparency, for each image we need to check is there was a collision.
        /// As soon as we receive the id of sprite, we can start the process of drawing.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Where pressure is reported, a press harder than a tenth of the maximum is ignored;
            // for a maximum of 6.0, any pressure above 0.6 returns before any other step.
            if (Input.touchPressureSupported)
            {
                Touch firstTouch = Input.GetTouch(0);
                if (firstTouch.pressure > firstTouch.maximumPossiblePressure * 0.1f)
                {
                    return;
                }
            }
            // Hides the home button, freezes scrolling while pressing and cancels a pending save,
            // so textures are not written mid-stroke.
            SetUIActive(false);
		    StopCoroutine("SaveChangedTextures");
            Vector3 touchPosition = _touchController.LastTouchPosition;
            // Menu items take priority: a hit here only records the item, and the click is decided
            // on pointer up.
            ThemeSceneMenuItemController clickedMenuItem = GetClickedMenuItem(touchPosition);
            if (clickedMenuItem != null)
            {
                _pressedMenuItem = clickedMenuItem;
                return;
            }
            ThemeGroupController clickedGroupController = GetClickedGroup(touchPosition);
            if (clickedGroupController != null)
            {
                if (_currentGroup != null && _currentGroup != clickedGroupController)
                {
                    _currentGroup.StopDrawing();
                }
                clickedGroupController.StartDrawing(_touchController, _touchController.LastID);
                _sceneContrroller.View.Pallet.Init(clickedGroupController);
                _currentGroup = clickedGroupController;
                return;
            }

        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetUIActive(true);
            if (_currentGroup != null)
            {
                _currentGroup.StopDrawing();
            }
            Vector3 touchPosition = _touchController.LastTouchPosition;
            ThemeSceneMenuItemController clickedMenuItem = GetClickedMenuItem(touchPosition);
            // A click needs press and release on the same item: the first click activates it and
            // deactivates the previous one, and a click on an already active item raises
            // ThemeSceneMenuItemClick.
            if (clickedMenuItem != null && _pressedMenuItem == clickedMenuItem)
            {
                if (clickedMenuItem.IsActive)
                {
                    ActionUtils.SafeInvoke(ThemeSceneMenuItemClick, clickedMenuItem);
                }
                else
                {
                    if (_prevActiveItem != null)
                    {
                        _prevActiveItem.Disactive();
                    }
                    clickedMenuItem.Activate();
                    _prevActiveItem = clickedMenuItem;
                }
            }
            else
            {
                // Releasing anywhere else deactivates the last activated item, though it stays
                // recorded.
                if (_prevActiveItem != null)
                {
                    _prevActiveItem.Disactive();
                }
            }
            StartCoroutine("SaveChangedTextures");
        }

        private IEnumerator SaveChangedTextures()
        {
            // Waits 0.2 s after release, then visits every image of every group in order; if a
            // touch is active when an image comes up, it waits 0.5 s once before checking that
            // image.
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < _sceneContrroller.GroupControllers.Count; i++)
            {
                ThemeGroupController controller = _sceneContrroller.GroupControllers[i];
                for (int j = 0; j < controller.GroupImages.Count; j++)
                {
                    ThemeImageController image = controller.GroupImages[j];
                    if (_touchController.IsTouched)
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
                    if (image.SpriteInfo.IsChanged)
                    {
                        // Writes the changed texture to Documents storage, records the returned
                        // path, marks it saved and commits, then pauses 0.2 s before the next
                        // image.
                        image.SpriteInfo.Info.Path = SaveTexturesCommand.SaveTexture(image.SpriteInfo.Texture, SyroLio.Data.StorageType.Documents, 
                            _sceneContrroller.Model.Theme.ThemeName + 1, image.SpriteInfo.Texture.name);
                        image.SpriteInfo.Info.IsSaved = true;
                        image.SpriteInfo.Commit();
                        _shouldSave = true;

                        yield return new WaitForSeconds(0.2f);
                    }

                }

            }

            //activate theme in main menu
            if (_shouldSave)
            {
                _shouldSave = false;
                // First throws if no main menu item has this theme's scene name; otherwise the
                // item is opened and the app model is saved.
                var menu = AppModel.Instance.MainMenuItems.First(x => x.Info.ThemeSceneName == _sceneContrroller.Model.Theme.ThemeName);
                menu.State = MainMenuItemState.Opened;
                AppModel.Instance.Save();
            }
        }

        private void SetUIActive(bool active)
        {
            _sceneContrroller.View.HomeButton.gameObject.SetActive(active);
            _sceneContrroller.View.ScrollRect.enabled = active;
        }

        private Vector2 FindPressPosition(Vector2 pos)
        {
            Vector2 result = new Vector2(pos.x, pos.y);
            return result;
        }

        private ThemeSceneMenuItemController GetClickedMenuItem(Vector3 position)
        {
            Ray ray = _sceneContrroller.View.MainCamera.ScreenPointToRay(position);
            // Casts up to 100 units along the camera ray; GetComponentInParent lets a collider on
            // a child object resolve to its menu item.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 100);
            if (hit.collider == null)
            {
                return null;
            }
            GameObject itemGO = hit.collider.gameObject;
            return itemGO.GetComponentInParent<ThemeSceneMenuItemController>();
        }

        private ThemeGroupController GetClickedGroup(Vector3 position)
        {
            // Returns the first group, in GroupControllers order, that owns any image with an
            // opaque pixel at the position.
            foreach (ThemeGroupController controller in _sceneContrroller.GroupControllers)
            {
                foreach (ThemeImageController image in controller.GroupImages)
                {
                    if (ContainsTouch(image, position))
                    {
                        return controller;
                    }
                }
            }
            return null;
        }

        private bool ContainsTouch(ImageController image, Vector3 position)
        {
            // Converts the screen position to texel coordinates and rejects points outside the
            // texture.
            Vector2 p = image.GetImagePosition(position);
            if (p.x < 0 || p.y < 0 || p.x > image.TexWidth || p.y > image.TexHeight)
            {
                return false;
            }
            int pX = (int) p.x;
            int pY = (int) p.y;
            Color pixel = image.GetPixel(pX, pY);
            // Only fully opaque pixels count: alpha 1 hits, while alpha 0.5 gives |0.5 - 1| = 0.5,
            // which is not below epsilon, so transparent and antialiased edges fall through to the
            // next image.
            if (Math.Abs(pixel.a - 1) < Mathf.Epsilon)
            {
                return true;
            }
          
            return false;
        }
    }
}
