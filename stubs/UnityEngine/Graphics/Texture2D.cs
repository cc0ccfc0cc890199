// Stand-in for Unity's UnityEngine.Texture2D (engine not available here): real pixels in memory, raw data, PNG through BigGustave, packing, ReadPixels.
using System;
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public partial class Texture2D : Texture
    {
        private TextureFormat _format;

        #region Construction

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false)
        {
        }

        // New pixels are transparent black.
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            // mipChain and linear are ignored, so only one pixel level exists here, while Unity
            // builds mip levels when mipChain is true.
            _format = textureFormat;
            Allocate(width, height);
        }

        public void Resize(int width, int height)
        {
            Allocate(width, height);
        }

        /// <summary>
        /// Empty here, unlike Unity, where Apply uploads pixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        #endregion

        #region Pixels

        public Color GetPixel(int x, int y)
        {
            if (_width == 0 || _height == 0)
            {
                return Color.clear;
            }
            if (wrapMode == TextureWrapMode.Clamp)
            {
                return Pixels[Mathf.Clamp(y, 0, _height - 1) * _width + Mathf.Clamp(x, 0, _width - 1)];
            }
            return Pixels[Wrap(y, _height) * _width + Wrap(x, _width)];
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, _width, _height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = Pixels[(y + j) * _width + x + i];
                }
            }
            return result;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])Pixels.Clone();
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height)
            {
                Pixels[y * _width + x] = Quantize(color);
            }
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, _width, _height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("SetPixels: array of colors has the wrong size");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    Pixels[(y + j) * _width + x + i] = Quantize(colors[j * blockWidth + i]);
                }
            }
        }

        private static int Wrap(int value, int size)
        {
            return value < 0 || value >= size ? ((value % size) + size) % size : value;
        }

        private Color32 Quantize(Color32 c)
        {
            switch (_format)
            {
                case TextureFormat.RGB24:
                    return new Color32(c.r, c.g, c.b, 255);
                case TextureFormat.Alpha8:
                    return new Color32(255, 255, 255, c.a);
                case TextureFormat.ARGB4444:
                    return new Color32((byte)((c.r >> 4) * 17), (byte)((c.g >> 4) * 17), (byte)((c.b >> 4) * 17), (byte)((c.a >> 4) * 17));
                default:
                    return c;
            }
        }

        #endregion

        #region Raw data

        // ARGB32: A,R,G,B bytes; RGBA32: R,G,B,A; RGB24: R,G,B; Alpha8: A; ARGB4444: 16-bit little endian A4R4G4B4. Rows bottom first.
        public void LoadRawTextureData(byte[] data)
        {
            int size = BytesPerPixel(_format);
            if (data == null || data.Length < Pixels.Length * size)
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            // Formats other than the five handled below pass the size check as four bytes per
            // pixel, yet leave every pixel unchanged here, while Unity loads raw data for any
            // texture format.
            for (int i = 0, o = 0; i < Pixels.Length; i++, o += size)
            {
                switch (_format)
                {
                    case TextureFormat.ARGB32:
                        Pixels[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]);
                        break;
                    case TextureFormat.RGBA32:
                        Pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
                        break;
                    case TextureFormat.RGB24:
                        Pixels[i] = new Color32(data[o], data[o + 1], data[o + 2], 255);
                        break;
                    case TextureFormat.Alpha8:
                        Pixels[i] = new Color32(255, 255, 255, data[o]);
                        break;
                    case TextureFormat.ARGB4444:
                        int v = data[o] | (data[o + 1] << 8);
                        Pixels[i] = new Color32((byte)(((v >> 8) & 15) * 17), (byte)(((v >> 4) & 15) * 17), (byte)((v & 15) * 17), (byte)(((v >> 12) & 15) * 17));
                        break;
                }
            }
        }

        private static int BytesPerPixel(TextureFormat format)
        {
            switch (format)
            {
                case TextureFormat.Alpha8:
                    return 1;
                case TextureFormat.ARGB4444:
                    return 2;
                case TextureFormat.RGB24:
                    return 3;
                default:
                    return 4;
            }
        }

        #endregion

        #region PNG

        // PNG rows are top first; texture rows bottom first.
        public byte[] EncodeToPNG()
        {
            // Always with alpha (RGB24 pixels are opaque): without it BigGustave writes few-colour images as sub-byte palettes it cannot read back.
            var builder = PngBuilder.Create(_width, _height, true);
            for (int y = 0; y < _height; y++)
            {
                int row = (_height - 1 - y) * _width;
                for (int x = 0; x < _width; x++)
                {
                    Color32 c = Pixels[row + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, y);
                }
            }
            return builder.Save();
        }

        // Replaces size and pixels; the texture becomes ARGB32 (as Unity does for PNG). Returns false for data that is not a PNG.
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            // markNonReadable is ignored and only PNG is decoded. Unity also accepts JPG and, when
            // markNonReadable is true, drops the CPU copy of the pixels.
            Png png;
            try
            {
                png = Png.Open(data);
            }
            catch (Exception)
            {
                return false;
            }
            _format = TextureFormat.ARGB32;
            Allocate(png.Width, png.Height);
            Dictionary<int, byte> paletteAlpha = PaletteAlpha(data);
            for (int y = 0; y < _height; y++)
            {
                int row = (_height - 1 - y) * _width;
                for (int x = 0; x < _width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    byte alpha;
                    if (paletteAlpha == null || !paletteAlpha.TryGetValue((p.R << 16) | (p.G << 8) | p.B, out alpha))
                    {
                        alpha = p.A;
                    }
                    Pixels[row + x] = new Color32(p.R, p.G, p.B, alpha);
                }
            }
            return true;
        }

        // BigGustave ignores tRNS for palette images: colour -> alpha from PLTE and tRNS, or null.
        private static Dictionary<int, byte> PaletteAlpha(byte[] data)
        {
            byte[] palette = null;
            for (int i = 8; i + 8 <= data.Length;)
            {
                int length = (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
                string type = System.Text.Encoding.ASCII.GetString(data, i + 4, 4);
                if (type == "IHDR" && data[i + 17] != 3)
                {
                    return null;
                }
                if (type == "PLTE")
                {
                    palette = new byte[length];
                    Array.Copy(data, i + 8, palette, 0, length);
                }
                if (type == "tRNS" && palette != null)
                {
                    var result = new Dictionary<int, byte>();
                    for (int k = 0; k < length && k * 3 + 2 < palette.Length; k++)
                    {
                        int rgb = (palette[k * 3] << 16) | (palette[k * 3 + 1] << 8) | palette[k * 3 + 2];
                        if (!result.ContainsKey(rgb))
                        {
                            result[rgb] = data[i + 8 + k];
                        }
                    }
                    return result;
                }
                i += length + 12;
            }
            return null;
        }

        #endregion

        #region Packing and reading

        // Shelf packing (tallest first) into the smallest power-of-two atlas that holds them; scaled down if over the maximum size.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int count = textures.Length;
            int[] order = Enumerable.Range(0, count).OrderByDescending(i => textures[i].height).ToArray();
            var px = new int[count];
            var py = new int[count];
            int atlasWidth = 1;
            int atlasHeight = 1;
            for (; ; atlasWidth *= 2)
            {
                int used = Shelf(textures, order, padding, atlasWidth, px, py);
                if (used >= 0 && NextPowerOfTwo(used) <= atlasWidth)
                {
                    atlasHeight = NextPowerOfTwo(used);
                    break;
                }
            }
            Allocate(atlasWidth, atlasHeight);
            var rects = new Rect[count];
            for (int i = 0; i < count; i++)
            {
                Texture2D t = textures[i];
                for (int y = 0; y < t.height; y++)
                {
                    Array.Copy(t.Pixels, y * t.width, Pixels, (py[i] + y) * _width + px[i], t.width);
                }
                rects[i] = new Rect((float)px[i] / _width, (float)py[i] / _height, (float)t.width / _width, (float)t.height / _height);
            }
            int largest = Math.Max(_width, _height);
            if (largest > maximumAtlasSize)
            {
                ScaleTo(_width * maximumAtlasSize / largest, _height * maximumAtlasSize / largest);
            }
            return rects;
        }

        private static int Shelf(Texture2D[] textures, int[] order, int padding, int atlasWidth, int[] px, int[] py)
        {
            int x = 0;
            int y = 0;
            int rowHeight = 0;
            foreach (int i in order)
            {
                int w = textures[i].width;
                if (w > atlasWidth)
                {
                    return -1;
                }
                if (x > 0 && x + w > atlasWidth)
                {
                    y += rowHeight + padding;
                    x = 0;
                    rowHeight = 0;
                }
                px[i] = x;
                py[i] = y;
                x += w + padding;
                rowHeight = Math.Max(rowHeight, textures[i].height);
            }
            return Math.Max(y + rowHeight, 1);
        }

        private static int NextPowerOfTwo(int value)
        {
            int p = 1;
            while (p < value)
            {
                p *= 2;
            }
            return p;
        }

        private void ScaleTo(int newWidth, int newHeight)
        {
            var source = new Texture2D(_width, _height, _format, false);
            source.Pixels = Pixels;
            Allocate(Math.Max(newWidth, 1), Math.Max(newHeight, 1));
            float sx = (float)source.width / _width;
            float sy = (float)source.height / _height;
            for (int y = 0; y < _height; y++)
            {
                for (int x = 0; x < _width; x++)
                {
                    Pixels[y * _width + x] = source.Sample((x + 0.5f) * sx, (y + 0.5f) * sy, true);
                }
            }
        }

        // Copies the source rect (bottom-left origin) of RenderTexture.active to (destX, destY) of this texture.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, false);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // With no active RenderTexture the copied pixels become transparent black here,
            // whereas Unity reads them from the screen.
            Texture from = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int fx = sx + i;
                    int fy = sy + j;
                    int tx = destX + i;
                    int ty = destY + j;
                    if (tx < 0 || ty < 0 || tx >= _width || ty >= _height)
                    {
                        continue;
                    }
                    bool inside = from != null && fx >= 0 && fy >= 0 && fx < from.width && fy < from.height;
                    Pixels[ty * _width + tx] = Quantize(inside ? from.Pixels[fy * from.width + fx] : new Color32(0, 0, 0, 0));
                }
            }
        }

        #endregion
    }
}
