// Stand-in for Unity's UnityEngine.Texture (engine not available here): base of textures with size, pixels, filter and wrap modes.
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        protected int _width;
        protected int _height;

        // Rows bottom first: index = y * width + x, y = 0 at the bottom (Unity's order).
        internal Color32[] Pixels = new Color32[0];

        public virtual int width { get { return _width; } set { _width = value; } }
        public virtual int height { get { return _height; } set { _height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        internal void Allocate(int newWidth, int newHeight)
        {
            _width = Math.Max(newWidth, 0);
            _height = Math.Max(newHeight, 0);
            Pixels = new Color32[_width * _height];
        }

        // x, y in texel units (texel i covers [i, i+1)); clamps at the edges.
        internal Color Sample(float x, float y, bool bilinear)
        {
            if (_width == 0 || _height == 0)
            {
                return Color.clear;
            }
            if (!bilinear)
            {
                return Pixels[ClampY((int)Math.Floor(y)) * _width + ClampX((int)Math.Floor(x))];
            }
            float fx = x - 0.5f;
            float fy = y - 0.5f;
            int x0 = (int)Math.Floor(fx);
            int y0 = (int)Math.Floor(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            int x1 = ClampX(x0 + 1);
            int y1 = ClampY(y0 + 1);
            x0 = ClampX(x0);
            y0 = ClampY(y0);
            Color bottom = Color.LerpUnclamped(Pixels[y0 * _width + x0], Pixels[y0 * _width + x1], tx);
            Color top = Color.LerpUnclamped(Pixels[y1 * _width + x0], Pixels[y1 * _width + x1], tx);
            return Color.LerpUnclamped(bottom, top, ty);
        }

        private int ClampX(int x)
        {
            return x < 0 ? 0 : x >= _width ? _width - 1 : x;
        }

        private int ClampY(int y)
        {
            return y < 0 ? 0 : y >= _height ? _height - 1 : y;
        }
    }
}
