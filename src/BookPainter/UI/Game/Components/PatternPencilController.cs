/*
 * Tool set whose tools paint tiled textures instead of flat colors. Init loads one texture per
 * pattern name from the DrawPatterns resources and keeps the names as button sprites. Apear
 * creates the first LOAD_TOOLS_COUNT buttons at once, and Load adds the rest one per frame. A
 * pattern's pixel matrix is built from its texture on first selection. GetPixels then cuts a
 * brush-sized square from it, wrapping at the edges so the pattern repeats across the image.
 */
using System.Collections;
using System.Collections.Generic;
using BookPainter.States;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.Game.Components
{
    public sealed class PatternPencilController : ToolSetDrawController
    {
        private List<Texture2D> _patternTextures;
        private List<string> _pencilsSprites;

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            foreach (DrawToolView tool in _tools)
            {
                tool.ToolPointerClick -= OnDrawTootVievClicked;
            }

            // The textures were loaded from Resources in Init, so they are unloaded here.
            for (var i = 0; i < _patternTextures.Count; i++)
            {
                Resources.UnloadAsset(_patternTextures[i]);
            }
        }

        public override void Init(BookPainter.Domain.Configs.DrawToolModel model)
        {
            if (model == null)
            {
                return;
            }

            base.Init(model);

            _patternTextures = new List<Texture2D>();
            _pencilsSprites = new List<string>();

            // Both lists share indexes with PatternNames, so tool index i maps to pattern i.
            for (int i = 0; i < model.PatternNames.Length; i++)
            {
                _patternTextures.Add(SaveTexturesCommand.LoadTextureFromResources("DrawPatterns/", model.PatternNames[i]));
                _pencilsSprites.Add(model.PatternNames[i]);
            }
        }

        public override void Apear()
        {
            if (_isApeared)
            {
                // Later calls only make sure some tool is selected.
                if (_currentToolIndex < 0) { SelectTool(DrawToolPanelBehaviour.FirstToolIndex); }
                return;
            }

            // PatternNames must hold at least LOAD_TOOLS_COUNT entries, or _pencilsSprites[i] is
            // out of range.
            for (var i = 0; i < LOAD_TOOLS_COUNT; i++)
            {
                var tool = PrefabFactory.CreateInstance<PatternPencilView>();
                tool.ExImage.SetSprite(_pencilsSprites[i]);
                tool.ToolPointerClick += OnDrawTootVievClicked;
                _tools.Add(tool);
            }

            PlaceTools(true);
            _isApeared = true;
            LoadLeftTools();
        }

        public override DrawToolView CreateTool()
        {
            return PrefabFactory.CreateInstance<PatternPencilView>();
        }

        protected override IEnumerator Load()
        {
            // Set before the wait, so a second LoadLeftTools call during the wait starts no new
            // coroutine.
            _isApearedLeft = true;
            yield return new WaitForSeconds(loadDelay);

            ProfilerUtils.Log("LoadLeftTools - " + _model.PatternNames.Length, 1);

            for (var i = LOAD_TOOLS_COUNT; i < _model.PatternNames.Length; i++)
            {
                var tool = PrefabFactory.CreateInstance<PatternPencilView>();
                tool.ExImage.SetSprite(_pencilsSprites[i]);
                tool.ToolPointerClick += OnDrawTootVievClicked;
                _tools.Add(tool);
                yield return new WaitForEndOfFrame();
            }

            PlaceTools(false);
        }

        /// <summary>
        /// Patterns carry no indicator color, so ColorMap records the id of Color.clear for pattern
        /// strokes.
        /// </summary>
        public override Color GetCurrentColorIndicator()
        {
            return Color.clear;
        }

        public override void Calculate()
        {
            if (_isCalculated || _model == null)
            {
                return;
            }

            _isCalculated = true;

            MinRadius = _model.MinRadius;
            MaxRadius = _model.MaxRadius;
            MinDistance = _model.MinDistance;

            FillGradients();
            FillColors();
        }

        protected override void FillGradients() { }

        protected override void FillColors()
        {
            // Reserves one null slot per pattern, filled by GenerateColorMatrixForTool on first
            // use.
            _colors = new List<Color32[,]>(_patternTextures.Count);

            for (int i = 0; i < _patternTextures.Count; i++)
            {
                _colors.Add(null);
            }
        }

        protected override void GenerateColorMatrixForTool(int toolIndex)
        {
            if (_colors == null || _colors.Count == 0)
            {
                Calculate();
            }

            if (_colors[toolIndex] != null)
            {
                return;
            }

            _colors[toolIndex] = GenerateColorMatrixFromTexture(_patternTextures[toolIndex]);
        }

        public override Color32[,] GetPixels(int startx, int starty, int radius)
        {
            // Tiles the pattern by taking coordinates modulo the texture size. Example: in a 64 by
            // 64 pattern with startx 60, column i = 10 reads source column 70 % 64 = 6.
            var diameter = radius * 2;
            var sourcePixels = _colors[_currentToolIndex];
            var resPixels = new Color32[diameter, diameter];

            var sourceWidth = _patternTextures[_currentToolIndex].width;
            var sourceHeight = _patternTextures[_currentToolIndex].height;

            for (var i = 0; i < diameter; i++)
            {
                for (var j = 0; j < diameter; j++)
                {
                    resPixels[i, j] = sourcePixels[(startx + i) % sourceWidth, (starty + j) % sourceHeight];
                }
            }

            return resPixels;
        }


        public override float[,] GetGradients(int radius)
        {
            // Masks come from the shared AppModel table rather than being built here.
            return AppModel.Instance.GetGradientMatrix(radius);
        }

        public override int GetID()
        {
            // Changes with the selected pattern texture.
            return GetHashCode() + _patternTextures[_currentToolIndex].GetHashCode();
        }

        public override int MinDistance { get; protected set; }
    }
}
