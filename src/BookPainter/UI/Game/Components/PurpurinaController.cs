/*
 * Tool set that paints each color through four textured brush stamps, rotating on every dab. Init
 * loads the PurpurinaPattern0 to PurpurinaPattern3 textures. Calculate fixes the radius at 22 and
 * turns each texture's alpha into a 44 by 44 mask. Color matrices sit in _colors in blocks of four
 * per tool. Each block is built on first use by tinting from white toward the tool color by each
 * texture's red channel. GetPixels advances the shared pattern index and GetGradients reads the
 * mask at that index, so calling them in that order keeps color and mask paired.
 */
using System.Collections;
using System.Collections.Generic;
using BookPainter.States;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.Game.Components
{
    public class PurpurinaController : ToolSetDrawController
    {
        /// <summary>
        /// The brush size is fixed, so the model's radius limits are not used.
        /// </summary>
        private const int BrushRadius = 22;
        private const int BrushDiametr = BrushRadius * 2;
        private const string GradientTextureName = "PurpurinaPattern";
        private const string ToolSpriteName = "Purpurina";

        private List<Texture2D> _gradientTextures;
        private List<string> _toolSprites;
        /// <summary>
        /// Index of the current dab's stamp, from 0 to 3, shared by GetPixels, GetGradients and
        /// GetID.
        /// </summary>
        private int _currentPatternIndex;

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            foreach (DrawToolView tool in _tools)
            {
                tool.ToolPointerClick -= OnDrawTootVievClicked;
            }

            foreach (Texture2D tex in _gradientTextures)
            {
                Resources.UnloadAsset(tex);
            }
        }

        public override void Init(BookPainter.Domain.Configs.DrawToolModel model)
        {
            if (model == null)
            {
                return;
            }

            base.Init(model);

            _gradientTextures = new List<Texture2D>();
            // The count 4 must match FillGradients, which reads the same four textures.
            for (var i = 0; i < 4; i++)
            {
                _gradientTextures.Add(SaveTexturesCommand.LoadTextureFromResources("DrawPatterns/", GradientTextureName + i));
            }

            _toolSprites = new List<string>();

            // There is one sprite name per tool color, so PatternNames needs at least as many
            // entries as ToolColors.
            for (var i = 0; i < model.ToolColors.Length; i++)
            {
                _toolSprites.Add(model.PatternNames[i]);
            }
        }

        public override void Apear()
        {
            if (_isApeared)
            {
                if (_currentToolIndex < 0) { SelectTool(DrawToolPanelBehaviour.FirstToolIndex); }
                return;
            }

            for (int i = 0; i < LOAD_TOOLS_COUNT; i++)
            {
                var tool = PrefabFactory.CreateInstance<PurpurinaView>();
                tool.ExImage.SetSprite(_toolSprites[i]);
                tool.ToolPointerClick += OnDrawTootVievClicked;
                _tools.Add(tool);
            }

            PlaceTools(true);
            _isApeared = true;
            LoadLeftTools();
        }

        public override DrawToolView CreateTool()
        {
            return PrefabFactory.CreateInstance<PurpurinaView>();
        }

        protected override IEnumerator Load()
        {
            _isApearedLeft = true;
            yield return new WaitForSeconds(loadDelay);

            ProfilerUtils.Log("LoadLeftTools - " + _model.ToolColors.Length, 1);

            for (var i = LOAD_TOOLS_COUNT; i < _model.ToolColors.Length; i++)
            {
                var tool = PrefabFactory.CreateInstance<PurpurinaView>();
                tool.ExImage.SetSprite(_toolSprites[i]);
                tool.ToolPointerClick += OnDrawTootVievClicked;
                _tools.Add(tool);
                yield return new WaitForEndOfFrame();
            }

            PlaceTools(false);
        }

        public override void Calculate()
        {
            if (_isCalculated || _model == null)
            {
                return;
            }

            _isCalculated = true;

            MinRadius = BrushRadius;
            MaxRadius = BrushRadius;
            MinDistance = _model.MinDistance;

            FillGradients();
            FillColors();
        }

        protected override void FillGradients()
        {
            _gradients = new List<float[,]>();

            for (var i = 0; i < 4; i++)
            {
                _gradients.Add(GenerateGradientFromAlpha(_gradientTextures[i], BrushDiametr));
            }
        }

        protected override void FillColors()
        {
            // Slots are laid out as toolIndex * 4 + stamp. Example: tool 2, stamp 3 is slot 11.
            _colors = new List<Color32[,]>(_gradientTextures.Count*_model.ToolColors.Length);

            for (int i = 0; i < _gradientTextures.Count*_model.ToolColors.Length; i++)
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

            // The tool's first slot stands for its whole block, since all four slots are filled
            // together below.
            if (_colors[toolIndex*_gradientTextures.Count] != null)
            {
                return;
            }

            var white = new Color32(255, 255, 255, 255);

            for (int i = 0; i < _gradientTextures.Count; i++)
            {
                var tex = _gradientTextures[i];
                var texColors = tex.GetPixels32();
                var gradient = new Color32[BrushDiametr, BrushDiametr];

                for (int x = 0; x < BrushDiametr; x++)
                {
                    for (int y = 0; y < BrushDiametr; y++)
                    {
                        // Red 0 keeps white, red 255 gives the full tool color, and red 128 is
                        // about halfway. Parts of the 44 by 44 square outside a smaller texture
                        // stay white.
                        if (x < tex.width && y < tex.height)
                        {
                            // GetPixels32 is row by row, so y * width + x picks column x of row y.
                            gradient[x, y] = Color32.Lerp(white, _model.ToolColors[toolIndex],
                                texColors[y*tex.width + x].r/255f);
                        }
                        else
                        {
                            gradient[x, y] = white;
                        }
                    }
                }

                _colors[toolIndex*_gradientTextures.Count + i] = gradient;
            }
        }

        public override Color32[,] GetPixels(int startx, int starty, int radius)
        {
            // Steps through 0, 1, 2, 3 and back to 0 before returning, so the first dab uses stamp
            // 1.
            _currentPatternIndex = _currentPatternIndex == _gradients.Count - 1 ? 0 : _currentPatternIndex + 1;
            return _colors[_currentToolIndex*_gradients.Count + _currentPatternIndex];
        }

        public override float[,] GetGradients(int radius)
        {
            return _gradients[_currentPatternIndex];
        }

        public override int GetID()
        {
            // Combines the tool's first color slot with the current mask, so the id changes with
            // both color and stamp.
            return GetHashCode() + _colors[_currentToolIndex*_gradients.Count].GetHashCode() +
                   _gradients[_currentPatternIndex].GetHashCode();
        }

        public override int MinDistance { get; protected set; }
    }
}
