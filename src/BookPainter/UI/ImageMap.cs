using UnityEngine;

namespace BookPainter.UI
{
    /// <summary>Which pixels of a piece are paintable (opaque), taken from its texture when the piece is placed.</summary>
    public class ImageMap
    {
        private readonly bool[] _opaque;

        public ImageMap(Texture2D texture)
        {
            Width = texture.width;
            Height = texture.height;
            var pixels = texture.GetPixels32();
            _opaque = new bool[pixels.Length];
            for (var i = 0; i < pixels.Length; i++)
            {
                _opaque[i] = pixels[i].a != 0;
            }
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool IsOpaque(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Width && y < Height && _opaque[y * Width + x];
        }
    }
}
