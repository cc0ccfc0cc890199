/*
 * Turns touch strokes into a mask over a background image. Strokes arrive in screen coordinates,
 * are mapped into texel space and are stamped as circles into a raw ARGB byte buffer, which
 * LateUpdate uploads to the mask texture at most once per frame. BgImageTex must run first to
 * create the blank mask sprite, then CalculatePosition to read its size, scale and pixels, because
 * CalculateByteArray and PlaceCircle both depend on those values. Clear tweens the eraser graphic
 * home, hides the mask image and rebuilds the buffer from the stored pixels with every first byte
 * zeroed.
 */
using BookPainter.Domain.Configs;
using BookPainter.Legacy;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Scripts.BookPainter.UI.Game.Domain;
using System;
using SyroLio.UI.Atlas;

namespace BookPainter.UI.MainMenu.Components
{
    public sealed class MainMenuImageController : ImageController
    {
        [SerializeField] private Mask _mask;
        [SerializeField] private Canvas _canvas;
        [SerializeField] private Image _image;
        [SerializeField] private ExtendedImage _bgImage;
        [SerializeField] private Image _eraserHolder;

        /// <summary>
        /// Local position captured in OnStart; SetEraserStartPos tweens the eraser back to it.
        /// </summary>
        private Vector3 _earserStartPos;

        public void BgImage(string spriteName)
        {
            _bgImage.SetSprite(spriteName);
        }

        public void BgImageTex(Texture2D tex)
        {
            _bgImage.SetSpriteTex(tex);

            // The mask texture matches the background's size so texel coordinates line up, and
            // ARGB32 gives the four-bytes-per-texel layout that CalculateByteArray writes.
            var t = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);
            t.name = "gbTexture_texture_" + UnityEngine.Random.Range(0, 10000).ToString();

            // Pivot at the lower-left corner.
            _image.sprite = Sprite.Create(
                t, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _earserStartPos = _eraserHolder.transform.localPosition;
        }

        public void CalculatePosition()
        {
            Image = _image;
            TexWidth = Mathf.FloorToInt(Image.sprite.rect.width);
            TexHeight = Mathf.FloorToInt(Image.sprite.rect.height);
            // Converts the image's height at the reference resolution into real screen pixels.
            // Example: rect height 400, OriginalResolution.y 800 and canvas pixel height 1600 give
            // 800.
            ScaledHeight = Mathf.FloorToInt(Image.rectTransform.rect.height / OriginalResolution.y * _canvas.pixelRect.height);
            // Width follows the texture's aspect ratio. A 512x256 texture at ScaledHeight 800
            // gives 1600, so ScaleX and ScaleY both come out 3.125 screen pixels per texel.
            ScaledWidth = Mathf.FloorToInt((float)TexWidth / TexHeight * ScaledHeight);
            ScaleX = (float)ScaledWidth / TexWidth;
            ScaleY = (float)ScaledHeight / TexHeight;

            // Source colours for CalculateByteArray, read once here and not on every rebuild.
            _pixels = Image.sprite.texture.GetPixels32();

            ProfilerUtils.Log(string.Format("CalculatePosition: W: {0}. H: {1}. len: {2}", TexWidth, TexHeight, _pixels.Length));
            
            _imageMap = new ImageMap(Image.sprite.texture);
        }

        public void SetEraserPosition(Vector2 pos)
        {
            var worldPosition = Vector3.zero;

            // Places the eraser where the screen point meets the canvas plane, as seen by the
            // canvas camera.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(_canvas.transform as RectTransform, pos, _canvas.worldCamera, out worldPosition);
            _eraserHolder.transform.position = worldPosition;
        }

        public void SetEraserWorkingPosition()
        {
            // Kills running tweens without completing them, so an earlier move or rotation can't
            // fight the new one.
            _eraserHolder.transform.DOKill(false);
            _eraserHolder.transform.DOLocalRotate(new Vector3(0, 0, 231), 0.4f);
        }

        private void SetEraserStartPos()
        {
            _eraserHolder.transform.DOKill(false);
            // Hides the mask image; nothing in this class shows it again.
            Image.gameObject.SetActive(false);
            _eraserHolder.transform.DOLocalRotate(new Vector3(0, 0, 293), 0.4f);
            _eraserHolder.transform.DOLocalMove(_earserStartPos, 0.5f, false);
        }

        public void Clear()
        {
            SetEraserStartPos();

            // Forces a rebuild, because CalculateByteArray otherwise returns at once when a buffer
            // already exists.
            _isByteArrayCalculated = false;
            CalculateByteArray();
        }

        protected override void CalculateByteArray()
        {
            ProfilerUtils.Log("CalculateByteArray");
            // This guard keeps SetPixels, which calls this method on every stroke, from
            // overwriting bytes that were already painted.
            if (_isByteArrayCalculated)
            {
                return;
            }
            int h = TexHeight;
            int w = TexWidth;

            ProfilerUtils.Log(string.Format("CalculateByteArray: W: {0}. H: {1}" , w, h));

            _texBites = new byte[w * h * 4]; // ARGB

            var k = 0;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    // The first byte of each texel starts at zero. For the ARGB32 mask texture
                    // that byte is alpha, so the rebuilt mask starts transparent while RGB come
                    // from _pixels.
                    _texBites[k++] = 0;
                    _texBites[k++] = _pixels[i * w + j].r;
                    _texBites[k++] = _pixels[i * w + j].g;
                    _texBites[k++] = _pixels[i * w + j].b;
                }
            }

            // Schedules the upload in LateUpdate.
            IsDirty = true;
            _isByteArrayCalculated = true;
        }

        /// <summary>
        /// Uploads the whole buffer once per frame, however many strokes set IsDirty, so stamping
        /// never touches the texture directly.
        /// </summary>
        protected override void LateUpdate()
        {
            if (IsDirty)
            {
                _image.sprite.texture.LoadRawTextureData(_texBites);
                _image.sprite.texture.Apply();
                IsDirty = false;
            }
        }

        /// <summary>
        /// Maps a screen position to texel coordinates. Example: position (300, 200), bottom-left
        /// (100, 100) and ScaleX and ScaleY of 2 give (100, 50).
        /// </summary>
        public override Vector2 GetImagePosition(Vector3 position)
        {
            var p = position - _bottomLeftPosition;
           
            return new Vector2(p.x / ScaleX, p.y / ScaleY);
        }

        public override void SetPixels(LineData lineData)
        {   
            CalculateByteArray();
            // Spacing between stamps: the tool's minimum distance if it is positive, otherwise
            // half the brush radius.
            var distance = lineData.DrawTool.MinDistance > 0 ? lineData.DrawTool.MinDistance : lineData.BrushRadius / 2;            
            // Example: Length 10 and distance 2 give 6 stamps with coef 1/6. The +1 keeps at least
            // one stamp for a zero-length line.
            var step = Mathf.RoundToInt(lineData.Length / distance) + 1;
            var coef = 1f / step;
            
            var startPos = GetImagePosition(lineData.StartPoint);
            var targetPos = GetImagePosition(lineData.EndPoint);

            var fraction = new Vector2((targetPos.x - startPos.x) * coef, (targetPos.y - startPos.y) * coef);
            var pos = startPos;

            // The step is added before stamping, so circles land from start + fraction through
            // targetPos and the start point itself is not stamped.
            for (int i = 0; i < step; i++)
            {
                pos.x += fraction.x;
                pos.y += fraction.y;
                PlaceCircle(pos, lineData);
            }
        }

        protected override void PlaceCircle(Vector2 pos, LineData data, bool paintOnAlpha = true)
        {
            // Clips the brush's bounding box to the texture; start and end are its texel corners.
            var start = new Vector2(Mathf.Clamp(pos.x - data.BrushRadius, 0, Image.sprite.texture.width), Mathf.Clamp(pos.y - data.BrushRadius, 0, Image.sprite.texture.height));
            var end = new Vector2(Mathf.Clamp(pos.x + data.BrushRadius, 0, Image.sprite.texture.width), Mathf.Clamp(pos.y + data.BrushRadius, 0, Image.sprite.texture.height));
            // How far the box sticks out past the left or bottom edge, so that gradient sampling
            // skips the clipped part of the brush. Example: pos.x 3 and radius 8 give an offset of
            // 5 and a box starting at 0.
            var startOffsetX = (pos.x - data.BrushRadius) < 0 ? Mathf.FloorToInt(Mathf.Abs(pos.x - data.BrushRadius)) : 0;
            var startOffsetY = (pos.y - data.BrushRadius) < 0 ? Mathf.FloorToInt(Mathf.Abs(pos.y - data.BrushRadius)) : 0;
            var width = Mathf.RoundToInt(end.x - start.x);
            var height = Mathf.RoundToInt(end.y - start.y);
           var gradients = data.DrawTool.GetGradients( data.BrushRadius);

            // Skips the stamp when the gradient table holds fewer entries than the clipped box
            // needs.
            if (gradients.Length < width * height)
            {
                return;
            }

            var p = 0;
            var index = 0;
            float val;

            for (int i = 0; i < height; i++)
            {
                // Byte offset of the first byte of texel (start.x, start.y + i); each row is
                // TexWidth * 4 bytes.
                index = (int) start.y * TexWidth * 4 +(int) start.x * 4 + i * TexWidth * 4;
                p = startOffsetY + i;
                for (int j = 0; j < width; j++)
                {
                    val = gradients[startOffsetX + j, p];

                    // Any gradient value above zero and at most one rounds up to 1, which raises
                    // the byte to 255. The result is capped at 255, and a value of zero leaves the
                    // byte unchanged.
                    _texBites[index] = (byte)Mathf.Min(255, _texBites[index] + Mathf.CeilToInt(val) * 255);
                    index = index + 4;
                }
            }
            IsDirty = true;
        }
    }
}
