/*
 * Drives one main menu card bound to a MenuItemModel. Create instantiates the card's prefab from
 * Resources and assigns the model. OnApplyModel collects the child animation controllers and sets
 * the label. OnModelChanged shows the buttons for the item's state, loads the background texture
 * and hands each animation controller its atlas. Animations play one at a time: when one finishes,
 * the next in _animsToPlay starts, wrapping to the first, as long as Play has set
 * _isAnimationActive and neither Stop nor OnDisable has cleared it.
 */
using SyroLio.UI.Atlas;
using SyroLio.UnityCommon;
using BookPainter.Domain.Configs;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.ThemeScene.Domain;
using BookPainter.States;
using SyroLio.Data;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using System.Collections.Generic;
using System.Linq;
using System;

namespace BookPainter.UI.MainMenu.Components
{
    public class MainMenuItemController : MGComponentWithModel<MenuItemModel>
    {
        private const string PrefabsFolder = "MainMenu/Components/";

        [SerializeField] private SpriteRenderer _backGround;
        [SerializeField] private Text _label;
        [SerializeField] private GameObject _animationHolder;
        [SerializeField] private GameObject _startButton;
        [SerializeField] private GameObject _continueButton;
        [SerializeField] private GameObject _unlockButton;
        [SerializeField] private Image _fade;

        // Animation Variables
        private Texture2D _bgTexture;
        /// <summary>
        /// The controller currently holding the OnAnimationFinished handler; Stop and
        /// PlayAnimations unsubscribe it before moving on.
        /// </summary>
        private ItemAnimationController _activeAnimationController;
        private List<ItemAnimationController> _animControllers = new List<ItemAnimationController>();
        /// <summary>
        /// The subset of _animControllers whose theme scene item has a non-empty AtlasUrl; only
        /// these take part in the play cycle.
        /// </summary>
        private List<ItemAnimationController> _animsToPlay = new List<ItemAnimationController>();

        /// <summary>
        /// Records that the card should be animating, so OnModelChanged can restart playback after
        /// rebuilding _animsToPlay.
        /// </summary>
        private bool _isAnimationActive;

        /// <summary>
        /// Returns null for a null model; otherwise it loads the prefab named by the model.
        /// </summary>
        public static MainMenuItemController Create(MenuItemModel model)
        {
            if (model == null)
            {
                return null;
            }
            ProfilerUtils.Log("MainMenuItemController.Create: " + PrefabsFolder + model.PrefabName);

            var prefab = Resources.Load<GameObject>(PrefabsFolder + model.PrefabName);
            var controller = UnityEngine.Object.Instantiate(prefab).GetComponent<MainMenuItemController>();
            controller.Model = model;
            return controller;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            Stop();

            // _bgTexture is created by LoadTexture in OnModelChanged and belongs to this card, so
            // it is destroyed with the card.
            if (_bgTexture != null)
            {
                UnityEngine.Object.Destroy(_bgTexture);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Cleared before Stop so a finishing animation can't chain to the next one while the
            // card is disabled.
            _isAnimationActive = false;

            Stop();
        }

        protected override void OnApplyModel(MenuItemModel model)
        {
            base.OnApplyModel(model);

            if (model == null)
            {
                return;
            }
            
            // Collected again on each model apply; AssignTextures looks controllers up here by
            // GameObject name.
            _animControllers = gameObject.GetComponentsInChildren<ItemAnimationController>().ToList();
            _label.text = model.Info.ItemName;
            _label.color = model.Info.LabelColor;
        }

        public void Play()
        {
            // Set even when nothing can play yet, so that OnModelChanged calls Play again once
            // _animsToPlay is filled.
            _isAnimationActive = true;

            if (_animationHolder.activeSelf && _animsToPlay.Count != 0)
            {
                PlayAnimations(0);
            }
        }

        public void Stop()
        {
            _isAnimationActive = false;

            if (_activeAnimationController != null)
            {
                _activeAnimationController.Stop();
                _activeAnimationController.AnimationFinished -= OnAnimationFinished;
            }
        }

        private void AssignTextures()
        {
            var paintingScene = "";
            // Rebuilt from scratch on every model change.
            _animsToPlay.Clear();
            for (int j = 0; j < Model.Info.AssociatedThemeSceneItems.Length; j++)
            {
                      // For each associated name, this finds the theme named by
                      // Model.ThemeSceneName, then its menu item whose AttachedAnimation matches,
                      // then that item's first painting scene. Each First call throws
                      // InvalidOperationException when nothing matches.
                      paintingScene = AppModel.Instance.Themes.First(t => t.ThemeName.Equals(Model.ThemeSceneName)).ThemeMenuItems.First(it => it.AttachedAnimation.Equals(Model.Info.AssociatedThemeSceneItems[j])).PaintingScenes[0];
               
            // Finds the theme scene item with the same first painting scene, and then the child
            // animation controller named after the associated item.
            var themeSceneItem = AppModel.Instance.ThemeSceneMenuItems.First(x => x.Info.PaintingScenes[0].Equals(paintingScene)); 
            var controller = _animControllers.First(x => x.name.Equals(Model.Info.AssociatedThemeSceneItems[j]));
            
            Texture2D texture;

            if (!string.IsNullOrEmpty(themeSceneItem.AtlasUrl))
            {
                // AtlasesDictionary is shared through AppModel, so each atlas URL is loaded once
                // and reused by every card.
                if (!AppModel.Instance.AtlasesDictionary.TryGetValue(themeSceneItem.AtlasUrl, out texture))
                {
                    SaveTexturesCommand.LoadTexture(StorageType.Documents, themeSceneItem.AtlasUrl, FilterMode.Bilinear, out texture);
                    AppModel.Instance.AtlasesDictionary.Add(themeSceneItem.AtlasUrl, texture);
                }

    
                // Only items with a non-empty AtlasUrl join the play cycle. Items on the default
                // atlas still receive their atlas below but are not played.
                _animsToPlay.Add(controller);
            }
            else
            {
                // Falls back to the default atlas, read from StreamingAssets instead of Documents.
                if (!AppModel.Instance.AtlasesDictionary.TryGetValue(themeSceneItem.DefaultAtlasUrl, out texture))
                {
                    SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, themeSceneItem.DefaultAtlasUrl, FilterMode.Bilinear, out texture);
                    AppModel.Instance.AtlasesDictionary.Add(themeSceneItem.DefaultAtlasUrl, texture);
                }
            }
                ProfilerUtils.Log("animationController - "+paintingScene + " | " + texture);
                controller.SetAtlas(texture);
            }
        }

        protected override void OnModelChanged(MenuItemModel model)
        {
            if (model == null)
            {
                return;
            }

            // Each of these states shows exactly one of the three buttons, and the fade overlay
            // appears only on locked items.
            _startButton.SetActive(model.State == MainMenuItemState.FirtstUsed);
            _continueButton.SetActive(model.State == MainMenuItemState.Opened);
            _unlockButton.SetActive(model.State == MainMenuItemState.Locked);
            _fade.gameObject.SetActive(model.State == MainMenuItemState.Locked);

            // A non-empty BGUrl is what turns on the animation holder.
            var isAnimating = !string.IsNullOrEmpty(model.BGUrl);
            _animationHolder.SetActive(isAnimating);

            // The background loads only when BGUrl is set and the state is not FirtstUsed. The old
            // texture is destroyed first so a reload doesn't leave one behind.
            if (model.State != MainMenuItemState.FirtstUsed && !string.IsNullOrEmpty(model.BGUrl))
            {
                if (_bgTexture != null)
                {
                    UnityEngine.Object.Destroy(_bgTexture);
                }
                SaveTexturesCommand.LoadTexture(StorageType.Documents, model.BGUrl, FilterMode.Bilinear, out _bgTexture);
                // Pivot at the centre.
                _backGround.sprite = UnityUIUtil.CreateSprite(_bgTexture, Vector2.one * 0.5f);
            }

            if (isAnimating)
            {
                AssignTextures();
            }

            if (_isAnimationActive)
            {
                Play();
            }
        }

        private void PlayAnimations(int itemIndex)
        {
            // Stops and unsubscribes the previous controller, so at most one controller plays and
            // is subscribed at a time.
            if (_activeAnimationController != null)
            {
                _activeAnimationController.Stop();
                _activeAnimationController.AnimationFinished -= OnAnimationFinished;
            }

            _activeAnimationController = _animsToPlay[itemIndex];
            // Passes a random value between 2 and 4.5 to each run.
            _animsToPlay[itemIndex].PlayAnimations(UnityEngine.Random.Range(2f, 4.5f));
            _animsToPlay[itemIndex].AnimationFinished += OnAnimationFinished;
        }

        private void OnAnimationFinished(ItemAnimationController controller)
        {
            // Unsubscribes first; PlayAnimations subscribes again only when the cycle continues.
            controller.AnimationFinished -= OnAnimationFinished;
            if (_isAnimationActive)
            {
                // Wraps past the end. Example: with 3 items, finishing index 2 gives 3, which
                // equals Count and becomes 0. A controller no longer in the list gives -1 + 1 = 0.
                var index = _animsToPlay.IndexOf(controller) + 1;
                index = index == _animsToPlay.Count ? 0 : index;
                PlayAnimations(index);
            }        
        }
       
        public GameObject GetUnlockButton()
        {
            return _unlockButton;
        }
    }
}
