/*
 * Draws a brush stroke onto Image while a touch lasts. Each frame it sends a segment from the last
 * touch position to the current one, shifted left by XShift, with a radius that grows with stroke
 * speed. Tool, Image and TouchController must be set before OnStart and Update run. After
 * ReleaseTouch it keeps drawing until it destroys itself 0.1 s later.
 */
using SyroLio.UI;
using Scripts.BookPainter.UI.Game.Domain;
using UnityEngine;

namespace BookPainter.UI
{
    public class PaintBehaviour : MGComponent
    {
        protected TouchController _touchController;

        public float XShift;
        public ImageController Image;

        public virtual TouchController TouchController
        {
            protected get { return _touchController; }
            set
            {
                _touchController = value;
                _previousPosition = TouchController.TouchPosition;

            }
        }

        protected Vector3 _previousPosition;
        protected bool _isLocked;

        protected bool _isReleased;
        protected int _currentRadius;
        protected float _prevSpeed;

        /// <summary>
        /// Speed cap in units per second; at or above it the target radius reaches Tool.MaxRadius.
        /// </summary>
        protected float _maxSpeed = 3000;

        public Color BrushColor { protected get; set; }
        public DrawToolController Tool { protected get; set; }

        void Awake()
        {
            _isLocked = false;
            _isReleased = false;
        }

        public virtual void ReleaseTouch()
        {
            _isReleased = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _currentRadius = Tool.MinRadius;
            // Applies the XShift that the TouchController setter's stored position lacks.
            _previousPosition = new Vector2(TouchController.TouchPosition.x - XShift, TouchController.TouchPosition.y);
        }

        protected virtual void Update()
        {
            var from = (Vector2)_previousPosition;
            var to = new Vector2(TouchController.TouchPosition.x - XShift, TouchController.TouchPosition.y);

            CalcBrushRad(from, to);
            LineData drawData = new LineData(from, to, _currentRadius, Tool);
            Image.SetPixels(drawData);
            _previousPosition = new Vector2(TouchController.TouchPosition.x - XShift, TouchController.TouchPosition.y);

            if (_isReleased)
            {
                _isLocked = true;
                Destroy(this, 0.1f); 
            }
        }

        /// <summary>
        /// Target radius is MaxRadius times the clamped, normalized speed, kept within
        /// MinRadius..MaxRadius, and is eased toward at 5·dt when accelerating, else 2·dt. Example:
        /// Min 6, Max 30, 30 units in 0.02 s gives speed 1500, target 15; from 6 with t 0.1 the
        /// radius becomes 7.
        /// </summary>
        protected void CalcBrushRad(Vector2 from, Vector2 to, float pressureVal = 0f)
        {
            int lDistance = Mathf.RoundToInt(Vector2.Distance(from, to));
            float speed = Mathf.Clamp(lDistance / Time.deltaTime, 0, _maxSpeed);
            float speedNormalized = speed / _maxSpeed;
            speedNormalized = Mathf.Max(speedNormalized, pressureVal);

            int min = Tool.MinRadius;
            // Pressure on a fixed-size tool lowers the floor to a third (integer division, 9 to
            // 3), so the radius can still vary.
            if (pressureVal > 0 && min == Tool.MaxRadius)
            {
                min /= 3;
            }

            int max = Mathf.RoundToInt(Tool.MaxRadius * speedNormalized);

            float delta = speed > _prevSpeed ? 5 : 2;
            delta *= Time.deltaTime;
            max = Mathf.Clamp(max, min, Tool.MaxRadius);

            _currentRadius = Mathf.RoundToInt(Mathf.Lerp(_currentRadius, max, delta));
            _prevSpeed = speed;
        }
    }
}
