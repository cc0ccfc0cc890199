/*
 * Runs the side panel that switches between tool sets: each set button slides its set of tools
 * into view and makes the matching draw controller current on the scene controller. Init must run
 * after SceneController's draw controllers exist, since it subscribes to the set buttons and to
 * every tool view, and OnReleaseResources undoes those subscriptions. Clicks on tool views move
 * the scene's effect indicator onto the tool and reset eraser controllers when a non-eraser tool
 * is picked.
 */
namespace BookPainter.UI.Game.Components
{
	using BookPainter.UI.Components;
	using DG.Tweening;
	using SyroLio.Core;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;

	public sealed class DrawToolPanelBehaviour : MonoScheduledBehaviour
	{
		public const int FirstToolIndex = 4;

		public GameSceneController SceneController;

		[SerializeField]
		private float _translateDuration = 0.5f;
		[SerializeField]
		private Vector2 _startPos = new Vector2(300f, 0f);
		[SerializeField]
		private Vector2 _endPos = new Vector2(0f, 0f);
		[SerializeField]
		private RectTransform _ereaser;
		[SerializeField]
		private List<DrawToolButton> _setButtons;
		[SerializeField]
		private List<RectTransform> _toolSets;

		private List<int> usedToolsIndex = new List<int>();
		private int _currentToolIndex;
		private Dictionary<int, int> lastSelectedToolIndex = new Dictionary<int, int>();
		private int selectedToolIndex;

		public void Init()
		{
			// Only buttons that have a matching tool set are wired; extra buttons are ignored.
			for (int i = 0; i < _setButtons.Count; ++i)
			{
				if (i >= _toolSets.Count)
				{
					break;
				}

				var drawToolButton = _setButtons[i];

				drawToolButton.onPointerDownEvent += OnSetButtonClick;
			}

			foreach (var drawToolController in SceneController.DrawToolControllers)
			{
				foreach (var view in drawToolController.Tools)
				{
					view.ToolPointerClick += OnToolPointerClick;
				}
			}

			var ereaser = _ereaser.GetComponentInChildren<EreaserView>();

			ereaser.SceneController = SceneController;

			_currentToolIndex = FirstToolIndex;
			SelectToolSet(0);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			for (int i = 0; i < _setButtons.Count; ++i)
			{
				if (i >= _toolSets.Count)
				{
					break;
				}

				var drawToolButton = _setButtons[i];

				drawToolButton.onPointerDownEvent -= OnSetButtonClick;
			}

			foreach (var drawToolController in SceneController.DrawToolControllers)
			{
				foreach (var view in drawToolController.Tools)
				{
					view.ToolPointerClick -= OnToolPointerClick;
				}
			}
		}

		private void OnSetButtonClick(DrawToolButton button)
		{
			var index = _setButtons.IndexOf(button);
			for (int i = 0; i < _setButtons.Count; ++i)
			{
				// Hides the background image of the pressed button and shows it on all the others.
				_setButtons[i].gameObject.GetComponent<Image>().enabled = !(i == index);
			}

			SelectToolSet(index);
		}

		private void SelectToolSet(int index)
		{
			ProfilerUtils.Log("SelectToolSet - " + index, 1);
			if (!(SceneController.CurrentDrawController is EreaserController))
			{
				foreach (var view in SceneController.CurrentDrawController.Tools)
				{
					view.ToolPointerClick -= OnToolPointerClick;
				}
			}
			// selectedToolIndex still names the previous set here, so this disables the old scroll
			// rect; OnToolsShown enables the new one after selectedToolIndex is updated below.
			GetActiveScrollRect().enabled = false;
			Tweener tweener = null;
			bool isCompleteCalled = false;
			for (int i = 0; i < _toolSets.Count; ++i)
			{
				if (i == index)
				{
					tweener = _toolSets[i].DOLocalMoveX(_endPos.x, _translateDuration);
					tweener = _setButtons[i].transform.DOScale(1.2f, _translateDuration);
				}
				else
				{
					tweener = _toolSets[i].DOLocalMoveX(_startPos.x, _translateDuration);
					tweener = _setButtons[i].transform.DOScale(1f, _translateDuration);
				}

				// The completion callback goes on the tween created in the first loop pass, the
				// button scale of set 0, which runs for the same duration as the others.
				if (!isCompleteCalled)
				{
					isCompleteCalled = true;
					tweener.OnComplete(OnToolsShown);
				}
			}

			// Reads as (index 0 and no set used yet) or set already used: those switch at once,
			// while a set opened for the first time switches after a 0.15 s delay and is
			// remembered.
			if (index == 0 && usedToolsIndex.Count == 0 || usedToolsIndex.Contains(index))
			{
				SetToolLogic(index);
			}
			else
			{
				StartCoroutine(ScaleSelectedToolIcon(index));
				usedToolsIndex.Add(index);
			}
			selectedToolIndex = index;
		}

		private void OnToolsShown()
		{
			ProfilerUtils.Log("OnToolsShown", 1);
			GetActiveScrollRect().enabled = true;
		}

		private System.Collections.IEnumerator ScaleSelectedToolIcon(int index)
		{
			yield return new WaitForSeconds(0.15f);
			SetToolLogic(index);
		}

		private void SetToolLogic(int index)
		{
			SceneController.SetCurrentDrawToolControllerIndex(index);
			foreach (var view in SceneController.CurrentDrawController.Tools)
			{
				// Removing before adding keeps each view subscribed once, even when the set is
				// selected repeatedly.
				view.ToolPointerClick -= OnToolPointerClick;
				view.ToolPointerClick += OnToolPointerClick;
			}
			ProfilerUtils.Log("SetCurrentDrawToolControllerIndex", 0);
		}

		private void OnToolPointerClick(DrawToolView tool)
		{
			var currentIndicator = SceneController.View.Effect;
			currentIndicator.Stop();
			currentIndicator.transform.localPosition = tool.ColoredImage.transform.position;
			currentIndicator.Play();

			if (!(tool is EreaserView))
			{
				// Stores the tool's position within the current controller's list; eraser
				// controllers are then sent back to their default layout.
				_currentToolIndex = SceneController.CurrentDrawController.Tools.IndexOf(tool);
				foreach (var tc in SceneController.DrawToolControllers)
				{
					if (tc is EreaserController)
						tc.SetDefaultTool();
				}
			}

		}

		public ScrollRect GetActiveScrollRect()
		{
			return _toolSets[selectedToolIndex].gameObject.GetComponent<ScrollRect>();
		}
	}
}
