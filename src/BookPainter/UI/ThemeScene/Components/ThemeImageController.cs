/*
 * A theme image that can be painted. CalculatePosition must run first: it reads the Image, derives
 * the on-screen size and the screen-to-texture scale from the sprite and the canvas, and caches
 * the pixels. CalculateByteArray then builds an ARGB byte array from those pixels and shares it
 * per texture. GetImagePosition turns a screen point into texture coordinates. PlaceCircle stamps
 * with the offset set by the group and marks the sprite info as changed.
 */
using BookPainter.Domain;
using BookPainter.Domain.Configs;
using BookPainter.UI.Game.Domain;
using BookPainter.UI.ColoringScene.Domain.ImageModel;
using SyroLio.Core;
using SyroLio.Domain.Interfaces;
using SyroLio.Tools;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.CommonUI.Domain;
using BookPainter.UI.ThemeScene.Domain;
using Scripts.BookPainter.UI.Game.Domain;

namespace BookPainter.UI.ThemeScene.Components
{
	public sealed class ThemeImageController : ImageController
	{
		public ThemeSpriteInfo SpriteInfo;
		private ThemeSceneController _sceneController;
		public Vector2 DrawPositionOffset = new Vector2();

		public void CalculatePosition(ThemeSceneController sceneController)
		{
			_sceneController = sceneController;
			Image = gameObject.GetComponent<Image>();
			var sprite = Image.sprite;

			TexWidth = Mathf.FloorToInt(sprite.rect.width);
			TexHeight = Mathf.FloorToInt(sprite.rect.height);
			
			// The height is scaled by the canvas pixel height relative to OriginalResolution.y.
			// The width keeps the texture's aspect: a 200x100 texture with ScaledHeight 540 gives
			// ScaledWidth 1080 and ScaleX 5.4.
			ScaledHeight = Mathf.FloorToInt((Image.rectTransform.rect.height / OriginalResolution.y) * sceneController.View.Canvas.pixelRect.height);
			ScaledWidth = Mathf.FloorToInt((float)TexWidth / (float)TexHeight * ScaledHeight);

			// On low-level devices the scale is doubled, so GetImagePosition maps a screen offset
			// to half as many texture pixels.
			if (PatchManager.isLowLevelDevice)
			{
				ScaleX = (float)ScaledWidth / (float)(TexWidth) * 2;
				ScaleY = (float)ScaledHeight / (float)(TexHeight) * 2;
			}
			else
			{
				ScaleX = (float)ScaledWidth / (float)(TexWidth);
				ScaleY = (float)ScaledHeight / (float)(TexHeight);
			}

			_pixels = sprite.texture.GetPixels32();
			_imageMap = new ImageMap(sprite.texture);
		}

		protected override void CalculateByteArray()
		{
			if (_isByteArrayCalculated)
				return;

			var tex = Image.sprite.texture;
			// Byte arrays are cached in AppModel per texture, so images that share a texture reuse
			// a single array. The array holds four bytes per pixel in A, R, G, B order, row by
			// row; a 100x50 texture gives 20000 bytes.
			if (!AppModel.Instance.ByteMatrices.TryGetValue(tex, out _texBites))
			{
				var height = tex.height;
				var width = tex.width;
				_texBites = new byte[width * height * 4];

				int counter = 0;
				Color32 color;
				for (var i = 0; i < height; i += 1)
					for (var j = 0; j < width; j += 1)
					{
						color = _pixels[i * width + j];
						_texBites[counter++] = color.a;
						_texBites[counter++] = color.r;
						_texBites[counter++] = color.g;
						_texBites[counter++] = color.b;
					}

				AppModel.Instance.ByteMatrices.Add(tex, _texBites);
			}

			_isByteArrayCalculated = true;
		}

		public override Vector2 GetImagePosition(Vector3 position)
		{
			// Takes the touch position relative to the image rect's screen position and divides by
			// the scale to get texture pixels; with ScaleX 5.4, an x offset of 54 gives 10.
			_bottomLeftPosition = _sceneController.View.Canvas.worldCamera.WorldToScreenPoint(Image.rectTransform.position);
			var center = position - _bottomLeftPosition;
		    return new Vector2(center.x / ScaleX, center.y / ScaleY);
		}

		protected override void PlaceCircle(Vector2 pos, LineData data, bool paintOnAlpha = false)
		{
			// Ignores paintOnAlpha, always passes false, and adds the group-set
			// DrawPositionOffset.
			base.PlaceCircle(pos, DrawPositionOffset, data, false);
			SpriteInfo.SetChanged();
		}
	}
}
