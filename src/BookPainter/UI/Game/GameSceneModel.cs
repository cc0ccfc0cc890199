/*
 * Holds the data that the game scene states share: the piece infos and the image controllers built
 * from them, scene and theme names, the scene config, the border and screenshot textures, and the
 * time drawing began.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;
using BookPainter.UI.Game;
using BookPainter.UI.Game.Domain;
using BookPainter.UI.Components;
using BookPainter.Domain.Configs;

namespace BookPainter.UI.Game
{
    /// <summary>
    /// модель окна игры
    /// </summary>
    public sealed class GameSceneModel : Observable
    {
        /// <summary>
        /// Read by PlaceSprites, which appends one controller per entry to ImageControllers.
        /// </summary>
        public List<SceneSpriteInfo> SceneTextures;
        public List<GameImageController> ImageControllers;
        public string ThemeSceneName;
        public string CurrentSceneName;
        public PaintingScenesConfig SceneConfig;
        /// <summary>
        /// When true, GameReadyState may play the star effect before leaving.
        /// </summary>
        public bool IsUsedForAnimations;

        public Texture2D BorderTexture;
        public Texture2D ScreenshotTexture;
        /// <summary>
        /// Set once at construction. GameReleaseResourcesState subtracts it from the current time
        /// to get the drawing time.
        /// </summary>
        public readonly DateTime StartDrawingTime;

        public GameSceneModel()
        {
            SceneTextures = new List<SceneSpriteInfo>();
            ImageControllers = new List<GameImageController>();
            StartDrawingTime = DateTime.Now;
        }
    }
}
