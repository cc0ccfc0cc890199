/*
 * Saves a painting scene when the user leaves it. It first adds color statistics to the scene
 * config and the app model, then writes the scene XML and queues changed sprite and statistic
 * textures as PNG files. For animated scenes it repacks an atlas when needed and caches it, then
 * writes the queued PNGs on a worker thread. Scheduled updates poll the inherited completion flag
 * and finish the command once the writes are done. Releasing resources destroys the scene's
 * textures and saves the app model.
 */
namespace BookPainter.States
{
    using UI.Components;
    using Domain.Configs;
    using SyroLio.Data;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UI;
    using UI.Game;
    using UI.Game.Domain;
    using UI.MainMenu.Domain;
    using UI.ThemeScene.Domain;
    using UnityEngine;
    using UnityEngine.UI;

    public class SaveAndReleasePaintingSceneResources : SaveTexturesCommand
    {
        /// <summary>
        /// Unlike the other fields, _texturesToSave is filled with keys made of a full file path
        /// and values holding the texture to encode there.
        /// </summary>
        private bool _isStatisticSaved;
        private bool _isSpritesSaved;
        private Dictionary<string, Texture2D> _texturesToSave = new Dictionary<string, Texture2D>();
        private GameSceneModel _model;
        private bool _isColoredAtlas;

        public event Action ModelSaved;
        
        public SaveAndReleasePaintingSceneResources()
            : base()
        {
        }

        /// <summary>
        /// args[0] must be the GameSceneModel to save; any other type leaves _model null.
        /// </summary>
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _model = args[0] as GameSceneModel;
            
            ScreenFaderController.Instance.IncreaseLoadBar();
            DelayCallManager.Instance.DelayMethodCall(() =>
            {
                StartLogic();
            }, 0);
        }
        /// <summary>
        /// The order matters: SaveModel fills _texturesToSave, which SaveTexture then hands to the
        /// background writer.
        /// </summary>
        private void StartLogic()
        {
            SaveModel();
            SaveAnimationAtlas();
            SaveTexture();
        }
        
        /// <summary>
        /// Starts the background write and schedules updates that poll for its end. When anything
        /// was queued, the main menu item for this theme scene is marked Opened; First throws if no
        /// item matches.
        /// </summary>
        private void SaveTexture()
        {
            StartAsyncTextureSaving();
            ScheduleUpdate(1, true);
            if (_texturesToSave.Count > 0)
            {
                MenuItemModel thisItem = AppModel.Instance.MainMenuItems.First(x => x.Info.ThemeSceneName == _model.ThemeSceneName);

                if (thisItem.State != MainMenuItemState.Opened)
                {
                    thisItem.State = MainMenuItemState.Opened;
                }
            }
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            foreach (var imageInfo in _model.SceneTextures)
            {
                UnityEngine.GameObject.Destroy(imageInfo.SpriteTexture);
                imageInfo.SpriteTexture = null;
                UnityEngine.GameObject.Destroy(imageInfo.StatisticTexture);
                imageInfo.StatisticTexture = null;

            }

            UnityEngine.GameObject.Destroy(_model.ScreenshotTexture);
            _model.ScreenshotTexture = null;
            Resources.UnloadAsset(_model.BorderTexture);
            UnityEngine.GameObject.Destroy(_model.BorderTexture);
            _model.BorderTexture = null;
            Resources.UnloadUnusedAssets();
            AppModel.Instance.Save();
        }
        /// <summary>
        /// Completion is checked only on scheduled updates, so the command finishes on the first
        /// update after the worker thread sets the flag.
        /// </summary>
        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            if (_asyncSavingFinished)
            {
                FinishCommand(true);
            }
        }
        /// <summary>
        /// Per-color scene totals are reset and then recollected from every image, and the app
        /// model totals are added to even when nothing changed. With no changed sprite, ModelSaved
        /// fires and no XML or texture is written. The loop reads ImageControllers by index into an
        /// array sized by SceneTextures, so there must be no more controllers than scene textures.
        /// </summary>
        private void SaveModel()
        {
            _model.SceneConfig.Scenes[0].AreaFilledByCollor = new int[AppConfig.ColorConfig.ColorIndicators.Length];
            _model.ImageControllers.ForEach(CollectStatistic);
            if (!IsSceneChanged())
            {
                ActionUtils.SafeInvoke(ModelSaved);
                return;
            }

            var scene = new PaintingSceneData();
            scene.SceneName = _model.CurrentSceneName;
            scene.Images = new ImageData[_model.SceneTextures.Count];
            SceneSpriteInfo sceneTexture = null;
            for (int i = 0; i < _model.ImageControllers.Count; i++)
            {
                _model.ImageControllers[i].ApplyStatistic();
                sceneTexture = _model.ImageControllers[i].Model;
                // For a changed image with statistics in a scene named "Farm" at index 2, the
                // files queued are "Farm_2.png" and "Farm_stat_2.png" in the scene folder under
                // persistentDataPath. These are the same names that FormImageData records.
                if (sceneTexture.IsChanged && sceneTexture.StatisticTexture != null)
                {
                    scene.Images[i] = FormImageData(_model.ImageControllers[i], i);
                    var dirUrl = SaveTexturesCommand.FormDirPath(StorageType.Documents, _model.CurrentSceneName);
                    _texturesToSave.Add(dirUrl + "/" + _model.CurrentSceneName + "_" + i + ".png",
                        sceneTexture.SpriteTexture);
                    _texturesToSave.Add(dirUrl + "/" + _model.CurrentSceneName + "_stat_" + i + ".png",
                        sceneTexture.StatisticTexture);
                }
                else
                {
                    // Unchanged images keep the ImageData already stored in the config, so earlier
                    // saved paths survive.
                    scene.Images[i] = _model.SceneConfig.Scenes[0].Images[i];
                }
            }

            ActionUtils.SafeInvoke(ModelSaved);
            _model.SceneConfig.Scenes[0].Images = scene.Images;
            _model.SceneConfig.Save(StorageType.Documents, _model.CurrentSceneName + ".xml");
            for (int i = 0; i < _model.ImageControllers.Count; i++)
            {
                _model.ImageControllers[i].Clear();
            }
        }
        private void StartAsyncTextureSaving()
        {
            SaveTexturesAsync(_texturesToSave);
        }

	    private ImageData FormImageData(GameImageController gameImageController, int sufics)
        {
            return new ImageData
            {
                Position = gameImageController.Model.Position,
                IsUsedForAnimation = gameImageController.Model.IsUsedForAnimation,
                IsSaved = true,
                Path = SaveTexturesCommand.FormUrl(StorageType.Documents, _model.CurrentSceneName, _model.CurrentSceneName + "_" + sufics),
                StatisticPath = SaveTexturesCommand.FormUrl(StorageType.Documents, _model.CurrentSceneName, _model.CurrentSceneName + "_stat_" + sufics),
                GroupIndex = gameImageController.Model.GroupIndex,
                Name = _model.CurrentSceneName + sufics
            };
        }
        /// <summary>
        /// For each configured color, the image's painted area is added to the scene's per-color
        /// total and to the app's per-color and overall totals. Any painted area on an animation
        /// image sets _isColoredAtlas.
        /// </summary>
        private void CollectStatistic(GameImageController gameImageController)
        {
            var colors = AppConfig.ColorConfig.ColorIndicators;
			
            for (var i = 0; i < colors.Length; i++)
            {
                var coloredArea = gameImageController.GetColoredAreaBy(colors[i]);
                if (gameImageController.Model.IsUsedForAnimation && (coloredArea > 0))
                {
                    _isColoredAtlas = true;
                }

                _model.SceneConfig.Scenes[0].AreaFilledByCollor[i] += coloredArea;
                AppModel.Instance.ChangePaintedAreaByColor(colors[i], coloredArea);
                AppModel.Instance.ChangeTotalPaintedArea(coloredArea);
            }
        }
        
        /// <summary>
        /// Runs only for animated scenes. It stamps PaintedDate on the theme menu item whose first
        /// painting scene is this scene, even when no atlas is rebuilt. It then packs every
        /// animation sprite into one atlas with 1 pixel padding and at most 2048 pixels per side,
        /// and halves it on low-level devices. The atlas is written synchronously, and its URL
        /// replaces any cached atlas, whose texture is destroyed.
        /// </summary>
        private void SaveAnimationAtlas()
        {
            if (!_model.IsUsedForAnimations)
            {
                return;
            }
            
            var itemModel = AppModel.Instance.ThemeSceneMenuItems.First(
                x => x.Info.PaintingScenes[0] == _model.CurrentSceneName);

            itemModel.PaintedDate = DateTime.Now;
            
            if (!DoNeedToSaveAtlas())
            {
                return;
            }
            var textures = new List<Texture2D>();
            foreach (var info in _model.SceneTextures)
            {
                if (info.IsUsedForAnimation)
                {
                    textures.Add(info.SpriteTexture);
                }
            }
            if (textures.Count == 0)
            {
                return;
            }

            var atlasTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false, false);
	        atlasTexture.name = "atlasTexture_texture_" + UnityEngine.Random.Range(0, 10000).ToString();
			atlasTexture.PackTextures(textures.ToArray(), 1, 2048);

	        if (PatchManager.isLowLevelDevice)
	        {
                TextureScaler.Bilinear(atlasTexture, atlasTexture.width / 2, atlasTexture.height / 2);
            }
            var url = SaveTexturesCommand.SaveTexture(atlasTexture, StorageType.Documents, _model.CurrentSceneName, _model.CurrentSceneName + "_atlas");
            _isColoredAtlas = true;
            itemModel.AtlasUrl = _isColoredAtlas ? url : string.Empty;
            // A new URL evicts and destroys the theme's default atlas if it is cached. An existing
            // URL has its texture swapped in place, and the old one is destroyed only after the
            // swap.
            if (!AppModel.Instance.AtlasesDictionary.ContainsKey(url))
            {
                if (AppModel.Instance.AtlasesDictionary.ContainsKey(itemModel.DefaultAtlasUrl))
                {
					UnityEngine.GameObject.Destroy(AppModel.Instance.AtlasesDictionary[itemModel.DefaultAtlasUrl]);
                    AppModel.Instance.AtlasesDictionary.Remove(itemModel.DefaultAtlasUrl);
                }
                AppModel.Instance.AtlasesDictionary.Add(url, atlasTexture);
            }
            else
            {
                ProfilerUtils.Log("SaveAnimationAtlas.atlasUrl: " + url);
                var oldAtlas = AppModel.Instance.AtlasesDictionary[url];
                AppModel.Instance.AtlasesDictionary[url] = atlasTexture;
				UnityEngine.GameObject.Destroy(oldAtlas);
            }
        }
        

        /// <summary>
        /// True when at least one scene sprite is marked changed.
        /// </summary>
        private bool IsSceneChanged()
        {
            foreach (var sceneSpriteInfo in _model.SceneTextures)
            {
                if (sceneSpriteInfo.IsChanged)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when a sprite used for animation is changed; changes to other sprites never
        /// trigger an atlas rebuild.
        /// </summary>
        private bool DoNeedToSaveAtlas()
        {
            foreach (var sceneSpriteInfo in _model.SceneTextures)
            {
                if (!sceneSpriteInfo.IsUsedForAnimation)
                {
                    continue;
                }
                if (sceneSpriteInfo.IsChanged)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
