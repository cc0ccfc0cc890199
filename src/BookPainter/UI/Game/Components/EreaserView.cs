/*
 * Eraser handle that only moves vertically while dragged, reporting the pointer's screen position
 * to PositionChanged on each drag event and announcing drag start through ScipPosition. After the
 * drag it tweens back to its starting height, and a press without a drag still raises the base
 * click on pointer up.
 */
namespace BookPainter.UI.Game.Components
{
	using DG.Tweening;
	using System;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using SyroLio.Core;

	public sealed class EreaserView : DrawToolView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
	{
		private Vector3 _startPosition;
		private bool _isDragged;
		public Action<Vector3> PositionChanged;
		public Action ScipPosition;

		public override void OnPointerDown(PointerEventData eventData)
		{
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			_startPosition = _coloredImage.rectTransform.position;
			_isDragged = true;
			ActionUtils.SafeInvoke(ScipPosition);
		}

		public GameSceneController SceneController { private get; set; }


		public void OnDrag(PointerEventData eventData)
		{
			Vector3 worldPosition = SceneController.View.Canvas.worldCamera.ScreenToWorldPoint(eventData.position);

			_coloredImage.rectTransform.position = new Vector3(_coloredImage.rectTransform.position.x, worldPosition.y, _coloredImage.rectTransform.position.z);

			// Pointer positions in the bottom 3% of the screen are reported as y 0, e.g. y 25 on a
			// 1000-pixel-high screen, so the sweep reaches the bottom edge.
			if (eventData.position.y < Screen.height * .03f)
			{
				Vector2 clampedY = eventData.position;
				clampedY.y = 0;
				ActionUtils.SafeInvoke<Vector3>(PositionChanged, clampedY);
			}
			else
			{
				ActionUtils.SafeInvoke<Vector3>(PositionChanged, eventData.position);
			}
		}


		public void OnEndDrag(PointerEventData eventData)
		{
			_coloredImage.rectTransform.DOMoveY(_startPosition.y, .5f);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (!_isDragged)
			{
				base.OnPointerDown(eventData);
			}

			_isDragged = false;
		}
	}
}
