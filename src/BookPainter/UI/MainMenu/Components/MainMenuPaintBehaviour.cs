/*
 * Follows one touch by TouchId. Each frame, the movement since the last frame becomes a LineData
 * that AlphaImage stamps into its mask, and the eraser follows the finger. When the touch ends, is
 * cancelled or disappears, the component locks itself, clears the image and destroys itself 0.1
 * seconds later.
 */
using Scripts.BookPainter.UI.Game.Domain;
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace BookPainter.UI.MainMenu.Components
{
    public class MainMenuPaintBehaviour : PaintBehaviour
    {
        public int TouchId;
        public MainMenuImageController AlphaImage;
        public Canvas MainCanvas;

        private bool _firstFrame = true;
        public override void ReleaseTouch()

        {
            base.ReleaseTouch();
            // Stops Update from running during the delay before destruction.
            _isLocked = true;
            
            AlphaImage.Clear();

            Object.Destroy(this, 0.1f);
        }

        protected override void Update()
        {
            if (_isLocked)
            {
                return;
            }

            var touch = TouchController.GetTouchById(TouchId);

            if (_firstFrame)
            { 
                AlphaImage.SetEraserWorkingPosition();
                // Seeds the previous position so the first segment has zero length.
                _previousPosition = touch.position;
                _firstFrame = false;
            }


            // A default Touch value is treated as the touch being gone.
            if (touch.Equals(default(Touch)) ||
                touch.phase == TouchPhase.Canceled ||
                touch.phase == TouchPhase.Ended)
            {
                ReleaseTouch();
            }
            else
            {
                if (Input.touchPressureSupported)
                {
                    // Pressure is normalised to the range 0 to 1; devices without pressure support
                    // pass 0.
                    CalcBrushRad(_previousPosition, touch.position, touch.pressure / touch.maximumPossiblePressure);
                }
                else
                {
                    CalcBrushRad(_previousPosition, touch.position, 0f);
                }

                var lineData = new LineData(_previousPosition, touch.position, _currentRadius, Tool);

                AlphaImage.SetPixels (lineData);
                AlphaImage.SetEraserPosition(touch.position);
                _previousPosition = touch.position;
            }
        }
    }
}
