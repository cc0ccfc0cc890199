/*
 * A fixed-size brush tool. Init loads the gradient texture from Resources, and Calculate runs once
 * to set both radii to 42, copy MinDistance from the model, build a single 84-pixel gradient, and
 * reserve one empty colour slot per model colour. Colour matrices are filled lazily per tool
 * index. GetPixels and GetGradients ignore their position and radius arguments and return the
 * current colour matrix and the only gradient.
 */
using System.Collections.Generic;
using BookPainter.Domain.Configs;
using UnityEngine;
namespace BookPainter.UI.Game.Components
{
    public sealed class BrushController : ToolSetDrawController
    {
        public BrushController() : base()
        {
        }

        #region Constants
        public override int MinDistance { get; protected set; }
        private const int BrushRadius = 42;
        private const int BrushDiametr = 84;
        private const string GradientTextureName = "BrushGradient";
        #endregion

        #region Properties

        private Texture2D _gradientTexture;
        #endregion

        #region Unity

        /// <summary>
        /// Detaches the click handlers from every tool view and unloads the gradient texture loaded
        /// in Init.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            foreach (var t in _tools)
            {
                t.ToolPointerClick -= OnDrawTootVievClicked;
            }
            Resources.UnloadAsset(_gradientTexture);
        }
        #endregion

        #region UIModule
        public override void Init(DrawToolModel model)
        {
            // A null model leaves the controller uninitialised: base.Init is skipped and no
            // gradient is loaded.
            if (model == null)
                return;
            base.Init(model);
            _gradientTexture = BookPainter.States.SaveTexturesCommand.LoadTextureFromResources("DrawPatterns/", GradientTextureName);
        }

        public override DrawToolView CreateTool()
        {
            return SyroLio.UI.PrefabFactory.CreateInstance<BrushView>();
        }

        public override void Calculate()
        {
            // Calculate runs its body only once, and only after a model is set. Until then,
            // repeated calls do nothing.
            if (_isCalculated)
            {
                return;
            }

            if (_model == null)
            {
                return;
            }

            _isCalculated = true;

            // Equal minimum and maximum radii keep the brush at one size, whatever radius callers
            // request.
            MinRadius = BrushRadius;
            MaxRadius = BrushRadius;
            MinDistance = _model.MinDistance;

            FillGradients();
            FillColors();
        }
        #endregion

        protected override void FillGradients()
        {
            _gradients.Add(DrawToolController.GenerateGradientFromAlpha(_gradientTexture, BrushDiametr));
        }

        /// <summary>
        /// Slots start null so that GenerateColorMatrixForTool can build each colour's matrix only
        /// when that tool is first used.
        /// </summary>
        protected override void FillColors()
        {
            _colors = new List<Color32[,]>(_model.ToolColors.Length);
            for(int i = 0; i < _model.ToolColors.Length; i++)
                _colors.Add(null);
        }

        /// <summary>
        /// Builds a solid matrix of MaxRadius*2 = 84 for the given colour index and caches it.
        /// Later calls for the same index return without rebuilding.
        /// </summary>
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

            _colors[toolIndex] = DrawToolController.GenerateSolidColorMatrix(_model.ToolColors[toolIndex], MaxRadius*2);
        }

        public override Color32[,] GetPixels(int startx, int starty, int radius)
        {
            return _colors[_currentToolIndex];
        }

        public override float[,] GetGradients(int radius)
        {
            return _gradients[0];
        }

        /// <summary>
        /// Combines the controller's hash with that of the current colour matrix, so the ID changes
        /// when the selected colour changes. The matrix for the current index must already exist.
        /// </summary>
        public override int GetID()
        {
            return GetHashCode() + _colors[_currentToolIndex].GetHashCode();
        }
    }
}
