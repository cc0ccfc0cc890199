/*
 * Keeps the paint state of one game image, plus a per-pixel record of which color indicator
 * painted each pixel. CalculatePosition must run first. It binds the Image, builds the ColorMap
 * from the sprite texture and any saved statistic texture in Model, works out texture and
 * on-screen sizes, and copies the sprite's pixels. Brush strokes arrive through PlaceCircle and
 * full-width rows through PainthorizontalLine. Each stroke or row also stamps the matching
 * indicator ids into ColorMap and marks Model changed. ApplyStatistic and GetStatisticTexture
 * upload those ids to a texture so Model can keep them.
 */
using System;
using BookPainter.Domain.Configs;
using BookPainter.UI.Game.Components;
using BookPainter.UI.Game.Domain;
using Scripts.BookPainter.UI.Game.Domain;
using UnityEngine;
using UnityEngine.Experimental.Rendering;
using UnityEngine.UI;

namespace BookPainter.UI.Components
{
    [RequireComponent(typeof(Image))]
    public class GameImageController : ImageController
    {
        /// <summary>
        /// Supplies a saved statistic texture to CalculatePosition and is marked changed after
        /// every paint step.
        /// </summary>
        public SceneSpriteInfo Model;

        private ColorMap _colorMap;
        private int _opaquePixelsCount;
        private Canvas _canvas;
        private RectTransform _paintingArea;

        /// <summary>
        /// Counts pixels whose current value, read through GetPixel, is fully opaque and differs
        /// from the sprite's source pixel. It reads three pixels per texel over the whole texture,
        /// so the cost grows with width times height.
        /// </summary>
        public int PaintedPixelsCount
        {
            get
            {
                var res = 0;

                for (var i = 0; i < TexWidth; i++)
                {
                    for (var j = 0; j < TexHeight; j++)
                    {
                        if (GetPixel(i, j).a == 1 && GetPixel(i, j) != Image.sprite.texture.GetPixel(i, j))
                        {
                            res++;
                        }
                    }
                }

                return res;

            }
        }

        /// <summary>
        /// Stops at the first fully opaque, non-white source pixel. A texture that is only white or
        /// transparent is scanned to the end and gives false.
        /// </summary>
        public bool HaveNotWhitePixel
        {
            get
            {
                Color color;
                for (var i = 0; i < TexWidth; i++)
                {
                    for (var j = 0; j < TexHeight; j++)
                    {
                        color = Image.sprite.texture.GetPixel(i, j);
                        if (color.a == 1 && color != Color.white)
                        {
                            return true;
                        }
                    }
                }

                return false;

            }
        }

        /// <summary>
        /// The first access builds the byte array. The count is then cached until Clear resets it.
        /// </summary>
        public int OpaquePixelsCount
        {
            get
            {
                CalculateByteArray();

                return _opaquePixelsCount;
            }
        }

        /// <summary>
        /// Zeroing the count and the flag makes the next CalculateByteArray start over. Because
        /// _pixels is null afterwards, CalculatePosition has to run again before the byte array is
        /// rebuilt.
        /// </summary>
        public void Clear()
        {
            _pixels = null;
            _texBites = null;
            _isByteArrayCalculated = false;
            _opaquePixelsCount = 0;

            if (_colorMap != null)
            {
                _colorMap.Clear();
            }
        }

        /// <summary>
        /// Example: a 1024 by 768 sprite, OriginalResolution.x of 2048 and a canvas 1080 pixels
        /// wide give ScaledWidth floor(1024 / 2048 * 1080) = 540. ScaledHeight is floor(0.75 * 540)
        /// = 405, so ScaleX and ScaleY are both about 0.527. The height follows the sprite's
        /// aspect, not the canvas height.
        /// </summary>
        public void CalculatePosition(Canvas canvas, RectTransform paintingArea)
        {
            Image = GetComponent<Image>();
            _paintingArea = paintingArea;
            _canvas = canvas;

            _imageMap = new ImageMap(Image.sprite.texture);
            // When Model.StatisticTexture is set, earlier indicator ids are restored from it. When
            // it is null, ColorMap starts a fresh texture.
            _colorMap = ColorMap.Create(Image.sprite.texture, Model.StatisticTexture);

            TexWidth = Mathf.FloorToInt(Image.sprite.rect.width);
            TexHeight = Mathf.FloorToInt(Image.sprite.rect.height);

            ScaledWidth = Mathf.FloorToInt(Image.sprite.rect.width / OriginalResolution.x * canvas.pixelRect.width);
            ScaledHeight = Mathf.FloorToInt(((float)TexHeight / TexWidth) * ScaledWidth);

            ScaleX = (float)ScaledWidth / TexWidth;
            ScaleY = (float)ScaledHeight / TexHeight;

            _pixels = Image.sprite.texture.GetPixels32();
            _bottomLeftPosition = Camera.main.WorldToScreenPoint(Image.transform.position);

            Image.sprite.texture.Apply();
        }

        /// <summary>
        /// Subtracts the image's current screen position, divides by the texture-to-screen scale,
        /// then divides by the painting area's local scale. Zooming the painting area therefore
        /// still maps a touch to the same texel. The origin is recomputed on each call, so image
        /// movement since CalculatePosition is taken into account.
        /// </summary>
        public override Vector2 GetImagePosition(Vector3 position)
        {
            _bottomLeftPosition = RectTransformUtility.WorldToScreenPoint(_canvas.worldCamera, Image.rectTransform.position);
            var diff = position - _bottomLeftPosition;
            
            return new Vector2((diff.x / ScaleX) / _paintingArea.localScale.x, (diff.y / ScaleY) / _paintingArea.localScale.y);
        }

        /// <summary>
        /// Writes four bytes per pixel in a, r, g, b order, row after row, and counts pixels with
        /// non-zero alpha. The flag keeps this to one run; without it, each call would add to
        /// _opaquePixelsCount again.
        /// </summary>
        protected override void CalculateByteArray()
        {
            if (_isByteArrayCalculated)
            {
                return;
            }

            _texBites = new byte[TexWidth*TexHeight*4];

            var idx = 0;
            for (var y = 0; y < Image.sprite.texture.height; y++)
            {
                for (var x = 0; x < Image.sprite.texture.width; x++)
                {
                    _texBites[idx++] = _pixels[y * TexWidth + x].a;
                    _texBites[idx++] = _pixels[y * TexWidth + x].r;
                    _texBites[idx++] = _pixels[y * TexWidth + x].g;
                    _texBites[idx++] = _pixels[y * TexWidth + x].b;

                    if (_pixels[y * TexWidth + x].a != 0)
                    {
                        _opaquePixelsCount++;
                    }
                }
            }

            _isByteArrayCalculated = true;
        }

        /// <summary>
        /// The base class paints the stroke. Then the same circle's indicator id goes into
        /// ColorMap, so the statistics follow the visible paint.
        /// </summary>
        protected override void PlaceCircle(Vector2 pos, LineData data, bool paintOnAlpha = true)
        {
            base.PlaceCircle(pos, data);

            _colorMap.PlaceCircle(pos, data);
            Model.SetChanged();
        }

        public void ApplyStatistic()
        {
            Model.StatisticTexture = _colorMap.StatisticTexture;
        }

        /// <summary>
        /// Only the y of the screen point is used. x is fixed at 0 and the whole texture row is
        /// painted.
        /// </summary>
        public void PainthorizontalLine(float y, Color color)
        {
            if (!_isByteArrayCalculated)
            {
                CalculateByteArray();
            }

            var startPoint = GetImagePosition(new Vector2(0, y));

            if (startPoint.y >= TexHeight || startPoint.y < 0)
            {
                return;
            }

            // With the a, r, g, b layout, the +1, +2 and +3 offsets write r, g and b and leave
            // alpha untouched. Example: TexWidth 100 and row 3 give start 1200, so pixel 5's red
            // byte sits at 1200 + 1 + 20 = 1221.
            var start = Mathf.FloorToInt(startPoint.y) * TexWidth * 4;
            var col = (Color32) color;

            for (int i = 0; i < TexWidth; i++)
            {
                _texBites[start + 1 + i * 4] = col.r;
                _texBites[start + 2 + i * 4] = col.g;
                _texBites[start + 3 + i * 4] = col.b;
            }

            _colorMap.PaintHorizontalLine(startPoint.y, color);
            Model.SetChanged();
            IsDirty = true;
        }

        public int GetColoredAreaBy(Color colorId)
        {
            return _colorMap.GetColoredAreaBy(colorId);
        }

        public Texture2D GetStatisticTexture()
        {
            return _colorMap.StatisticTexture;
        }

        /// <summary>
        /// Holds one id byte at every fourth position of an array shaped like raw ARGB32 data, so
        /// the ids land in the statistic texture's alpha channel. The other three bytes of each
        /// pixel stay zero.
        /// </summary>
        protected sealed class ColorMap
        {
            private int _width;
            private int _height;
            private Texture2D _statisticTexture;
            private byte[] _statisticBytes;

            private ColorMap()
            {
            }

            /// <summary>
            /// Every read uploads the id bytes and calls Apply, so each access costs a full texture
            /// upload.
            /// </summary>
            public Texture2D StatisticTexture
            {
                get
                {
                    _statisticTexture.LoadRawTextureData(_statisticBytes);
                    _statisticTexture.Apply();
                    return _statisticTexture;
                }
            }

            public void Clear()
            {
                _statisticBytes = null;
            }

            public static ColorMap Create(Texture2D spriteTexture, Texture2D statisticTexture = null)
            {
                var map = new ColorMap {_width = spriteTexture.width, _height = spriteTexture.height};
                
                if (statisticTexture != null)
                {
                    map._statisticTexture = statisticTexture;
                    map._statisticBytes = GetStatisticBytes(statisticTexture);
                }
                else
                {
                    map._statisticTexture = GenerateStatisticTexture(spriteTexture);
                    map._statisticBytes = GenerateStatisticBytes(spriteTexture);
                }

                return map;
            }

            /// <summary>
            /// Reads the ids back from each pixel's alpha, the reverse of the upload in
            /// StatisticTexture.
            /// </summary>
            private static byte[] GetStatisticBytes(Texture2D statisticTexture)
            {
                var pixels = statisticTexture.GetPixels32();
                var bytes = new byte[pixels.Length * 4];

                var i = 0;
                var index = 0;
                while (i < pixels.Length)
                {
                    bytes[index] = pixels[i].a;
                    i++;
                    index += 4;
                }

                return bytes;
            }

            private static Texture2D GenerateStatisticTexture(Texture2D spriteTexture)
            {
                var stat = new Texture2D(spriteTexture.width, spriteTexture.height, TextureFormat.ARGB32, false, false);

                stat.name = "stat_texture_" + UnityEngine.Random.Range(0, 10000);

                return stat;
            }

            /// <summary>
            /// A new map starts with every pixel's id byte at 255 and the other bytes at 0.
            /// </summary>
            private static byte[] GenerateStatisticBytes(Texture2D spriteTexture)
            {
                var pixels = spriteTexture.GetPixels32();
                var bytes = new byte[pixels.Length * 4];

                for (var i = 0; i < bytes.Length; i += 4)
                {
                    bytes[i] = 255;
                }

                return bytes;
            }

            public int GetColoredAreaBy(Color color)
            {
                var res = 0;
                var colorId =
                    (byte)
                        ArrayUtils.IndexOf(AppConfig.ColorConfig.ColorIndicators, color);

                for (var i = 0; i < _statisticBytes.Length; i += 4)
                {
                    if (_statisticBytes[i] == colorId)
                    {
                        res++;
                    }
                }

                return res;
            }

            public void PaintHorizontalLine(float y, Color color)
            {
                // PainthorizontalLine only passes rows inside the texture, so truncating y matches
                // its floor.
                var start = ((int) y) * _width * 4;

                var id = (byte) ArrayUtils.IndexOf(AppConfig.ColorConfig.ColorIndicators,
                    color);


                for (var i = 0; i < _width; i++)
                {
                    _statisticBytes[start + i * 4] = id;
                }
            }

            /// <summary>
            /// data.DrawTool must be a GameDrawToolController, because the id is taken from its
            /// current color indicator.
            /// </summary>
            public void PlaceCircle(Vector2 pos, LineData data)
            {
                var tool = data.DrawTool as GameDrawToolController;
                var id =
                    (byte)
                        ArrayUtils.IndexOf(AppConfig.ColorConfig.ColorIndicators,
                            tool.GetCurrentColorIndicator());

                // p1 and p2 are the brush box clipped to the texture. x and y are how much was cut
                // on the left and bottom, so the gradient is read from the matching column and
                // row. Example: pos.x 3 and radius 5 give p1.x 0, p2.x 8, x 2 and width 8, so
                // gradient columns 2 to 9 cover texture columns 0 to 7.
                var p1 = new Vector2(Mathf.Clamp(pos.x - data.BrushRadius, 0, _width),
                    Mathf.Clamp(pos.y - data.BrushRadius, 0, _height));
                var p2 = new Vector2(Mathf.Clamp(pos.x + data.BrushRadius, 0, _width),
                    Mathf.Clamp(pos.y + data.BrushRadius, 0, _height));

                var x = pos.x - data.BrushRadius < 0
                    ? Mathf.FloorToInt(Mathf.Abs(pos.x - data.BrushRadius))
                    : 0;

                var y = pos.y - data.BrushRadius < 0
                    ? Mathf.FloorToInt(Mathf.Abs(pos.y - data.BrushRadius))
                    : 0;

                var width = Mathf.RoundToInt(p2.x - p1.x);
                var height = Mathf.RoundToInt(p2.y - p1.y);

                var gradients = data.DrawTool.GetGradients(data.BrushRadius);

                for (var yy = 0; yy < height; yy++)
                {
                    var index = (((int) (p1.y) + yy) * _width +((int) p1.x)) * 4;
                    var yIndex = y + yy;

                    for (var xx = 0; xx < width; xx++)
                    {
                        var gradientAlpha = gradients[x + xx, yIndex];

                        // Only pixels inside the brush shape, where the gradient is positive, get
                        // the id. index still advances by one pixel either way.
                        if (gradientAlpha <= 0)
                        {
                            index += 4;
                            continue;
                        }

                        _statisticBytes[index] =id;

                        index += 4;
                    }
                }
            }
        }
    }
}
