/*
 * Tool set whose tools paint solid colors through brush masks taken from AppModel. Calculate
 * copies the radius limits and reserves one null color slot per tool color. Each solid matrix is
 * built on the first GenerateColorMatrixForTool call for that tool and then reused.
 */
using SyroLio.UI;

namespace BookPainter.UI.Game.Components
{
    public sealed class PencilController : ToolSetDrawController
    {
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            foreach (DrawToolView tool in _tools)
            {
                tool.ToolPointerClick -= OnDrawTootVievClicked;
            }
        }

        public override void Init(BookPainter.Domain.Configs.DrawToolModel model)
        {
            // Without a model, the base is left uninitialised and Calculate later does nothing.
            if (model == null)
            {
                return;
            }

            base.Init(model);
        }

        public override DrawToolView CreateTool()
        {
            return PrefabFactory.CreateInstance<PencilView>();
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
            _colors = new System.Collections.Generic.List<UnityEngine.Color32[,]>(_model.ToolColors.Length);

            for (int i = 0; i < _model.ToolColors.Length; i++)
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

            // A side of MaxRadius * 2 lets GetPixels hand back one matrix for any radius.
            _colors[toolIndex] = GenerateSolidColorMatrix(_model.ToolColors[toolIndex], MaxRadius*2);
        }

        public override UnityEngine.Color32[,] GetPixels(int startx, int starty, int radius)
        {
            return _colors[_currentToolIndex];
        }


        public override float[,] GetGradients(int radius)
        {
            // Masks are shared through AppModel rather than built per pencil.
            return AppModel.Instance.GetGradientMatrix(radius);
        }


        public override int GetID()
        {
            return GetHashCode() + _colors[_currentToolIndex].GetHashCode();
        }


        public override int MinDistance { get; protected set; }
    }
}
