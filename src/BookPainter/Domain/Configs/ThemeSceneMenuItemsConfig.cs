/*
 * Holds per-theme menu layouts. Each ThemeMenuItems names a theme and lists items, each with a
 * sprite name, a position, a scale, painting scene names and an animation name. Themes and
 * MenuItems stay null until assigned.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.Domain;
using UnityEngine;

namespace BookPainter.Domain.Configs {
	[System.Serializable]
	public class ThemeSceneMenuItem : DomainObject {
		public string ItemSpriteName;
		public Vector3 ItemPosition;
		public string[] PaintingScenes;
		public string AttachedAnimation;
		public Vector3 Scale;
	}

	[System.Serializable]
	public class ThemeMenuItems : DomainObject {
		public string ThemeName;
		public ThemeSceneMenuItem[] MenuItems;
	}

	[System.Serializable]
	public class ThemeSceneMenuItemsConfig : Config<ThemeSceneMenuItemsConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "ThemeSceneMenuItemsConfig.xml";

		public ThemeMenuItems[] Themes;

		public ThemeSceneMenuItemsConfig() : base(FILE_NAME) { }
	}
}
