using BookPainter.Domain.Configs;
using BookPainter.UI.MainMenu.Services;
using BookPainter.UI.ThemeScene.Behaviours;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Core;
using UnityEngine;
using Dbg = SyroLio.Utils.Logger;
using Image = UnityEngine.UI.Image;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BookPainter.States;
using BookPainter.UI.ThemeScene.Services;
using SyroLio.Data;
using Logger = SyroLio.Utils.Logger;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine.Profiling;
using UnityEngine.EventSystems;

namespace BookPainter.UI.ThemeScene.Commands
{
    /// <summary>
    /// Loads a theme's borders, sprites and menu items in a fixed order: FillQueue, CreateGroups,
    /// borders, sprites, then items. Each stage handles only priority 0, bumps the load bar and
    /// hands the next stage to DelayCallManager. StartResourceLoading loads the remaining items
    /// afterwards.
    /// </summary>
    public class ManagedResourcesLoadingCommand : StateCommand
    {
        /// <summary>
        /// Raised after the last priority-0 items are placed, and read when LoadItems schedules it,
        /// so subscribers must be attached by then.
        /// </summary>
        public Action ZeroPriorityLoaded;
        private PriorityQueue<string> _bordersQueue;
        private PriorityQueue<ThemeImageData> _spritesQueue;
        private PriorityQueue<ThemeSceneMenuItemModel> _menuItems;
        private float _scale;
        private bool _isFreeTheme;
        private string _themeName;
        private ThemeSceneController _controller;
        private bool priorityDataInit;
        private int contentHolderShift, itemXPos, leftSide, rightSide;

        private bool loadResourcesAllAtOnce = false;

        /// <summary>
        /// Shared by all instances. Listed sprite names are forced to the given priority, so
        /// "FarmMenuItem20" always loads in the first pass.
        /// </summary>
        private static Dictionary<string, int> forcedPriorityItems = null;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            if (forcedPriorityItems == null)
            {
                forcedPriorityItems = new Dictionary<string, int>();
                forcedPriorityItems["FarmMenuItem20"] = 0;
            }
            _controller = args[0] as ThemeSceneController;
            // args[0] must be the scene controller and args[1] a boxed bool; the unboxing cast
            // throws otherwise.
            loadResourcesAllAtOnce = (bool)args[1];
            _bordersQueue = new PriorityQueue<string>();
            _spritesQueue = new PriorityQueue<ThemeImageData>();
            _menuItems = new PriorityQueue<ThemeSceneMenuItemModel>();
            _themeName = _controller.Model.Theme.ThemeName;
            _isFreeTheme = _themeName.Equals("MapFarm");
            // Cleared because CreateGroups rebuilds the list, and AddImageToGroups searches it.
            _controller.GroupControllers.Clear();
            AppModel.Instance.CachedThemeScene = _controller.Model.Theme.ThemeName;
            CalculateScale();
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(FillQueue, 0);
        }

        private void FillQueue()
        {
            if (loadResourcesAllAtOnce)
            {
                FillQueuesWithZeroPriority();
            }
            else
            {
                FillQueues();
            }
        }

        public void StartResourceLoading()
        {
            StartCoroutine(Load());
        }

        /// <summary>
        /// Calculates proper scale which based on screen height.
        /// </summary>
        private void CalculateScale()
        {
            // Example: a holder 768 high with an OriginalResolution.y of 1536 gives a scale of
            // 0.5.
            _scale = _controller.View.ContentHolderRect.rect.height / ImageController.OriginalResolution.y;
        }

        /// <summary>
        /// Fill queue and prepare to loading
        /// </summary>
        private void FillQueues()
        {
            //sprites
            foreach (ThemeGroup group in _controller.Model.Theme.ThemeGroups)
            {
                for (int i = 0; i < group.GroupSprites.Length; i++)
                {
                    _spritesQueue.Enqueue(group.GroupSprites[i], FindPriority(group.GroupSprites[i].Position));
                }
            }

            //items
            var itemsModels = AppModel.Instance.ThemeSceneMenuItems.Where(x => x.ThemeName.Equals(_controller.Model.Theme.ThemeName)).ToArray();
            int priority = 0;
            foreach (var item in itemsModels)
            {
                if (forcedPriorityItems.ContainsKey(item.Info.ItemSpriteName))
                {
                    priority = forcedPriorityItems[item.Info.ItemSpriteName];
                }
                else
                {
                    priority = FindPriority(item.Info.ItemPosition);
                }
                _menuItems.Enqueue(item, priority);    
            }

            //borders
            for (int i = 0; i < _controller.Model.Theme.Borders.Length; i++)
            {
                // Borders are always priority 0, so every border loads in the first stage.
                _bordersQueue.Enqueue(_controller.Model.Theme.Borders[i], 0);
            }
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(CreateGroups, 0);

        }

        /// <summary>
        /// Fill queue and prepare to loading
        /// </summary>
        private void FillQueuesWithZeroPriority()
        {
            //sprites
            foreach (ThemeGroup group in _controller.Model.Theme.ThemeGroups)
            {
                for (int i = 0; i < group.GroupSprites.Length; i++)
                {
                    _spritesQueue.Enqueue(group.GroupSprites[i], 0);
                }
            }

            //items
            var itemsModels = AppModel.Instance.ThemeSceneMenuItems.Where(x => x.ThemeName.Equals(_controller.Model.Theme.ThemeName)).ToArray();
            foreach (var item in itemsModels)
            {
                _menuItems.Enqueue(item, 0);
            }

            //borders
            for (int i = 0; i < _controller.Model.Theme.Borders.Length; i++)
            {
                _bordersQueue.Enqueue(_controller.Model.Theme.Borders[i], 0);
            }
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(CreateGroups, 0);

        }

        /// <summary>
        /// Returns 0 inside the visible window and grows with distance outside it. The window is
        /// fixed on the first call from the holder offset and the canvas width. Example: with the
        /// window at 0..1024, x 1500 gives 476. With leftSide 3000, x 1000 gives (3000 - 2024) / 10
        /// = 97.
        /// </summary>
        private int FindPriority(Vector2 itemPosition)
        {
            if (!priorityDataInit)
            {
                priorityDataInit = true;
                contentHolderShift = (int)_controller.View.ContentHolderRect.localPosition.x;
                leftSide = Mathf.Abs(contentHolderShift);
                rightSide = (int)(Mathf.Abs(contentHolderShift) + _controller.View.Canvas.pixelRect.width);
            }
            // Uses the absolute x, so a negative position is measured as if it were positive.
            itemXPos = (int)Mathf.Abs(itemPosition.x);

            if (itemXPos > rightSide)
            {
                return itemXPos - rightSide;
            }

            if (itemXPos + 1024 < leftSide)
            {
                return (leftSide - (itemXPos + 1024)) / 10;
            }
            return 0;
        }

        private void LoadZeroPriority()
        {
            do
            {
                // Dequeue runs before any check, so at least one border must be queued. The loop
                // stops at the first non-zero priority.
                LoadAndPlaceBorder(_bordersQueue.Dequeue());

            } while (_bordersQueue.GetNextPriority() == 0 && _bordersQueue.Count != 0);
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(LoadSprites, 0);
        }

        private void LoadSprites()
        {
            do
            {
                // As with borders, at least one sprite must be queued; only LoadItems guards
                // against an empty queue.
                LoadAndPlaceSprite(_spritesQueue.Dequeue());

            } while (_spritesQueue.GetNextPriority() == 0 && _spritesQueue.Count != 0);
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(LoadItems, 0);
        }

        private void LoadItems()
        {
            if (_menuItems.Count != 0)
            {
                do
                {
                    LoadAndPlaceItem(_menuItems.Dequeue());

                } while (_menuItems.GetNextPriority() == 0 && _menuItems.Count != 0);
            }
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(ZeroPriorityLoaded, 0);
        }

        private IEnumerator Load()
        {
            if (gameObject == null)
            {
                yield break;
            }
            // Each frame places at most one border, one sprite and one item. The null checks skip
            // queues that run out earlier.
            while (_bordersQueue.Count != 0 || _spritesQueue.Count != 0 || _menuItems.Count != 0)
            {
                // A stopped command exits without calling FinishCommand.
                if (!IsRunning)
                {
                    yield break;
                }
                string borderInfo = _bordersQueue.Dequeue();
                if (borderInfo != null)
                {
                    LoadAndPlaceBorder(borderInfo);
                }

                ThemeImageData spriteInfo = _spritesQueue.Dequeue();
                if (spriteInfo != null)
                {
                    LoadAndPlaceSprite(spriteInfo);
                }

                ThemeSceneMenuItemModel itemInfo = _menuItems.Dequeue();
                if (itemInfo != null)
                {
                    LoadAndPlaceItem(itemInfo);
                }
                yield return null;
            }
            FinishCommand();
        }

        /// <summary>
        /// Loads texture by its file name from a border folder,
        /// then a method initiates a border and put it on position.
        /// </summary>
        /// <param name="borderName">Border sprite name.</param>
        private void LoadAndPlaceBorder(string borderName)
        {

            Sprite contaninedSprite = AppModel.Instance.ThemeBorderImages.FirstOrDefault(s => s.name == borderName);
            // The border number is the first run of digits in the name, e.g. "Border3" gives 3. A
            // name without digits makes int.Parse throw.
            int borderNum = int.Parse(Regex.Match(borderName, @"\d+").Value);
            if (contaninedSprite == null)
            {
                contaninedSprite = BookPainter.States.SaveTexturesCommand.LoadSpriteFromStreaming("ThemeImages/", borderName);
                // New sprites are registered for unloading and cached in AppModel, so later loads
                // reuse them.
                PatchManager.instance.AddTextureToUnload(contaninedSprite);
                AppModel.Instance.ThemeBorderImages.Add(contaninedSprite);
            }

            Image border = UnityUIUtil.CreateImage(_controller.View.BorderHolderRect, borderName);
            border.sprite = contaninedSprite;
            border.name = borderName;
            border.color = Color.black;
            //mmm, i don't know why, but the borders are different width and this coefficient helps to set them proper sizes
            float coeff = 1.2512316f;
            UnityUIUtil.SetZeroPivot(border.rectTransform);
            UnityUIUtil.SetZeroAnchors(border.rectTransform);
            UnityUIUtil.SetMultipliedNativeSize(border, _scale * coeff);
            // Borders are tiled left to right, 406 units apart before scaling, and border 1 sits
            // at x 0. Example: with scale 0.5, border 3 lands at 2 * 406 * 0.5 * 1.2512316, about
            // 508.
            border.rectTransform.anchoredPosition = new Vector2((borderNum - 1) * 406 * _scale * coeff, 0);

            _controller.View.BorderImages.Add(border);
        }

        /// <summary>
        /// Loads and places item on its position.
        /// </summary>
        /// <param name="itemModel">Information about item.</param>
        private void LoadAndPlaceItem(ThemeSceneMenuItemModel itemModel)
        {
            Texture2D _atlas;

            // On low-level devices atlases are halved, or quartered when the larger side exceeds
            // 800. Example: 1024x512 becomes 256x128.
            int divider = 2;
            if (!string.IsNullOrEmpty(itemModel.AtlasUrl))
            {
                if (!AppModel.Instance.AtlasesDictionary.TryGetValue(itemModel.AtlasUrl, out _atlas))
                {
                    SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, itemModel.AtlasUrl, FilterMode.Bilinear, out _atlas);
                    if (PatchManager.isLowLevelDevice)
                    {
                        int maxDim = Mathf.Max(_atlas.width, _atlas.height);
                        if (maxDim > 800)
                            divider = 4;
                        TextureScaler.Bilinear(_atlas, _atlas.width / divider, _atlas.height / divider);
                    }
                    // Cached under its URL, so later items sharing the atlas skip loading and
                    // scaling.
                    AppModel.Instance.AtlasesDictionary.Add(itemModel.AtlasUrl, _atlas);
                }
            }
            else if (!AppModel.Instance.AtlasesDictionary.TryGetValue(itemModel.DefaultAtlasUrl, out _atlas))
            {
                SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.StreamingAssets, itemModel.DefaultAtlasUrl, FilterMode.Bilinear, out _atlas);
                if (PatchManager.isLowLevelDevice)
                {
                    int maxDim = Mathf.Max(_atlas.width, _atlas.height);
                    if (maxDim > 800)
                        divider = 4;
                    TextureScaler.Bilinear(_atlas, _atlas.width / divider, _atlas.height / divider);
                }
                AppModel.Instance.AtlasesDictionary.Add(itemModel.DefaultAtlasUrl, _atlas);
            }


            ThemeSceneMenuItemController menuItemController =
                ThemeSceneMenuItemController.Create(_controller, itemModel, _atlas);
            _controller.View.MenuItems.Add(menuItemController);
        }

        /// <summary>
        /// Loads and places sprite on its position.
        /// </summary>
        /// <param name="item">Information about sprite.</param>
        private void LoadAndPlaceSprite(ThemeImageData item)
        {
            // Sprite infos are reused by texture name across loads; a cached texture has already
            // been scaled.
            ThemeSpriteInfo info = AppModel.Instance.ThemeSpritePieces.FirstOrDefault(x => x.Texture.name == item.Name);
            if (info == null)
            {
                Texture2D texture;
                // Saved textures from Documents are never halved; only StreamingAssets originals
                // are halved on low-level devices.
                if (item.IsSaved)
                {
                    SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.Documents, item.Path, FilterMode.Point, out texture);
                }
                else
                {
                    SaveTexturesCommand.LoadTexture(SyroLio.Data.StorageType.StreamingAssets, item.Path, FilterMode.Point, out texture);
                    if (PatchManager.isLowLevelDevice)
                    {
                        TextureScaler.Bilinear(texture, texture.width / 2, texture.height / 2);
                    }
                }
                // The name is what the cache lookup and the group matching compare against.
                texture.name = item.Name;
                info = new ThemeSpriteInfo(texture, item.Position, item.GroupColor, item);
                AppModel.Instance.ThemeSpritePieces.Add(info);
            }

            Image pieceImage = UnityUIUtil.CreateImage(_controller.View.SpritesHolderRect, info.Texture.name);
            pieceImage.sprite = info.Sprite;
            if (PatchManager.isLowLevelDevice)
                pieceImage.transform.localScale = new Vector3(2.0025f, 2.0f, 2.0f);
            pieceImage.name = item.Name;
            UnityUIUtil.SetZeroPivot(pieceImage.rectTransform);
            UnityUIUtil.SetZeroAnchors(pieceImage.rectTransform);
            UnityUIUtil.SetMultipliedNativeSize(pieceImage, _scale);
            // Positions are in original-resolution units and are scaled like the size.
            pieceImage.rectTransform.anchoredPosition = info.Position * _scale;

            ThemeImageController pieceController = pieceImage.gameObject.AddComponent<ThemeImageController>();
            pieceController.SpriteInfo = info;
            pieceController.CalculatePosition(_controller);

            // Requires CreateGroups to have run, which the stage order guarantees.
            AddImageToGroups(pieceController, info);

            _controller.View.ThemeImagePeaces.Add(pieceController);
        }


        /// <summary>
        /// Crates group containers for theme images.
        /// </summary>
        private void CreateGroups()
        {
            foreach (ThemeGroup group in _controller.Model.Theme.ThemeGroups)
            {
                GameObject container = new GameObject();
                RectTransform rect = container.AddComponent<RectTransform>();
                ThemeGroupController groupController = container.AddComponent<ThemeGroupController>();
                container.transform.SetParent(_controller.View.SpritesHolderRect, false);
                UnityUIUtil.SetZeroPivot(rect);
                UnityUIUtil.SetZeroAnchors(rect);
                container.transform.position = Vector2.zero;
                groupController.SceneController = _controller;
                ThemeGroupModel model = new ThemeGroupModel(_controller.Model.Theme.ThemeName, group);
                groupController.Model = model;
                _controller.GroupControllers.Add(groupController);
            }
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(LoadZeroPriority, 0);
        }

        /// <summary>
        /// Adds theme image to its group.
        /// </summary>
        /// <param name="image"></param>
        private void AddImageToGroups(ThemeImageController image, ThemeSpriteInfo info)
        {
            foreach (ThemeGroupController groupController in _controller.GroupControllers)
            {
                // An image joins only the first group listing its name. Reparenting keeps its
                // world position.
                if (groupController.Model.Info.GroupSprites.Any(x => x.Name.Equals(info.Texture.name)))
                {
                    groupController.GroupImages.Add(image);
                    image.transform.SetParent(groupController.gameObject.transform, true);
                    break;
                }
            }

        }
    }
}
