/*
 * Paints for one touch: each frame it looks up its touch by id and draws a segment from the
 * previous position to the current one into every image in Images. When the touch is not found or
 * stays still for 0.5 s, it raises ActiveTouchDisapear. Once released, it locks itself and
 * destroys its own component 0.1 s later.
 */
using System.Collections.Generic;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Tools;
using UnityEngine;
using BookPainter.UI.Game.Components;
using BookPainter.UI.Game.Domain;
using Scripts.BookPainter.UI.Game.Domain;

namespace BookPainter.UI.ThemeScene.Components
{
	public sealed class ThemeScenePaintBehaviour : PaintBehaviour
	{
		private const float TouchTimeOut = 0.5f;
		private float _timer;
		public int TouchId;
		private bool _firstFrame = true;
		public event System.Action<ThemeScenePaintBehaviour> ActiveTouchDisapear;
		public List<ImageController> Images = new List<ImageController>();

		protected override void Update()
		{
			if (_isReleased)
				return;

			var touch = TouchController.GetTouchById(TouchId);
			if (_firstFrame)
			{
				// Starts from the first frame's own position, so the first segment has zero
				// length.
				_previousPosition = touch.position;
				_firstFrame = false;
			}

			if (!touch.Equals(default(Touch)) || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if (Input.touchPressureSupported)
				{
					// Passes pressure as a 0 to 1 fraction of the maximum; without pressure
					// support a fixed value of 4 is used.
					CalcBrushRad(_previousPosition, touch.position, touch.pressure / touch.maximumPossiblePressure);
				}
				else
				{
					int amountPressure = 4;
					CalcBrushRad(_previousPosition, touch.position, amountPressure);
				}

				var data = new LineData(_previousPosition, touch.position, _currentRadius, Tool);
				foreach (var image in Images)
				{
					image.SetPixels(data);
				}

				_previousPosition = touch.position;
				// Any drawn frame restarts the 0.5 s stationary timeout.
				_timer = 0;
			}
			else if (touch.phase == TouchPhase.Stationary)
			{
				_timer += Time.deltaTime;
				if (_timer >= TouchTimeOut)
				{
					ActionUtils.SafeInvoke(ActiveTouchDisapear, this);
				}
			}
			else
			{
				ActionUtils.SafeInvoke(ActiveTouchDisapear, this);
			}

			// If _isReleased is set by this point, the component is locked and removed 0.1 s
			// later.
			if (_isReleased)
			{
				_isLocked = true;
				Destroy(this, 0.1f);
			}
		}
	}
}
