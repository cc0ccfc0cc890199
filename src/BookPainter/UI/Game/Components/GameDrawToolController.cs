/*
 * Base for the game's tool-color controllers: Create picks the concrete controller class for a
 * model's ToolType and adds it to a GameObject, after which Init and PlaceTools build and lay out
 * tool views under ToolPanel. Each view sits in a 70-unit row; the selected one is pulled left,
 * its direct neighbors are spread apart, and views scrolled past the panel's edges slide toward a
 * hidden offset. OnUpdate repeats the layout whenever the panel's vertical position changes, and
 * selecting a tool also builds its color matrix through the subclass.
 */
namespace BookPainter.UI.Game.Components
{
	using BookPainter.Domain.Configs;
	using BookPainter.UI.ThemeScene;
	using DG.Tweening;
	using SyroLio.Core;
	using SyroLio.UI;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public abstract class GameDrawToolController : DrawToolController
	{
		public event Action<GameDrawToolController> ToolSelect;

		public List<DrawToolView> Tools
		{
			get { return _tools; }
		}

		protected const float TranslateDuration = .01f;

		protected const int MaxXOffset = -40;
		protected const int MiddleXOffset = -20;
		protected const int HideXOffset = 90;

		protected const int MiddleYOffset = -10;
		protected const float RowHeight = 70f;
		protected const float BorderOffset = 10f;

		[SerializeField]
		protected bool _isLocked;

		public RectTransform ToolPanel;
		public Camera RenderCam;

		protected List<DrawToolView> _tools;
		protected LockedToolPanel _lockedPanel;
		protected Color[] _colorIndicators;
		protected DrawToolModel _model;
		protected Vector2 _prevHolderPosition;

		protected abstract void GenerateColorMatrixForTool(int toolIndex);

		protected int _currentToolIndex = -1;
		private static Dictionary<ToolType, Type> _typeDictionary = new Dictionary<ToolType, Type>();

		static GameDrawToolController()
		{
			_typeDictionary.Add(ToolType.Brush, typeof(BrushController));
			_typeDictionary.Add(ToolType.Ereaser, typeof(EreaserController));
			_typeDictionary.Add(ToolType.Grafity, typeof(GrafityController));
			_typeDictionary.Add(ToolType.PatternPencil, typeof(PatternPencilController));
			_typeDictionary.Add(ToolType.Pencil, typeof(PencilController));
			_typeDictionary.Add(ToolType.Purpurina, typeof(PurpurinaController));
		}

		public static GameDrawToolController Create(GameObject go, DrawToolModel model)
		{
			// Unmapped ToolType values throw from the dictionary lookup; Init is not called here.
			var behaviour = go.AddComponent(_typeDictionary[model.ToolType]) as GameDrawToolController;
			behaviour._isLocked = !SyroLio.Core.MonoSingleton<PurchaseController>.Instance.DrawToolPurchased();
			return behaviour;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			// Lays out again only when the panel scrolled vertically since the last layout; a
			// single tool is laid out with index -2, so it is never treated as selected.
			if (Math.Abs(_prevHolderPosition.y - ToolPanel.anchoredPosition.y) > Mathf.Epsilon)
			{
				for (int i = 0; i < _tools.Count; ++i)
				{
					_tools[i].ColoredImage.rectTransform.anchoredPosition = CalculateToolPosition(_tools.Count == 1 ? -2 : i);
				}
				_prevHolderPosition = ToolPanel.anchoredPosition;
			}
		}

		public virtual void Init(DrawToolModel model)
		{
			if (model == null)
			{
				return;
			}
			_model = model;
			_tools = new List<DrawToolView>();
		}

		public virtual Color GetCurrentColorIndicator()
		{
			return AppConfig.ColorConfig.ColorIndicators[_currentToolIndex];
		}

		protected virtual void OnDrawTootVievClicked(DrawToolView drawTool)
		{
			var id = _tools.IndexOf(drawTool);

			SelectTool(id);

			AnalyticsConrtoller.Instance.LogEvent("SelectedPaintingToolColor", id.ToString());
			
			ActionUtils.SafeInvoke(ToolSelect, this);
		}

		public virtual void SelectTool(int index)
		{
			// Out-of-range indexes are clamped, e.g. 4 with three tools selects index 2.
			_currentToolIndex = Mathf.Clamp(index, 0, _tools.Count - 1);
			ProfilerUtils.Log("SelectTool - " + index + " | " + this, 1);
			for (int i = 0; i < _tools.Count; i++)
			{
				Vector2 position = CalculateToolPosition(i);
				_tools[i].ColoredImage.rectTransform.anchoredPosition = position;
			}

			ProfilerUtils.StartProfile("GenerateColorMatrixForTool");
			GenerateColorMatrixForTool(_currentToolIndex);
			ProfilerUtils.StopProfile("GenerateColorMatrixForTool");
		}

		protected virtual void PlaceTools(bool need_select_tool = true)
		{
			ToolPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1120f);
			for (int i = 0; i < _tools.Count; ++i)
			{
				_tools[i].ColoredImage.rectTransform.SetParent(ToolPanel, false);
				_tools[i].ColoredImage.transform.localScale = Vector3.one;
				_tools[i].ColoredImage.rectTransform.anchoredPosition = CalculateToolPosition(i);
			}

			if (_lockedPanel != null)
			{
				_lockedPanel.transform.SetParent(ToolPanel, false);
				_lockedPanel.transform.localScale = Vector3.one;
				// Places the locked panel half a row below the last tool, e.g. 5 tools give y
				// -385.
				_lockedPanel.transform.localPosition = new Vector3(0f, -RowHeight * (_tools.Count + .5f), 0f);
			}

			// -1 means no tool chosen yet; FirstToolIndex is clamped by SelectTool when fewer
			// tools exist.
			if (_currentToolIndex == -1)
			{
				_currentToolIndex = DrawToolPanelBehaviour.FirstToolIndex;
			}
			
			if (need_select_tool) { SelectTool(_currentToolIndex); }
		}

		public virtual void SetDefaultTool()
		{
			// -2 is more than one row away from every real index, so each tool gets its plain row
			// position with no offset.
			_currentToolIndex = -2;
			for (int i = 0; i < _tools.Count; ++i)
			{
				Vector2 position = CalculateToolPosition(i);
				_tools[i].ColoredImage.rectTransform.DOLocalMoveX(position.x, TranslateDuration);
				_tools[i].ColoredImage.rectTransform.DOLocalMoveY(position.y, TranslateDuration);
			}
		}

		protected virtual Vector2 CalculateToolPosition(int toolIndex)
		{
			Vector2 holderPos = ToolPanel.anchoredPosition;
			// Row center, e.g. index 2 gives -175.
			float yItemOffset = (-RowHeight * (toolIndex + .5f));
			float xItemOffset = 0;

			if (toolIndex == _currentToolIndex)
			{
				xItemOffset = MaxXOffset;
			}
			else if (Mathf.Abs(toolIndex - _currentToolIndex) < 2)
			{
				// Direct neighbors of the selected tool move 10 units away from it: with tool 2
				// selected, tool 1 goes from -105 to -95 and tool 3 from -245 to -255.
				if (toolIndex < _currentToolIndex)
				{
					yItemOffset -= MiddleYOffset;
				}
				else
				{
					yItemOffset += MiddleYOffset;
				}
			}
			if (holderPos.y + yItemOffset > 0 || holderPos.y + yItemOffset > BorderOffset)
			{
				// Tools above the panel's top edge slide toward x 90, fully hidden once 10 units
				// past it, since Lerp clamps its factor to 0..1.
				xItemOffset = Mathf.Lerp(xItemOffset, HideXOffset, Mathf.Abs(holderPos.y + yItemOffset) / BorderOffset);
			}
			else if (RenderCam.WorldToScreenPoint(_tools[toolIndex].ColoredImage.transform.position).y < RowHeight)
			{
				// Tools whose screen y is under one row height are eased toward x 90 by screen y
				// divided by 10, e.g. the selected tool at y 5 lands at x 25.
				xItemOffset = Mathf.Lerp(xItemOffset, HideXOffset, (RenderCam.WorldToScreenPoint(_tools[toolIndex].ColoredImage.transform.position).y) / BorderOffset);
			}

			return new Vector2(xItemOffset, yItemOffset);
		}
	}
}
