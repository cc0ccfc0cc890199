/*
 * Loads the textures for the current painting scene into the controller's model and then lifts the
 * loading fader. OnStart bumps the load bar and defers StartLogic. StartLogic picks between a
 * scene previously saved as XML in Documents and a fresh scene taken from AppConfig. Both paths
 * place the border image and fill Model.SceneTextures, and they finish the command before
 * StartLogic bumps the load bar again and defers the fade-in.
 */
using System.IO;
using BookPainter.Domain.Configs;
using BookPainter.UI.Components;
using BookPainter.UI.Game.Domain;
using BookPainter.States;
using System.Linq;
using SyroLio.Core;
using SyroLio.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Game.Commands
{
    public sealed class LoadSceneResourcesCommand : StateCommand
    {
        /// <summary>
        /// Set by IsSavedScene to show whether a saved scene file was found for the current scene.
        /// </summary>
        public bool IsSaved = false;

        private PaintingSceneData _scene;

        private GameSceneController _controller;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _controller = args[ 0 ] as GameSceneController;

            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(StartLogic); 
        }

        private void StartLogic()
        {
            if (IsSavedScene())
            {
                // A saved scene is stored as its own PaintingScenesConfig holding a single scene,
                // so Scenes[0] is that scene.
                _controller.Model.SceneConfig = Config<PaintingScenesConfig, SyroLio.Data.Serialization.XmlSerializationPolicy>.Load(StorageType.Documents, _controller.Model.CurrentSceneName + ".xml");
                _scene = _controller.Model.SceneConfig.Scenes[ 0 ];
                LoadSavedScene();
            }
            else
            {
                _controller.Model.SceneConfig = new PaintingScenesConfig();
                // First throws if AppConfig has no scene whose SceneName matches CurrentSceneName.
                _scene = AppConfig.PaintingScenesConfig.Scenes.First( x => x.SceneName.Equals(_controller.Model.CurrentSceneName ));
                // A fresh scene is wrapped in a one-element config, giving both paths the same
                // shape for later saving, where Scenes[0] is read back.
                _controller.Model.SceneConfig.Scenes = new[] { _scene };
                LoadBorderTexture();
                // The border is loaded before the images here, matching LoadSavedScene, which
                // loads it first itself.
                LoadBuildedScene();
            }
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(RemoveFader); 
        }

        private void RemoveFader()
        {
            ScreenFaderController.Instance.FadeIn(); 
        }

        /// <summary>
        /// Checks for "&lt;CurrentSceneName&gt;.xml" in Documents storage and caches the result in
        /// IsSaved.
        /// </summary>
        private bool IsSavedScene()
        {
            IsSaved = Config<PaintingScenesConfig, SyroLio.Data.Serialization.XmlSerializationPolicy>.IsExists(StorageType.Documents, _controller.Model.CurrentSceneName + ".xml");
            return IsSaved;
        }

        private bool IsBuilded()
        {
            return true;
        }

        /// <summary>
        /// Builds a SceneSpriteInfo for every scene image, names each texture after its image, and
        /// raises Model.IsUsedForAnimations if any image is marked for animation.
        /// </summary>
        private void LoadBuildedScene()
        {
            if (!IsBuilded())
            {
                foreach (var image in _scene.Images)
                {
                    Texture2D imageTexture;
                    var relativePath = Path.Combine(_controller.Model.ThemeSceneName, _controller.Model.CurrentSceneName);
                    var sceneThemePath = SaveTexturesCommand.FormUrl(StorageType.Documents, relativePath, Path.GetFileNameWithoutExtension(image.Path));
                    image.IsSaved = true;
                    image.Path = sceneThemePath;
                    SaveTexturesCommand.LoadTexture(StorageType.Documents, sceneThemePath, FilterMode.Bilinear, out imageTexture);
                    imageTexture.name = image.Name;
                    _controller.Model.SceneTextures.Add(new SceneSpriteInfo(imageTexture, image));
                    if(image.IsUsedForAnimation)
                    {
                        _controller.Model.IsUsedForAnimations = true;   
                    }
                }
            }
            else
            {
                foreach (var image in _scene.Images)
                {
                    Texture2D imageTexture;
                    // Unsaved scene images are read from StreamingAssets using the path stored in
                    // the scene config.
                    SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, image.Path, FilterMode.Bilinear, out imageTexture);
                    imageTexture.name = image.Name;
                    _controller.Model.SceneTextures.Add(new SceneSpriteInfo(imageTexture, image));
                    if (image.IsUsedForAnimation)
                    {
                        _controller.Model.IsUsedForAnimations = true;
                    }
                }
            }
            // The command is reported finished here, before StartLogic goes on to bump the load
            // bar and schedule the fade-in.
            FinishCommand(true);
        }

        /// <summary>
        /// Restores a saved scene. Images flagged IsSaved come from Documents, along with an
        /// optional preview texture when StatisticPath is set. Other images come from
        /// StreamingAssets.
        /// </summary>
        private void LoadSavedScene()
        {
            LoadBorderTexture();
            foreach (var image in _scene.Images)
            {
                Texture2D imageTexture = null;
                Texture2D preview = null;
                if (image.IsSaved)
                {
                    SaveTexturesCommand.LoadTexture(StorageType.Documents, image.Path, FilterMode.Bilinear, out imageTexture);
                    if (!string.IsNullOrEmpty(image.StatisticPath))
                    {
                        // The preview stays null when StatisticPath is empty, and SceneSpriteInfo
                        // receives that null.
                        SaveTexturesCommand.LoadTexture(StorageType.Documents, image.StatisticPath, FilterMode.Bilinear, out preview);
                    }
                }
                else
                {
                    if (!IsBuilded())
                    {
                        var relativePath = Path.Combine(_controller.Model.ThemeSceneName, _controller.Model.CurrentSceneName);
                        var sceneThemePath = SaveTexturesCommand.FormUrl(StorageType.Documents, relativePath, Path.GetFileNameWithoutExtension(image.Path));
                        image.Path = sceneThemePath;
                        image.IsSaved = true;
                        SaveTexturesCommand.LoadTexture(StorageType.Documents, sceneThemePath, FilterMode.Bilinear, out imageTexture);
                    }
                    else
                    {
                        SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, image.Path, FilterMode.Bilinear, out imageTexture);
                    }
                }
                // imageTexture must have been produced by one of the LoadTexture calls above, or
                // this line fails on null.
                imageTexture.name = image.Name;
                _controller.Model.SceneTextures.Add(new SceneSpriteInfo(imageTexture, image, preview));
                if (image.IsUsedForAnimation)
                {
                    _controller.Model.IsUsedForAnimations = true;
                }
            }
            FinishCommand(true);
        }

        /// <summary>
        /// Loads "BorderImages/&lt;scene&gt;.png" from StreamingAssets into Model.BorderTexture,
        /// then creates a black-tinted UI image of it under PaintArea, centred on that area.
        /// </summary>
        private void LoadBorderTexture()
        {
            SaveTexturesCommand.LoadTexture(StorageType.StreamingAssets, "BorderImages/" + _controller.Model.CurrentSceneName + ".png", FilterMode.Bilinear, out _controller.Model.BorderTexture);
            // The filter mode is switched to trilinear after loading, overriding the bilinear mode
            // passed to LoadTexture.
            _controller.Model.BorderTexture.filterMode = FilterMode.Trilinear;
            // Centring offset: for a 1000x800 paint area and an 880x640 texture, (1000-880)/2 = 60
            // and (800-640)/2 = 80, so the offset is (60, 80, 0).
            var newSpriteWorldPos = new Vector3(
                Mathf.RoundToInt((_controller.View.PaintArea.rect.width - _controller.Model.BorderTexture.width) / 2f),
                Mathf.RoundToInt((_controller.View.PaintArea.rect.height - _controller.Model.BorderTexture.height) / 2f),
                0f);
            var image = UnityUIUtil.CreateImage(_controller.View.PaintArea, _controller.Model.BorderTexture.name);
            image.sprite = Sprite.Create(_controller.Model.BorderTexture, new Rect(0, 0, _controller.Model.BorderTexture.width, _controller.Model.BorderTexture.height), Vector2.zero, 100);
            image.name = _controller.Model.BorderTexture.name;
            image.color = Color.black;
            // With pivot and anchors at zero and native size set, the offset added below moves the
            // image's bottom-left corner to the centring position.
            image.rectTransform.SetZeroPivot();
            image.rectTransform.SetZeroAnchors();
            image.SetNativeSize();
            image.rectTransform.localPosition += newSpriteWorldPos;

            // Stored on the view so later commands can find the picture's on-screen rect.
            _controller.View.BorderImage = image;
        }
    }
}
