/*
 * Drives app startup as a chain of steps, each deferred through DelayCallManager: OnStart, then
 * InitData, then CreateOrLoadModel, then SaveAndFinish. CreateOrLoadModel either builds a fresh
 * AppModel when no model.xml exists in Documents or loads the saved one, applies it to the
 * controller and migrates it when its data version is older than the client's. It then updates the
 * entry and day counters before the command finishes with success. The public static Init* helpers
 * build theme, theme-menu and painting-scene arrays from resources, and InitThemes must run before
 * the other two because they read model.Themes.
 */
#region

using BookPainter.Domain.Configs;
using BookPainter.Domain.Configs.UI.Controls;
using BookPainter.UI;
using BookPainter.UI.ThemeScene;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.ThemeScene.Domain;
using System.Linq;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;

#endregion

namespace BookPainter.States
{
    public sealed class AppInitializeState : AppState
    {
        private const bool USE_XML_CONFIG = false;

        public AppInitializeState()
        {
        }

        /// <summary>
        /// Calls the base start and advances the loading bar, then schedules InitData through
        /// DelayCallManager instead of calling it directly.
        /// </summary>
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            ProfilerUtils.Log("AppInitializeState | OnStart");
			ScreenFaderController.Instance.IncreaseLoadBar();

            DelayCallManager.Instance.DelayMethodCall(InitData, 0f);
        }

        private void InitData()
        {
			ProfilerUtils.StartProfile("AppInitializeState");
			// Unity reads sleepTimeout in seconds, so the screen may dim after 180 seconds without
			// input.
			UnityEngine.Screen.sleepTimeout = 180;

			PurchaseController.Instance.StartSession();
			ScreenFaderController.Instance.IncreaseLoadBar();

			// Model loading is scheduled as its own step once the purchase session has started and
			// the bar has advanced.
			DelayCallManager.Instance.DelayMethodCall(CreateOrLoadModel, 0f);
            ProfilerUtils.Log("AppInitializeState | InitData");
		}
		/// <summary>
		/// The model comes from InitModel when model.xml is absent in Documents, and from disk
		/// otherwise. Any exception thrown while loading, applying or migrating falls back to a
		/// fresh model and finishes the command with false, so the counters below are not touched
		/// and SaveAndFinish is never scheduled.
		/// </summary>
		private void CreateOrLoadModel()
        {
            AppModel model = null;
            if (!Config<AppModel, XmlSerializationPolicy>.IsExists(StorageType.Documents, "model.xml"))
            {
                ProfilerUtils.Log("AppInitializeState | InitModel");
                model = InitModel();
            }
			try
			{
                // A model is still null here only when the file existed, because InitModel has
                // already applied a fresh one.
                if (model == null)
				{
                    model = Config<AppModel, XmlSerializationPolicy>.Load(StorageType.Documents, "model.xml",false);
				    Controller.ApplyModel(model);
                    ProfilerUtils.Log("AppInitializeState | Load and ApplyModel");
				}         
	            // A fresh model already carries AppConfig.ClienDataVersion from InitModel, so only
	            // older saved models are migrated.
	            if (model.DataVersion < AppConfig.ClienDataVersion)
	            {
					MigrationModel(model);
	            }
            }
			catch (System.Exception e)
			{
				MonoLog.LogWarning(MonoLogChannel.AppController, e.ToString());
                InitModel();
				FinishCommand(false);
				return;
			}


			AppModel.Instance.EnterCount++;

            // Copies LastOpenedMainMenuPosition into LastMainMenuPosition on every launch.
            model.LastMainMenuPosition = model.LastOpenedMainMenuPosition;
		    
		    // Both year and day-of-year are compared, because day-of-year alone would treat the
		    // same calendar day one year later as still being today. On a new day the daily stats
		    // are replaced and the distinct-day counter goes up by one.
		    if ((AppModel.Instance.TodayStats.Day.Year != System.DateTime.Now.Year) ||
		        (AppModel.Instance.TodayStats.Day.DayOfYear != System.DateTime.Now.DayOfYear))
		    {
                AppModel.Instance.TodayStats = CreateEmptyStats();
                AppModel.Instance.DifferentDaysCount++;
		    }
			
		    ScreenFaderController.Instance.IncreaseLoadBar();
		    // Finishing is deferred as its own step after the loading bar advances.
		    DelayCallManager.Instance.DelayMethodCall(SaveAndFinish, 0);
		    ProfilerUtils.Log("AppInitializeState | CreateOrLoadModel End");
		}

		/// <summary>
		/// Finishes the command with success and closes the profile section opened in InitData.
		/// </summary>
		private void SaveAndFinish()
		{
			FinishCommand(true);
			ProfilerUtils.Log("AppInitializeState | SaveAndFinish");
			ProfilerUtils.StopProfile("AppInitializeState");
		}

		/// <summary>
		/// Builds stats stamped with the current time, zero average time, no painted images and a
		/// fixed array of 15 zeroed per-color area slots.
		/// </summary>
		private UserStats CreateEmptyStats()
		{
		    var stats = new UserStats();
		    stats.Day = System.DateTime.Now;
		    stats.AverageTime = 0;
		    stats.PaintedImages = new PaintedImage[0];
            stats.PaintedAreaByColor = new long[15];
		    return stats;
		}

		/// <summary>
		/// Creates a model and applies it to the controller before filling it, so the controller
		/// holds this instance while its defaults are set. Collections start empty, the install
		/// date is now and the day count starts at 1. Themes, ThemeSceneMenuItems and
		/// PaintSceneItems end up null and are filled only by the static Init* methods.
		/// </summary>
		private AppModel InitModel()
		{
			AppModel model = new AppModel();
			Controller.ApplyModel(model);

		    model.VisitedLockedThemes = new string[0];
		    model.DownloadedThemes = new string[0];
		    model.SKU = new SKU[0];
		    model.PurchasedItems = new string[0];
		    model.SendedNotifications = new Notification[0];
		    model.ActiveLanguage = LanguageConfig.DEFAULT_LANGUAGE;
            model.InstallDate = System.DateTime.Now;
            model.ActivatedThemes = new string[0];
            model.ThemeSceneMenuItems = new ThemeSceneMenuItemModel[0];
            model.MainMenuItems = new MenuItemModel[0];
		    model.PaintingScenes = new PaintingSceneData[0];
            model.DifferentDaysCount = 1;
            model.UnusedNotificationsExtraData = new string[0];
		    // Overrides the default language set a few lines above whenever the device language is
		    // listed in the config.
		    SetDefaultLanguage(model);
            model.Themes = null;
            model.ThemeSceneMenuItems = null;
            model.PaintSceneItems = null;

            InitMenuItemModels(model);

		    model.TodayStats = CreateEmptyStats();
		    model.TotalStats = CreateEmptyStats();

		    // Stamping the current data version keeps CreateOrLoadModel from migrating a model
		    // that was just created.
		    Controller.Model.DataVersion = AppConfig.ClienDataVersion;
			return model;
		}

	    private void SetDefaultLanguage(AppModel model)
	    {
	        // The SystemLanguage enum name, such as "English", is compared as-is,
	        // case-sensitively, with each configured LanguageName.
	        var language = UnityEngine.Application.systemLanguage.ToString();

	        if (AppConfig.LanguageConfig.Languages.Any(l => l.LanguageName.Equals(language)))
	        {
	            model.ActiveLanguage = language;
	        }
	        else
	        {
	            model.ActiveLanguage = LanguageConfig.DEFAULT_LANGUAGE;
	        }
	    }

	    /// <summary>
	    /// Fills model.Themes in the same order as AppConfig.BuildedThemesList.ThemeNames, loading
	    /// each from Resources under "SerializableObject/" plus the name. When an asset is missing
	    /// or has another type, the cast yields null and reading scene.Theme throws.
	    /// </summary>
	    public static void InitThemes(AppModel model)
	    {
            model.Themes = new Theme[AppConfig.BuildedThemesList.ThemeNames.Length];
            for (var i = 0; i < AppConfig.BuildedThemesList.ThemeNames.Length; i++)
            {
                var name = AppConfig.BuildedThemesList.ThemeNames[i];
                ProfilerUtils.StartProfile("NewThemeSceneConfig - " + name);
                var scene =
                    UnityEngine.Resources.Load("SerializableObject/" + name) as NewThemeSceneConfigSerializable;
                model.Themes[i] = scene.Theme;
                ProfilerUtils.StopProfile("NewThemeSceneConfig - " + name);
            }
	    }
	    /// <summary>
	    /// Flattens every menu item of every theme into one array, in theme order and then item
	    /// order, pairing each item with its theme's name. It needs model.Themes to be set.
	    /// </summary>
	    public static void InitThemeMenuItems(AppModel model)
	    {
            System.Collections.Generic.List<ThemeSceneMenuItemModel> genThemeMenuItems = new System.Collections.Generic.List<ThemeSceneMenuItemModel>();
            foreach (var theme in model.Themes)
            {               
                foreach (var item in theme.ThemeMenuItems){
                    genThemeMenuItems.Add(new ThemeSceneMenuItemModel(theme.ThemeName, item));                   
                }            
            }
            model.ThemeSceneMenuItems = genThemeMenuItems.ToArray();
	    }
	    /// <summary>
	    /// Creates one entry for each painting scene of each menu item of each theme, so three
	    /// themes with two items holding two scenes each give 12 entries. It needs model.Themes to
	    /// be set.
	    /// </summary>
	    public static void InitPaintingSceneModel(AppModel model)
	    {
            System.Collections.Generic.List<PaintingSceneItemModel> genPaintSceneModel = new System.Collections.Generic.List<PaintingSceneItemModel>();
            foreach (var theme in model.Themes)
            {
                foreach (var item in theme.ThemeMenuItems){
                    foreach (var paintingScene in item.PaintingScenes){
                        genPaintSceneModel.Add(new PaintingSceneItemModel(paintingScene));
                    }
                }
            }
            model.PaintSceneItems = genPaintSceneModel.ToArray();
            genPaintSceneModel.Clear();
	    }
	    /// <summary>
	    /// Creates one main menu item per configured item, in config order. The third constructor
	    /// argument is false only when ThemeSceneName is exactly "MapFarm".
	    /// </summary>
	    private void InitMenuItemModels(AppModel model)
	    {
            System.Collections.Generic.List<MenuItemModel> genMenuItems = new System.Collections.Generic.List<MenuItemModel>();
            foreach (var item in AppConfig.MenuItemsConfig.MenuItems)
            {
                genMenuItems.Add(new MenuItemModel(item.PrefabName,item.ThemeSceneName, !item.ThemeSceneName.Equals("MapFarm")));
            }
            model.MainMenuItems = genMenuItems.ToArray();
        }

        /// <summary>
        /// Applies the loaded model, raises its version to the client's and commits it as changed.
        /// No field-level conversion happens here.
        /// </summary>
        private void MigrationModel(AppModel model)
        {
            Controller.ApplyModel(model);
            Controller.Model.DataVersion = AppConfig.ClienDataVersion;

            Controller.Model.SetChangedAndCommit();
        }
    }
}
