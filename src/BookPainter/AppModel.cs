/*
 * Holds the player's state that is saved to model.xml and the caches rebuilt each run. Public
 * fields without XmlIgnore are written by the XML policy; arrays grow by copying into a new array
 * one longer. Commit writes only when the model is marked changed, so SetChangedAndCommit is the
 * way to force a save after an edit. Statistics changes always go to both TodayStats and
 * TotalStats, and the average drawing time is recalculated after pictures or minutes change.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BookPainter.Domain.Configs;
using BookPainter.Domain.Configs.UI.Controls;
using BookPainter.UI;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace BookPainter
{
    /// <summary>The player's saved state (Documents/model.xml) plus the run-time caches of the loaded theme.</summary>
    public sealed class AppModel : Config<AppModel, XmlSerializationPolicy>
    {
        /// <summary>
        /// Passed to the base constructor as the file the model loads from and saves to.
        /// </summary>
        public const string FILE_NAME = "model.xml";

        /// <summary>
        /// AppController sets this when it applies a model and clears it on release only if it
        /// still points to that controller's model.
        /// </summary>
        public static AppModel Instance { get; internal set; }

        #region Persisted
        public int DataVersion;
        public int EnterCount;
        public int DifferentDaysCount;
        public DateTime InstallDate;
        public string ActiveLanguage;

        /// <summary>
        /// These arrays start empty rather than null, so IndexOf, FindAll and Append work on a
        /// fresh model; Themes, ThemeSceneMenuItems and PaintSceneItems have no default and stay
        /// null until assigned.
        /// </summary>
        public string[] DownloadedThemes = new string[0];
        public string[] ActivatedThemes = new string[0];
        public string[] VisitedLockedThemes = new string[0];
        public string[] PurchasedItems = new string[0];
        public SKU[] SKU = new SKU[0];

        public Notification[] SendedNotifications = new Notification[0];
        public int LastNotificationId;
        public string[] UnusedNotificationsExtraData = new string[0];

        public Theme[] Themes;
        public ThemeSceneMenuItemModel[] ThemeSceneMenuItems;
        public MenuItemModel[] MainMenuItems = new MenuItemModel[0];
        public PaintingSceneItemModel[] PaintSceneItems;
        public PaintingSceneData[] PaintingScenes = new PaintingSceneData[0];

        public UserStats TodayStats;
        public UserStats TotalStats;

        public int LastMainMenuPosition;
        public int LastOpenedMainMenuPosition;
        public string LastPaintingScene;
        public float PaintingScenesScrollPosition;

        public bool PurchasesLocked;
        public int VerificationFailedNum;
        public bool KidsModePopupShown;
        public bool MenuInitialized;
        public bool AppRated;
        public int RateUsLastShownAppLaunch;
        public int LastFeaturedAppShoved;
        public int LastSuperOfferPopupShownDate;

        /// <summary>
        /// A fresh model starts with music and sound on.
        /// </summary>
        public bool MusicOn = true;
        public bool SoundOn = true;
        #endregion

        #region Run-time caches
        /// <summary>
        /// XmlIgnore keeps these out of model.xml; they are filled again after each start.
        /// </summary>
        [XmlIgnore] public string CachedThemeScene;
        [XmlIgnore] public bool IsItemsAnimationPlayed;
        [XmlIgnore] public readonly Dictionary<string, Texture2D> AtlasesDictionary = new Dictionary<string, Texture2D>();
        [XmlIgnore] public readonly Dictionary<Texture2D, byte[]> ByteMatrices = new Dictionary<Texture2D, byte[]>();
        [XmlIgnore] public readonly List<Sprite> ThemeBorderImages = new List<Sprite>();
        [XmlIgnore] public readonly List<ThemeSpriteInfo> ThemeSpritePieces = new List<ThemeSpriteInfo>();

        /// <summary>
        /// Private, so it is not serialized; one brush matrix per radius.
        /// </summary>
        private readonly Dictionary<int, float[,]> _gradients = new Dictionary<int, float[,]>();
        #endregion

        public AppModel() : base(FILE_NAME)
        {
        }

        #region Change tracking
        /// <summary>
        /// Marking changed first makes Commit's IsChanged check pass, so the model is always saved.
        /// </summary>
        public void SetChangedAndCommit()
        {
            SetChanged();
            Commit();
        }

        /// <summary>Tells the observers and saves the model when it holds unsaved changes.</summary>
        public new void Commit()
        {
            // Because this hides the base method with new, a call through a Config-typed reference
            // runs base.Commit without Save; nothing happens when no change is pending.
            if (IsChanged)
            {
                base.Commit();
                Save();
            }
        }
        #endregion

        /// <summary>The soft round brush weights (2r x 2r, 0..1) of a radius, built once per radius.</summary>
        public float[,] GetGradientMatrix(int radius)
        {
            float[,] gradient;
            // The first request for a radius builds and stores the matrix; later calls return the
            // same array, so callers share it and must not write into it.
            if (!_gradients.TryGetValue(radius, out gradient))
            {
                gradient = DrawToolController.GenerateCircle(radius);
                _gradients.Add(radius, gradient);
            }
            return gradient;
        }

        /// <summary>Marks a theme as owned (bought or downloaded); the caller saves.</summary>
        public void AddDownloadedScene(string themeName)
        {
            // Duplicates are ignored; the comparison is ordinal and case-sensitive.
            if (Array.IndexOf(DownloadedThemes, themeName) < 0)
            {
                DownloadedThemes = Append(DownloadedThemes, themeName);
            }
        }

        #region Notifications
        public void AddNotification(Notification notification)
        {
            // No duplicate check: every call adds an entry.
            SendedNotifications = Append(SendedNotifications, notification);
        }

        /// <summary>Removes the scheduled notifications recorded with this extra data.</summary>
        public void RemoveSendedNotitfication(string extraData)
        {
            // Every entry with that extra data is dropped; with no match the contents stay as they
            // were.
            SendedNotifications = Array.FindAll(SendedNotifications, n => n.ExtraData != extraData);
        }

        public void ClearNotifications()
        {
            SendedNotifications = new Notification[0];
        }
        #endregion

        #region Statistics
        /// <summary>Records a finished picture in today's and the total stats; a picture finished again replaces its entry.</summary>
        public void AddPaintedImage(PaintedImage image)
        {
            foreach (UserStats stats in new[] { TodayStats, TotalStats })
            {
                // A null list counts as empty; removing the same name first keeps one entry per
                // picture and moves it to the end: [a,b] plus b gives [a,b'].
                PaintedImage[] others = Array.FindAll(stats.PaintedImages ?? new PaintedImage[0], p => p.ImageName != image.ImageName);
                stats.PaintedImages = Append(others, image);
            }
            UpdateAverageTime();
        }

        public void ChangePaintedAreaByColor(Color color, int delta)
        {
            // A colour not in the configured indicators changes no statistic.
            int index = ArrayUtils.IndexOf(AppConfig.ColorConfig.ColorIndicators, color);
            if (index < 0)
            {
                return;
            }
            // Delta may be negative, which lowers the area.
            TodayStats.PaintedAreaByColor[index] += delta;
            TotalStats.PaintedAreaByColor[index] += delta;
        }

        public void ChangeTotalPaintedArea(int delta)
        {
            TodayStats.TotalPaintedArea += delta;
            TotalStats.TotalPaintedArea += delta;
        }

        public void ChangeStrokesNum(int count)
        {
            TodayStats.StrokesNum += count;
            TotalStats.StrokesNum += count;
        }

        /// <summary>Adds drawing time; AverageTime is the drawing time per finished picture.</summary>
        public void ChangeMinutesInGame(double minutes)
        {
            TodayStats.MinutesInGame += minutes;
            TotalStats.MinutesInGame += minutes;
            UpdateAverageTime();
        }

        private void UpdateAverageTime()
        {
            foreach (UserStats stats in new[] { TodayStats, TotalStats })
            {
                int pictures = stats.PaintedImages == null ? 0 : stats.PaintedImages.Length;
                // Zero pictures divides by 1, so the average equals the minutes; 90 minutes over 3
                // pictures gives 30.
                stats.AverageTime = stats.MinutesInGame / Math.Max(1, pictures);
            }
        }
        #endregion

        /// <summary>
        /// Returns a new array one longer with item last; the input array is left unchanged.
        /// </summary>
        private static T[] Append<T>(T[] array, T item)
        {
            T[] result = new T[array.Length + 1];
            array.CopyTo(result, 0);
            result[array.Length] = item;
            return result;
        }
    }
}
