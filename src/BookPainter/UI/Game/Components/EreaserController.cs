/*
 * Drives the eraser: one EreaserView per model color is placed on the tool panel, and while a view
 * is dragged downward it paints white horizontal lines across every image controller. Each drag
 * starts by resetting the last painted height to the canvas top, then each reported position fills
 * the band between it and the previous height. The solid color matrix for the current tool is
 * built lazily and GetPixels returns it regardless of its arguments.
 */
namespace BookPainter.UI.Game.Components
{
	using BookPainter.Domain.Configs;
	using SyroLio.Core;
	using SyroLio.UI;
	using UnityEngine;
	using System.Collections.Generic;
	using DG.Tweening;


	public sealed class EreaserController : GameDrawToolController
	{
		private float _prevY;

		public GameSceneController SceneController;

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			foreach (var tool in _tools)
			{
				tool.ToolPointerClick -= OnDrawTootVievClicked;
				(tool as EreaserView).PositionChanged -= OnEreaserPositionChanged;
				(tool as EreaserView).ScipPosition -= OnScipPosition;
			}
		}

		public override void Init(DrawToolModel model)
		{
			if (model == null)
			{
				return;
			}
			base.Init(model);


			foreach (var col in model.ToolColors)
			{
				DrawToolView drawTool = PrefabFactory.CreateInstance<EreaserView>();
				drawTool.ColoredImage.color = col;
				drawTool.ToolPointerClick += OnDrawTootVievClicked;

				_tools.Add(drawTool);
			}

			PlaceTools(true);
			SetDefaultTool();
		}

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
			this.MinRadius = _model.MinRadius;
			this.MaxRadius = _model.MaxRadius;
			MinDistance = _model.MinDistance;
			FillGradients();
			FillColors();
		}

		protected override void PlaceTools(bool need_select_tool = true)
		{
			base.PlaceTools(true);

			for (int i = 0; i < _tools.Count; ++i)
			{
				(_tools[i] as EreaserView).PositionChanged += OnEreaserPositionChanged;
				(_tools[i] as EreaserView).ScipPosition += OnScipPosition;
			}
		}

		private void OnScipPosition()
		{
			// Canvas pixel height is the top edge, so the first drag event erases from the top
			// down to the pointer.
			_prevY = SceneController.View.Canvas.pixelRect.height;
		}

		private void OnEreaserPositionChanged(Vector3 pos)
		{
			foreach (var controller in SceneController.Model.ImageControllers)
			{
				// Steps in half-pixel increments: with _prevY 800 and pos.y 790 the bound is 10,
				// so 20 lines run from 800 down to 790.5; moving upward gives a bound of zero or
				// less and paints nothing.
				for (float i = 0; i < Mathf.CeilToInt(_prevY - pos.y); i += .5f)
				{
					controller.PainthorizontalLine(_prevY - i, Color.white);
				}
			}

			_prevY = pos.y;
		}

		protected override Vector2 CalculateToolPosition(int toolIndex)
		{
			if (toolIndex == _currentToolIndex)
			{
				return new Vector2(MaxXOffset, 0);
			}
			return new Vector2(0, 0);
		}

		protected override void FillGradients()
		{ }

		protected override void FillColors()
		{ 
			// One empty slot per color, filled on demand by GenerateColorMatrixForTool.
			_colors = new List<Color32[,]>(_model.ToolColors.Length);
			for (int i = 0; i < _model.ToolColors.Length; ++i)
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

			// Builds the matrix once per tool, sized by twice MaxRadius.
			_colors[toolIndex] = GenerateSolidColorMatrix(_model.ToolColors[toolIndex], _model.MaxRadius * 2);
		}


		public override void SetDefaultTool()
		{
			for (int i = 0; i < _tools.Count; ++i)
			{
				// -2 differs from the index SelectTool sets, so every eraser image is tweened to x
				// 0, y 0.
				Vector2 position = CalculateToolPosition(-2);
				_tools[i].ColoredImage.rectTransform.DOLocalMoveX(position.x, TranslateDuration);
				_tools[i].ColoredImage.rectTransform.DOLocalMoveY(position.y, TranslateDuration);
			}
			GenerateColorMatrixForTool(_currentToolIndex);
		}

		public override Color32[,] GetPixels(int startx, int starty, int radius)
		{
			return _colors[_currentToolIndex];
		}

		public override float[,] GetGradients(int radius)
		{
			return AppModel.Instance.GetGradientMatrix(radius);
		}

		public override int GetID()
		{
			return GetHashCode() + _colors[_currentToolIndex].GetHashCode();
		}

		public override int MinDistance
		{
			get;
			protected set;
		}
	}
}
