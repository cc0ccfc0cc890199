/*
 * Describes one picture piece for the painting scene: its texture, its position in the paint area,
 * an optional statistic texture and a group index. It is filled either from an ImageData config
 * entry or from a texture, a position and an animation flag.
 */
using UnityEngine;
using SyroLio.Domain;
using BookPainter.Domain.Configs;

namespace BookPainter.UI.Game.Domain
{
    public sealed class SceneSpriteInfo : DomainObject
    {

        public Vector2 Position;
        public Texture2D SpriteTexture;
        public Texture2D StatisticTexture;
		public string StatisticTexturePath;
        public bool IsUsedForAnimation;
        public int GroupIndex;

		public SceneSpriteInfo ()
		{}

		/// <summary>
		/// Position, the animation flag and GroupIndex are taken from the config entry; the
		/// statistic texture stays null unless it is passed in.
		/// </summary>
		public SceneSpriteInfo (Texture2D spriteTexture, ImageData configValues, Texture2D statisticTexture = null)
		{
			Position = configValues.Position;
			SpriteTexture = spriteTexture;
			IsUsedForAnimation = configValues.IsUsedForAnimation;
			StatisticTexture = statisticTexture;
			GroupIndex = configValues.GroupIndex;
		}

        /// <summary>
        /// StatisticTexture and StatisticTexturePath stay null here, and GroupIndex stays 0.
        /// </summary>
        public SceneSpriteInfo(Texture2D spriteTexture, Vector2 position, bool isUsedForAnimation)
        {
            Position = position;
            SpriteTexture = spriteTexture;
            IsUsedForAnimation = isUsedForAnimation;
        }
    }
}
