/*
 * Holds a theme texture, a sprite built from it, its position and its group colour, with optional
 * ThemeImageData; every field is readonly.
 */
using BookPainter.Domain.Configs;
using BookPainter.UI.ColoringScene.Domain.ImageModel;
using SyroLio.Domain;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.Domain
{
	public sealed class ThemeSpriteInfo : DomainObject
	{
		public readonly Texture2D Texture;
		public readonly Sprite Sprite;

		public readonly Vector2 Position;
		
		public readonly Color GroupColor;

		public readonly ThemeImageData Info;

		public ThemeSpriteInfo(Texture2D texture, Vector2 position, Color groupColor)
		{
			Texture = texture;
			// The sprite covers the whole texture, and its pivot is Vector2.zero, which is the
			// bottom-left corner.
			Sprite = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), Vector2.zero);
			Position = position;
			GroupColor = groupColor;
		}

		/// <summary>
		/// Only this constructor sets Info; the other one leaves it null.
		/// </summary>
		public ThemeSpriteInfo(Texture2D texture, Vector2 position, Color groupColor, ThemeImageData info)
		{
			Texture = texture;
			Sprite = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), Vector2.zero);
			Position = position;
			GroupColor = groupColor;
			Info = info;
		}

		public override string ToString()
		{
			return string.Format("[ThemeSpriteInfo: Texture={0}, Position={1}]", Texture, Position);
		}
	}
}
