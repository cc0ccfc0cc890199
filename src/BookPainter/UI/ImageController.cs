/*
 * Paints one picture piece in memory and shows the result. Screen points become texture
 * coordinates through the bottom-left position and scale. SetPixels spreads evenly spaced circle
 * stamps along a line, and each stamp blends the tool's colours into a byte buffer weighted by the
 * tool's gradient. The buffer is built once from the pixel snapshot, and LateUpdate uploads it to
 * the sprite texture at most once per frame, only after a stamp marked it dirty.
 */
using Scripts.BookPainter.UI.Game.Domain;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI
{
    /// <summary>
    /// A paintable picture piece: maps screen points to texture pixels, stamps the tool's colours through its
    /// gradient into an A,R,G,B buffer and uploads the buffer to the sprite texture when it changed.
    /// </summary>
    public class ImageController : MGComponent
    {
        /// <summary>Design resolution of the art (screen pixels at scale 1).</summary>
        public static Vector2 OriginalResolution = new Vector2(1136f, 640f);

        /// <summary>
        /// TexWidth and TexHeight must match the size of the pixel snapshot and of the sprite
        /// texture.
        /// </summary>
        public Image Image;
        public int TexWidth;
        public int TexHeight;

        protected int ScaledWidth;
        protected int ScaledHeight;
        protected float ScaleX = 1f;
        protected float ScaleY = 1f;
        /// <summary>
        /// Screen-space origin subtracted in GetImagePosition.
        /// </summary>
        protected Vector3 _bottomLeftPosition;
        /// <summary>
        /// Unpainted snapshot, row-major, pixel (x,y) at y*TexWidth+x.
        /// </summary>
        protected Color32[] _pixels;
        /// <summary>
        /// Four bytes per pixel in A,R,G,B order, same pixel order as the snapshot.
        /// </summary>
        protected byte[] _texBites;
        protected bool _isByteArrayCalculated;
        protected ImageMap _imageMap;

        public bool IsDirty { get; set; }

        #region Positions and pixels
        public virtual Vector2 GetImagePosition(Vector3 screenPos)
        {
            // Screen (600,400), origin (100,100), scale 2 gives image (250,150).
            var p = screenPos - _bottomLeftPosition;
            return new Vector2(p.x / ScaleX, p.y / ScaleY);
        }

        /// <summary>The original pixel of the piece (not the painted one); clear outside the piece.</summary>
        public Color GetPixel(int x, int y)
        {
            // Reads the snapshot, so painting never changes what this returns.
            if (x < 0 || y < 0 || x >= TexWidth || y >= TexHeight)
            {
                return Color.clear;
            }
            return _pixels[y * TexWidth + x];
        }
        #endregion

        #region Painting
        public virtual void SetPixels(LineData line)
        {
            CalculateByteArray();
            // Stamp spacing is the tool's MinDistance if positive, else half the radius but at
            // least 1: radius 10 gives 5.
            var distance = line.DrawTool.MinDistance > 0 ? line.DrawTool.MinDistance : Mathf.Max(1, line.BrushRadius / 2);
            // About Length divided by spacing, rounded, plus one; Length 20 at spacing 5 gives 5
            // stamps.
            var steps = Mathf.RoundToInt(line.Length / distance) + 1;
            var start = GetImagePosition(line.StartPoint);
            var end = GetImagePosition(line.EndPoint);
            var fraction = (end - start) / steps;
            var pos = start;
            for (var i = 0; i < steps; i++)
            {
                // Advancing before stamping means the start point itself is skipped and the last
                // stamp lands exactly on the end.
                pos += fraction;
                PlaceCircle(pos, line);
            }
        }

        protected virtual void PlaceCircle(Vector2 pos, LineData data, bool paintOnAlpha = true)
        {
            PlaceCircle(pos, Vector2.zero, data, paintOnAlpha);
        }

        /// <summary>
        /// Stamps one circle: the rectangle around pos clipped to the texture, colours from the tool (offset in
        /// pattern space), blended into R,G,B by the gradient weight; alpha is kept.
        /// </summary>
        protected void PlaceCircle(Vector2 pos, Vector2 offset, LineData data, bool paintOnAlpha)
        {
            var r = data.BrushRadius;
            // Clipping example: pos.x 3, r 10, width 100 gives startX 0, width 13 and offX 7, so
            // matrix columns 7 to 19 are used.
            var startX = Mathf.Clamp(pos.x - r, 0, TexWidth);
            var startY = Mathf.Clamp(pos.y - r, 0, TexHeight);
            var width = Mathf.RoundToInt(Mathf.Clamp(pos.x + r, 0, TexWidth) - startX);
            var height = Mathf.RoundToInt(Mathf.Clamp(pos.y + r, 0, TexHeight) - startY);
            if (width <= 0 || height <= 0)
            {
                // A stamp fully outside the texture leaves IsDirty as it was.
                return;
            }
            var offX = pos.x - r < 0 ? Mathf.FloorToInt(Mathf.Abs(pos.x - r)) : 0;
            var offY = pos.y - r < 0 ? Mathf.FloorToInt(Mathf.Abs(pos.y - r)) : 0;

            // Colours are sampled at texture coordinates plus the pattern offset and indexed like
            // the gradient.
            var colors = data.DrawTool.GetPixels((int)startX + (int)offset.x, (int)startY + (int)offset.y, r);
            var gradients = data.DrawTool.GetGradients(r);
            // Loops stop at the smaller of the two matrices.
            var maxX = Mathf.Min(gradients.GetLength(0), colors.GetLength(0));
            var maxY = Mathf.Min(gradients.GetLength(1), colors.GetLength(1));

            for (var i = 0; i < height && offY + i < maxY; i++)
            {
                var y = (int)startY + i;
                for (var j = 0; j < width && offX + j < maxX; j++)
                {
                    var a = gradients[offX + j, offY + i];
                    var x = (int)startX + j;
                    // Zero weight is skipped; with paintOnAlpha false only pixels opaque in the
                    // image map are painted.
                    if (a <= 0f || (!paintOnAlpha && !_imageMap.IsOpaque(x, y)))
                    {
                        continue;
                    }
                    var color = colors[offX + j, offY + i];
                    // Byte 0 of each pixel is alpha and is left untouched.
                    var idx = (y * TexWidth + x) * 4;
                    _texBites[idx + 1] = Blend(_texBites[idx + 1], color.r, a);
                    _texBites[idx + 2] = Blend(_texBites[idx + 2], color.g, a);
                    _texBites[idx + 3] = Blend(_texBites[idx + 3], color.b, a);
                }
            }
            IsDirty = true;
        }

        private static byte Blend(byte from, byte to, float weight)
        {
            // Linear blend with weight clamped to 0..1: from 200 toward 100 at 0.25 gives 175.
            return (byte)Mathf.RoundToInt(from + (to - from) * Mathf.Clamp01(weight));
        }

        /// <summary>Builds the A,R,G,B working buffer from the pixel snapshot once.</summary>
        protected virtual void CalculateByteArray()
        {
            // Built only once; later changes to the snapshot are not picked up.
            if (_isByteArrayCalculated)
            {
                return;
            }
            _texBites = new byte[TexWidth * TexHeight * 4];
            // Bounded by both lengths in case the snapshot and buffer sizes differ.
            for (int i = 0, k = 0; i < _pixels.Length && k < _texBites.Length; i++)
            {
                _texBites[k++] = _pixels[i].a;
                _texBites[k++] = _pixels[i].r;
                _texBites[k++] = _pixels[i].g;
                _texBites[k++] = _pixels[i].b;
            }
            _isByteArrayCalculated = true;
        }

        protected virtual void LateUpdate()
        {
            // Uploading in LateUpdate batches every stamp made this frame into one texture upload.
            if (!IsDirty)
            {
                return;
            }
            var texture = Image.sprite.texture;
            texture.LoadRawTextureData(_texBites);
            texture.Apply();
            IsDirty = false;
        }
        #endregion
    }
}
