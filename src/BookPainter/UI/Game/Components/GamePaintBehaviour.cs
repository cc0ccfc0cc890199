/*
 * Turns one tracked touch into brush strokes on every image in Images. Each Update reads the touch
 * by TouchId and draws a line from the last position to the current one, with a radius from
 * pressure. When the touch ends, the component pushes each image's statistics into its model and
 * removes itself.
 */
using System.Collections.Generic;
using BookPainter.Domain.Configs;
using BookPainter.UI.Components;
using Scripts.BookPainter.UI.Game.Domain;
using UnityEngine;

namespace BookPainter.UI.Game.Components {

    public class GamePaintBehaviour : PaintBehaviour {

        public List<GameImageController> Images = new List<GameImageController>();

        private int _touchID;
        public int GroupIndex;
        private bool _isFirstFrame = true;
        public override TouchController TouchController { protected get { return _touchController; } set { _touchController = value; } }

        private Touch touch;

        public int TouchId {
            get { return _touchID; }
            set { _touchID = value; }
        }


        public override void ReleaseTouch()
        {
            base.ReleaseTouch();
            // -1 means no touch is being followed.
            TouchId = -1;
        }

        protected override void Update() {
            if (_isReleased)
            {
                // Locks painting, stores the statistics, then destroys this component after 0.1
                // seconds.
                _isLocked = true;
                foreach (GameImageController imageController in Images)
                {
                    imageController.ApplyStatistic();
                }

                Destroy(this, 0.1f);
                return;
            }

            touch = TouchController.GetTouchById(TouchId);

            // A default Touch means TouchController no longer has a touch with this id.
            if (touch.Equals(default(Touch)) ||
                touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
                ReleaseTouch();
            }else
                
            if (_isFirstFrame) {
                // This runs only as the else branch of the release check, so the stroke start is
                // seeded on the first live frame.
                _previousPosition = touch.position;
                _isFirstFrame = false;
            }

            if (!_isReleased) {

                // When the device reports pressure it is normalised to 0..1; otherwise 0 is
                // passed.
                if (Input.touchPressureSupported) {
                    CalcBrushRad(_previousPosition, touch.position, touch.pressure / touch.maximumPossiblePressure);
                }
                else {
                    CalcBrushRad(_previousPosition, touch.position, 0f);
                }

                var data = new LineData(_previousPosition,
                    touch.position, _currentRadius, Tool);

                foreach (GameImageController imageController in Images) { 
                    imageController.SetPixels(data);
                }
                _previousPosition = touch.position;
            }
        }
                  
    }
}
