/*
 * Renders a pie chart on the CPU. Init creates the texture and its sprite once and refills every
 * pixel: it takes the pixel's angle from the top, and SliceColor picks a colour by walking the
 * running sum of values. Releasing the component destroys the sprite and the texture.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Controls
{
    /// <summary>
    /// Draws the pie of the painted area by colour into a texture shown by its chart image: slices clockwise from
    /// the top in the given order, the share not covered by the values left clear.
    /// </summary>
    public sealed class PieChartManager : MGComponent
    {
        [SerializeField]
        private Image _chart;
        [SerializeField]
        private int _resolution = 128;

        private Texture2D _texture;

        /// <summary>
        /// Values are shares of the whole circle, and colors needs at least as many entries as
        /// values.
        /// </summary>
        public void Init(float[] values, Color[] colors)
        {
            if (_texture == null)
            {
                _texture = new Texture2D(_resolution, _resolution, TextureFormat.ARGB32, false);
                _chart.sprite = UnityUIUtil.CreateSprite(_texture);
            }
            var pixels = new Color[_resolution * _resolution];
            var radius = _resolution / 2f;
            for (var y = 0; y < _resolution; y++)
            {
                for (var x = 0; x < _resolution; x++)
                {
                    var dx = x + 0.5f - radius;
                    var dy = y + 0.5f - radius;
                    // Atan2(dx, dy) runs clockwise from straight up: a pixel right of centre gives
                    // 0.25 and one below gives 0.5; one left gives -0.25, which is shifted to
                    // 0.75.
                    var share = Mathf.Atan2(dx, dy) / (2f * Mathf.PI);
                    pixels[y * _resolution + x] = dx * dx + dy * dy > radius * radius ? Color.clear : SliceColor(share < 0f ? share + 1f : share, values, colors);
                }
            }
            _texture.SetPixels(pixels);
            _texture.Apply();
        }

        private static Color SliceColor(float share, float[] values, Color[] colors)
        {
            // Example: values {0.5, 0.3} give the first colour for shares below 0.5, the second up
            // to 0.8, and clear beyond.
            var end = 0f;
            for (var i = 0; i < values.Length; i++)
            {
                end += values[i];
                if (share < end)
                {
                    return colors[i];
                }
            }
            return Color.clear;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            if (_texture != null)
            {
                Destroy(_chart.sprite);
                Destroy(_texture);
            }
        }
    }
}
