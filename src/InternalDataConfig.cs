/*
 * Builds hard-coded config objects in code: the theme list, the language list, the main menu
 * entries and the colour palette. Each static method creates new instances on every call, and the
 * data lines up across methods. The seven BuildedScenes names are exactly the non-empty
 * themeSceneName values in CreateMenuItemsData, and the CreateColorData colours equal the shared
 * palette in DrawToolsConfig.CreateDefault.
 */
using BookPainter.Domain;
using BookPainter.Domain.Configs;
using Scripts.BookPainter.Domain.Configs;
using UnityEngine;
using UnityEngine.Purchasing;

public class InternalDataConfig {
	#region BuildedScenes
	/// <summary>
	/// Seven names; each one appears as a themeSceneName in CreateMenuItemsData, though in a
	/// different order there.
	/// </summary>
	public static BuildedThemesList BuildedScenes() {
		return new BuildedThemesList() {
			ThemeNames = new string[] { "MapFarm", "MapBeach", "MapMuseum", "AmusementPark", "City", "Kindom", "House" }
		};
	}
	#endregion

	#region LanguageConfig
	/// <summary>
	/// Sixteen languages, each with its icon name equal to its language name. English comes first
	/// and is also LanguageConfig.DEFAULT_LANGUAGE.
	/// </summary>
	public static LanguageConfig CreateLanguages() {
		return new LanguageConfig() {
			Languages = new LanguageItemModel[] {
				new LanguageItemModel("English", "English"),
				new LanguageItemModel("Spanish", "Spanish"),
				new LanguageItemModel("Portuguese", "Portuguese"),
				new LanguageItemModel("Italian", "Italian"),
				new LanguageItemModel("French", "French"),
				new LanguageItemModel("German", "German"),
				new LanguageItemModel("Russian", "Russian"),
				new LanguageItemModel("Turkish", "Turkish"),
				new LanguageItemModel("Japanese", "Japanese"),
				new LanguageItemModel("Arabic", "Arabic"),
				new LanguageItemModel("Hindi", "Hindi"),
				new LanguageItemModel("Chinese", "Chinese"),
				new LanguageItemModel("Malayan", "Malayan"),
				new LanguageItemModel("Filipino", "Filipino"),
				new LanguageItemModel("Indonesian", "Indonesian"),
				new LanguageItemModel("Vietnamese", "Vietnamese"),
			}
		};
	}
	#endregion

	#region MenuItemsConfig
	/// <summary>
	/// Eight entries: seven themed items and, at index 2, a shop entry with no theme scene and no
	/// label text. The shop entry uses the six-argument constructor, so its
	/// AssociatedThemeSceneItems is an empty array rather than null, and its label colour is opaque
	/// black.
	/// </summary>
	public static MenuItemsConfig CreateMenuItemsData() {
		MenuItemsConfig menuItemConfig = new MenuItemsConfig();
		// Each themed entry passes associatedThemeSceneItems. Item names can repeat across themes:
		// Plane is listed for both the farm and the city, and Bike for both the museum and the
		// amusement park, so an item name alone does not identify its theme. Each entry also uses
		// a different background, BG1 to BG8.
		menuItemConfig.MenuItems = new MainMenuItem[] {
			new MainMenuItem(
				sound: "event:/SFX/sfx_map_house",
				bgName: "BG3",
				prefabName: "HouseItem",
				themeSceneName: "House",
				associatedThemeSceneItems: new string[] { "Fan", "Sofa", "Oven", "Kitty" },
				itemName: "Critter House",
				labelColor: new Color32(195, 65, 71, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_map_beach",
				bgName: "BG4",
				prefabName: "BeachItem",
				themeSceneName: "MapBeach",
				associatedThemeSceneItems: new string[] { "Kittens", "Star", "ShipA", "IceCream", "SandToys", "Chair" },
				itemName: "Velterel Beach",
				labelColor: new Color32(42, 189, 180, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_ui_1",
				bgName: "BG1",
				prefabName: "ShopItem",
				themeSceneName: string.Empty,
				itemName: string.Empty,
				labelColor: new Color32(0, 0, 0, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_map_farm",
				bgName: "BG6",
				prefabName: "FarmItem",
				themeSceneName: "MapFarm",
				associatedThemeSceneItems: new string[] { "Tractor", "Barn", "Chickens", "Farmer", "Plane" },
				itemName: "Colorful Farm",
				labelColor: new Color32(158, 89, 61, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_map_museum",
				bgName: "BG2",
				prefabName: "MuseumItem",
				themeSceneName: "MapMuseum",
				associatedThemeSceneItems: new string[] { "Girl", "Camera", "Bike", "TV", "InfoDesk" },
				itemName: "Retro Land",
				labelColor: new Color32(216, 122, 66, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_map_amuse_park",
				bgName: "BG8",
				prefabName: "AmusementParkItem",
				themeSceneName: "AmusementPark",
				associatedThemeSceneItems: new string[] { "Carousel", "Tent", "Slide", "Clown", "Bike", "Balloons" },
				itemName: "Awesomeness Park",
				labelColor: new Color32(99, 156, 75, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_map_city",
				bgName: "BG5",
				prefabName: "CityItem",
				themeSceneName: "City",
				associatedThemeSceneItems: new string[] { "Plane", "School", "Mailbox", "SchoolBus", "SchoolBunny" },
				itemName: "Toon City",
				labelColor: new Color32(42, 97, 171, 255)
			),

			new MainMenuItem(
				sound: "event:/SFX/sfx_map_fantasy",
				bgName: "BG7",
				prefabName: "FantasyLandItem",
				themeSceneName: "Kindom",
				associatedThemeSceneItems: new string[] { "Knight", "Princess", "Castle", "Unicorn", "Bridge" },
				itemName: "Adventure World",
				labelColor: new Color32(137, 41, 130, 255)
			)
		};

		return menuItemConfig;
	}
	#endregion

	#region ColorConfig
	/// <summary>
	/// Builds three arrays of 15 entries each that must stay index-parallel: colour i is named
	/// colorNames[i] and described by colorDescriptions[i], so index 0 is Yellow. ColorConfig
	/// stores the arrays as given and checks no lengths.
	/// </summary>
	public static ColorConfig CreateColorData() {
		// The three-argument Color constructor sets alpha to 1, so these values equal the
		// four-argument ones in DrawToolsConfig.CreateDefault.
		Color[] colors = new Color[]{
			new Color(1f, .8671f, 0.28125f),
			new Color(.9531f, .4726f, 0.2656f),
			new Color(.9531f, .25f, .2695f),
			new Color(.7265f, .2539f, .4335f),
			new Color(.3671f, .7539f, 1),
			new Color(.25f, .4023f, .7617f),
			new Color(.707f, .8632f, .3046f),
			new Color(.2109f, .6132f, .4531f),
			new Color(1, 0.9375f, .7304f),
			new Color(1, .75f, .6289f),
			new Color(1, .5156f, .6835f),
			new Color(.6015f, .3867f, .8632f),
			new Color(.4882f, 1, .9492f),
			new Color(.4218f, .3828f, .4335f),
			new Color(.5898f, .2695f, .246f)
		};

		string[] colorNames = new string[]{
            "Yellow",
            "Orange",
            "Red",
            "Burgundy",
            "Light Blue",
            "Blue",
            "Light Green",
            "Green",
            "Light Beige",
            "Beige",
            "Pink",
            "Purple",
            "Turquoise",
            "Black",
            "Brown"
		};

		// Paired shades share a text, such as Red and Burgundy or Light Blue and Blue, so a
		// description alone does not single out one colour.
		string[] colorDescriptions = new string[] {
			"A warm, cheerful colour. Can be warmth, cheerfulness, increased mental activity and muscle energy.",
			"A warm and stimulating colour. It gives a feeling of energy and warmth.",
			"Signifies importance and power. Denotes purity, joy and celebration.",
			"Signifies importance and power. Denotes purity, joy and celebration.",
			"Suggests importance and confidence. It is a colour linked with intelligence and stability.",
			"Suggests importance and confidence. It is a colour linked with intelligence and stability.",
			"Symbolises life, growth, renewal and health.",
			"Symbolises life, growth, renewal and health.",
			"Dependable, conservative, and flexible. Neutral, calm, and relaxing.",
			"Dependable, conservative, and flexible. Neutral, calm, and relaxing.",
			"Represents friendship, affection, harmony, inner peace, and approachability.",
			"Represents meanings of wealth, extravagance, creativity, wisdom, dignity, peace, independence.",
			"Associated with meanings of refreshing, calming, energy, wisdom, serenity,creativity, emotional balance.",
			"Represents strength, seriousness, power, and authority.",
			"Represents steadfastness, simplicity, friendliness, dependability, and health."
		};

		// The config keeps references to these local arrays, so after return it is their only
		// holder.
		return new ColorConfig(colors, colorNames, colorDescriptions);
	}
	#endregion

}
