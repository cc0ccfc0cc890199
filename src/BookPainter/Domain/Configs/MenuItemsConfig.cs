/*
 * Holds the main menu entries. Each MainMenuItem is immutable and names a sound, a background, a
 * prefab, a theme scene, the theme's scene items, and a label with its colour. MenuItemsConfig
 * keeps these entries in one array, which its constructor leaves null until it is assigned.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.Domain;
using UnityEngine;

namespace BookPainter.Domain.Configs {
	public sealed class MainMenuItem : DomainObject {
		public readonly string Sound;
		public readonly string BgName;
		public readonly string PrefabName;
		public readonly string ThemeSceneName;
		public readonly string[] AssociatedThemeSceneItems;
		public readonly string ItemName;
		public readonly Color32 LabelColor;

		/// <summary>
		/// Leaves every field at its default: the strings and AssociatedThemeSceneItems are null,
		/// and LabelColor is (0, 0, 0, 0).
		/// </summary>
		public MainMenuItem() { }

		public MainMenuItem(string sound, string bgName, string prefabName, string themeSceneName, 
		                    string[] associatedThemeSceneItems, string itemName, Color32 labelColor) {
			Sound = sound;
			BgName = bgName;
			PrefabName = prefabName;
			ThemeSceneName = themeSceneName;
			AssociatedThemeSceneItems = associatedThemeSceneItems;
			ItemName = itemName;
			LabelColor = labelColor;
		}

		/// <summary>
		/// Sets AssociatedThemeSceneItems to an empty array, so items built through this overload
		/// never hold null there.
		/// </summary>
		public MainMenuItem(string sound, string bgName, string prefabName, string themeSceneName, 
		                    string itemName, Color32 labelColor) {
			Sound = sound;
			BgName = bgName;
			PrefabName = prefabName;
			ThemeSceneName = themeSceneName;
			ItemName = itemName;
			LabelColor = labelColor;
			AssociatedThemeSceneItems = new string[0];
		}
	}

	public sealed class MenuItemsConfig : Config<MenuItemsConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "MenuItemsConfig.xml";
		public MainMenuItem[] MenuItems;

		public MenuItemsConfig() : base(FILE_NAME) {}
	}
}
