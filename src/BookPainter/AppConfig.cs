using System.Collections.Generic;
using BookPainter.Domain.Configs;
using System.Linq;
using Scripts.BookPainter.Domain.Configs;
using SyroLio.Data;
using UnityEngine;

namespace BookPainter
{
    /// <summary>The app's built-in settings: versions, the code's default configs, products and what they unlock.</summary>
    public static class AppConfig
    {
        public const int ClienVersion = 1;
        /// <summary>
        /// A saved model whose DataVersion is below this is passed to MigrationModel at startup and
        /// stamped with this value.
        /// </summary>
        public const int ClienDataVersion = 1;

        private const string PREMIUM_PACK_ID = "unlock_all_tools_themes_drawings";
        private const string SUPER_OFFER_PACK_ID = "super_offer_unlock_tools_drawings_themes";
        private const string THEMES_AND_DRAWINGS_PACK_ID = "all_themes_and_drawings";
        private const string TOOLS_PACK_ID = "all_tools";
        /// <summary>
        /// A theme's product id is this prefix plus its lower-cased name, e.g. "Garden" gives
        /// "unlock_theme_garden".
        /// </summary>
        private const string THEME_PRODUCT_PREFIX = "unlock_theme_";
        /// <summary>
        /// The one theme with no product: it is left out of ThemePurchaseKeys and so out of every
        /// pack. AppInitializeState.InitMenuItemModels compares against the same name as a literal.
        /// </summary>
        private const string FREE_THEME = "MapFarm";
        private const string GREY_SCALE_SHADER = "UI/Grayscale";

        private static BuildedThemesList _buildedThemesList;
        private static LanguageConfig _languageConfig;
        private static MenuItemsConfig _menuItemsConfig;
        private static ColorConfig _colorConfig;
        private static DrawToolsConfig _drawToolsConfig;
        private static Dictionary<string, string> _themePurchaseKeys;
        private static Dictionary<string, string[]> _purchases;
        private static Material _greyScaleMaterial;

        /// <summary>Theme name to the zip URL it is downloaded from; no theme is downloaded by default.</summary>
        public static readonly Dictionary<string, string> ThemesUrl = new Dictionary<string, string>();

        #region Configs
        public static BuildedThemesList BuildedThemesList
        {
            // Each config is built on first read and kept for the rest of the run; the check and
            // the set are not locked.
            get { return _buildedThemesList ?? (_buildedThemesList = InternalDataConfig.BuildedScenes()); }
        }

        public static LanguageConfig LanguageConfig
        {
            get { return _languageConfig ?? (_languageConfig = InternalDataConfig.CreateLanguages()); }
        }

        public static MenuItemsConfig MenuItemsConfig
        {
            get { return _menuItemsConfig ?? (_menuItemsConfig = InternalDataConfig.CreateMenuItemsData()); }
        }

        public static ColorConfig ColorConfig
        {
            get { return _colorConfig ?? (_colorConfig = InternalDataConfig.CreateColorData()); }
        }

        public static DrawToolsConfig DrawToolsConfig
        {
            get { return _drawToolsConfig ?? (_drawToolsConfig = DrawToolsConfig.CreateDefault()); }
        }

        /// <summary>The built painting scenes with their pieces (StreamingAssets/PaintScenes.xml), read afresh for each scene opened.</summary>
        public static PaintingScenesConfig PaintingScenesConfig
        {
            // Not cached: every read runs LoadConfigAsset again and returns a new config object.
            get { return PaintingScenesConfig.LoadConfigAsset(StorageType.StreamingAssets, PaintingScenesConfig.FILE_NAME); }
        }
        #endregion

        #region Purchases
        /// <summary>Theme name to its own product id: one product for each paid theme.</summary>
        public static Dictionary<string, string> ThemePurchaseKeys
        {
            get
            {
                if (_themePurchaseKeys == null)
                {
                    _themePurchaseKeys = new Dictionary<string, string>();
                    // Keys follow BuildedThemesList.ThemeNames; Add throws if a theme name appears
                    // twice.
                    foreach (string theme in BuildedThemesList.ThemeNames)
                    {
                        if (theme != FREE_THEME)
                        {
                            _themePurchaseKeys.Add(theme, THEME_PRODUCT_PREFIX + theme.ToLower());
                        }
                    }
                }
                return _themePurchaseKeys;
            }
        }

        /// <summary>Product id to the themes it unlocks: each theme product its theme, the packs every paid theme, the tools pack none.</summary>
        public static Dictionary<string, string[]> Purchases
        {
            get
            {
                if (_purchases == null)
                {
                    // The three packs share this one array of paid theme names.
                    string[] paidThemes = new List<string>(ThemePurchaseKeys.Keys).ToArray();
                    _purchases = new Dictionary<string, string[]>
                    {
                        { PREMIUM_PACK_ID, paidThemes },
                        { SUPER_OFFER_PACK_ID, paidThemes },
                        { THEMES_AND_DRAWINGS_PACK_ID, paidThemes },
                        { TOOLS_PACK_ID, new string[0] }
                    };
                    // Theme products are added after the packs, so Add throws if a theme's product
                    // id equals a pack id.
                    foreach (KeyValuePair<string, string> themeKey in ThemePurchaseKeys)
                    {
                        _purchases.Add(themeKey.Value, new[] { themeKey.Key });
                    }
                }
                return _purchases;
            }
        }

        public static string GetPurchaseItemByThemeID(string themeName)
        {
            string productId;
            // Null for the free theme and for any name not in the built list.
            return ThemePurchaseKeys.TryGetValue(themeName, out productId) ? productId : null;
        }
        #endregion

        /// <summary>The key translating a theme's name: its menu card's name in lower case.</summary>
        public static string GetLocalizationKeyForTheme(string themeName)
        {
            // Falls back to the theme name itself when no menu card points at that theme.
            MainMenuItem item = MenuItemsConfig.MenuItems.FirstOrDefault(x => x.ThemeSceneName == themeName);
            return item == null ? themeName : item.ItemName.ToLower();
        }

        /// <summary>The shared material that shows a UI image in grey (locked or disabled).</summary>
        public static Material GetGreyScaleMaterial()
        {
            // Unity's == also treats a destroyed material as null, so a destroyed one is rebuilt
            // here. Shader.Find gives null when the shader is not in the build.
            if (_greyScaleMaterial == null)
            {
                _greyScaleMaterial = new Material(Shader.Find(GREY_SCALE_SHADER)) { name = "GreyScale" };
            }
            return _greyScaleMaterial;
        }
    }
}
