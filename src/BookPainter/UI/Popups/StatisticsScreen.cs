/*
 * Shows a statistics tab for either the total or today's UserStats from AppModel. It covers
 * minutes played, average drawing time, strokes, days since install, finished drawings with
 * preview thumbnails, and a pie chart of painted area per color. Init does all the rebuilding: it
 * sets the texts, reloads the preview textures and recomputes the color statistics. It runs on
 * start, on enable, from the today and total buttons, and after the reset popup closes.
 * _shownStats and the two color index fields carry state from the last Init to the click handlers,
 * so each handler acts on whatever set was last shown.
 */
using System;
using System.Collections.Generic;
using BookPainter.Domain.Configs.UI.Controls;
using BookPainter.States;
using BookPainter.UI.Components;
using BookPainter.UI.Controls;
using BookPainter.UI.Game.Components;
using System.Linq;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public sealed class StatisticsScreen : Tab
    {        
        #region Components

        [SerializeField] private Button _resetStatsButton;

        [SerializeField]
        [Space(10f)] 
        private Text _playedTotal;

        [SerializeField] 
        private Text _averagePlayedTotal;

        [SerializeField] 
        private Text _playedTotalMinutesText;

        [SerializeField] 
        private Text _playedTotalTitleText;

        [SerializeField]
        [Space(10f)] 
        private Button _showTodayStats;

        [SerializeField]     
        private Button _showTotalStats;

        [SerializeField]
        [Space(10f)] 
        private Text _timeInDrawing;

        [SerializeField]
        private Text _averageTimeInDrawing;

        [SerializeField] 
        private Text _timeInDrawingMinutesText;

        [Space(10f)] 
        [SerializeField]
        private Text _strokesTotal;

        [SerializeField] 
        private Text _strokesTotalText;

        [SerializeField]
        private Text _daysTotal;

        [SerializeField] 
        private Text _daysTotalText;

        [Space(10f)] 
        [SerializeField]
        private Text _paintedImagesNum;

        [SerializeField] 
        private Text _paintedImagesNumberText;

        [SerializeField] 
        private List<ExtendedButton> _paintedImages;

        [SerializeField] 
        private Button _seeMoreButton;
        
        [SerializeField]
        [Space(10f)] 
        private PieChartManager _pieChartManager;

        [SerializeField] 
        private Image _mostUsedColor;

        [SerializeField] 
        private Image _lesUsedColor;

        [SerializeField] 
        private Text _mostUsedColorName;

        [SerializeField]
        private Text _lessUsedColorName;

        [SerializeField] 
        private Button _mostUsedColodButton;

        [SerializeField] 
        private Button _lesUsedColodButton;

        [SerializeField] 
        private ColorDescriptionLabel _mostUsedLabel;

        [SerializeField] 
        private ColorDescriptionLabel _lesUsedLabel;
        

        #endregion

        /// <summary>
        /// Index into the AppConfig.ColorConfig arrays of the most and least painted color. A value
        /// of -1 means no color has painted area, and the description handlers then return without
        /// doing anything.
        /// </summary>
        private int _mostUsedColorIndex = -1;
        private int _lesUsedColorIndex = -1;

        /// <summary>
        /// Textures loaded for the current previews, kept in the same order as the _paintedImages
        /// slots so that Init and OnReleaseResources can destroy them.
        /// </summary>
        private List<Texture2D> _paintedImagesTextures;
        /// <summary>
        /// Stats last passed to Init. OnPaintedImageClick maps a clicked slot through it, because
        /// slot i shows _shownStats.PaintedImages[i].
        /// </summary>
        private UserStats _shownStats;

        #region Lifecycle
        /// <summary>
        /// Fills the screen with total stats before the buttons are wired.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            Init(AppModel.Instance.TotalStats);

            _resetStatsButton.onClick.AddListener(this.ResetStats);
            _seeMoreButton.onClick.AddListener(this.OnSeeMoreClick);
            _showTodayStats.onClick.AddListener(this.ShowTodaySats);
            _showTotalStats.onClick.AddListener(this.ShowTotalStats);
            _mostUsedColodButton.onClick.AddListener(this.ShowMostUsetColorDescription);
            _lesUsedColodButton.onClick.AddListener(this.ShowLesUsetColorDescription);
        }
        /// <summary>
        /// Hides both color descriptions so that neither is still open when the tab is shown again.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            _lesUsedLabel.Hide();
            _mostUsedLabel.Hide();
        }
        /// <summary>
        /// Each activation resets the view to total stats, even if today's stats were showing
        /// before.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            Init(AppModel.Instance.TotalStats);
        }
        /// <summary>
        /// Logs an app exit tagged with this screen's name when focus is lost.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if(!hasFocus)
            AnalyticsConrtoller.Instance.LogAppExit("Statistic");
        }

        #endregion
        /// <summary>
        /// Fills the most-used label from the three color config arrays at the same index and shows
        /// it. The other label is hidden, so only one description is open at a time.
        /// </summary>
        private void ShowMostUsetColorDescription()
        {
            if (this._mostUsedColorIndex < 0)
                return;
            this._mostUsedLabel.Init(
                AppConfig.ColorConfig.ColorIndicators[this._mostUsedColorIndex],
                AppConfig.ColorConfig.ColorNames[this._mostUsedColorIndex],
                AppConfig.ColorConfig.ColorDescriptions[this._mostUsedColorIndex]);
            this._lesUsedLabel.Hide();
            _mostUsedLabel.Show();
        }

        /// <summary>
        /// Same as the most-used handler, but for the least-used color and its label.
        /// </summary>
        private void ShowLesUsetColorDescription()
        {
            if (this._lesUsedColorIndex < 0)
                return;
            this._lesUsedLabel.Init(
                AppConfig.ColorConfig.ColorIndicators[this._lesUsedColorIndex],
                AppConfig.ColorConfig.ColorNames[this._lesUsedColorIndex],
                AppConfig.ColorConfig.ColorDescriptions[this._lesUsedColorIndex]);
            this._lesUsedLabel.Show();
            _mostUsedLabel.Hide();
        }

        private void ShowTotalStats()
        {
            Init(AppModel.Instance.TotalStats);
        }

        private void ShowTodaySats()
        {
            Init(AppModel.Instance.TodayStats);
        }       

        /// <summary>
        /// Order matters: texts first, then preview slots, then the color chart. Example with 3
        /// slots: 5 painted images fill all three slots and show see-more, while 2 images hide slot
        /// 2 and hide see-more.
        /// </summary>
        private void Init(UserStats stats)
        {
            UpdateTexts(stats);
            _shownStats = stats;

            // N0 rounds to a whole number with group separators. UpdateTexts compares the same
            // formatted text to choose between singular and plural words.
            _playedTotal.text = stats.MinutesInGame.ToString("N0");
            _strokesTotal.text = stats.StrokesNum.ToString();
            _timeInDrawing.text = stats.AverageTime.ToString("N0");

            _paintedImagesNum.text = stats.PaintedImages.Length.ToString();

            // Frees the sprites and textures made by the previous Init. On the first call the list
            // is null and the loop is skipped.
            for (int i = 0; this._paintedImagesTextures != null && i < this._paintedImagesTextures.Count; i++)
            {
                Destroy((this._paintedImages[i].targetGraphic as Image).sprite);
                Destroy(this._paintedImagesTextures[i]);
            }
            this._paintedImagesTextures = new List<Texture2D>(this._paintedImages.Count);

            for (int i = 0; i < this._paintedImages.Count; i++)
            {
                // Removing the listener before adding it leaves each slot with at most one
                // listener across repeated Init calls, and clears it from slots that end up
                // hidden.
                this._paintedImages[i].PointerClick.RemoveListener(OnPaintedImageClick);
                if (i >= stats.PaintedImages.Length)
                {
                    _paintedImages[i].gameObject.SetActive(false);
                }
                else
                {
                    Texture2D tex;
                    // Images fill slots from 0 with no gaps, so texture i in the list belongs to
                    // slot i.
                    SaveTexturesCommand.LoadTexture(StorageType.Documents, stats.PaintedImages[i].PreviewUrl,
                        FilterMode.Bilinear, out tex);
                    this._paintedImagesTextures.Add(tex);
                    (this._paintedImages[i].targetGraphic as Image).sprite = UnityUIUtil.CreateSprite(
                        this._paintedImagesTextures[i], default(Vector2));
                    this._paintedImages[i].PointerClick.AddListener(OnPaintedImageClick);
                    _paintedImages[i].gameObject.SetActive(true);
                }
            }

            // Shown only when there are more painted images than preview slots.
            _seeMoreButton.gameObject.SetActive(stats.PaintedImages.Length > this._paintedImages.Count);
            InitColorStatistic(stats);
        }

        /// <summary>
        /// Detaches the reset, see-more and today/total listeners and destroys the loaded preview
        /// textures.
        /// </summary>
        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            _seeMoreButton.onClick.RemoveAllListeners();
            _resetStatsButton.onClick.RemoveListener(this.ResetStats);

            for (int i = 0; i < _paintedImagesTextures.Count; i++)
            {
                Destroy(_paintedImagesTextures[i]);
            }

            this._showTodayStats.onClick.RemoveListener(this.ShowTodaySats);
            this._showTotalStats.onClick.RemoveListener(this.ShowTotalStats);
        }

        /// <summary>
        /// Opens the reset popup as a child of this screen. When it closes, total stats are shown
        /// again so the screen reflects any reset.
        /// </summary>
        private void ResetStats()
        {
            ResetStatsPopup popup = UIManager.CreatePanel<ResetStatsPopup>(this.gameObject);
            popup.Closed += OnResetPopupClosed;
        }

        private void OnResetPopupClosed(PopUpWindowController resetPopup)
        {
            // Detaches first so the popup's Closed event no longer holds this handler.
            resetPopup.Closed -= OnResetPopupClosed;
            Init(AppModel.Instance.TotalStats);
        }

        /// <summary>
        /// For each configured color, computes PaintedAreaByColor[i] / TotalPaintedArea, keeps
        /// values above Mathf.Epsilon and sorts them ascending. Example: areas 50, 0 and 150 with a
        /// total of 200 give 0.25 and 0.75, and the zero color is dropped. The chart then gets
        /// [0.25, 0.75], with the least used color first and the most used last.
        /// </summary>
        private void InitColorStatistic(UserStats stats)
        {
            Dictionary<Color, float> colorPaintedAreaPercentage = new Dictionary<Color, float>();
            for (int i = 0; i < AppConfig.ColorConfig.ColorIndicators.Length; i++)
            {
                // ColorIndicators must hold distinct colors, because Dictionary.Add throws on a
                // repeated key.
                float percantage = (float) stats.PaintedAreaByColor[i] / stats.TotalPaintedArea;
                if (percantage > Mathf.Epsilon)
                    colorPaintedAreaPercentage.Add(AppConfig.ColorConfig.ColorIndicators[i], percantage);
            }
            List<KeyValuePair<Color, float>> sortedPercentages = colorPaintedAreaPercentage.OrderBy(pair => pair.Value).ToList();

            float[] chartValues = new float[sortedPercentages.Count];
            Color[] chartcolors = new Color[sortedPercentages.Count];

            for (int i = 0; i < sortedPercentages.Count; i++)
            {
                chartValues[i] = sortedPercentages[i].Value;
                chartcolors[i] = sortedPercentages[i].Key;
            }

            _pieChartManager.Init(chartValues, chartcolors);
            if (chartcolors.Length > 0)
            {
                _mostUsedColor.color = chartcolors[chartcolors.Length - 1];
                // The index is recovered from the color, which also relies on the colors being
                // distinct. It picks the name here and later the description shown by the buttons.
                this._mostUsedColorIndex = ArrayUtils.IndexOf(AppConfig.ColorConfig.ColorIndicators, _mostUsedColor.color);
                _mostUsedColorName.text =
                    MonoSingleton<Localizator>.Instance.Translate(
                        AppConfig.ColorConfig.ColorNames[this._mostUsedColorIndex].ToLower());

                _lesUsedColor.color = chartcolors[0];
                this._lesUsedColorIndex = ArrayUtils.IndexOf(AppConfig.ColorConfig.ColorIndicators, _lesUsedColor.color);
                _lessUsedColorName.text =
                    MonoSingleton<Localizator>.Instance.Translate(
                        AppConfig.ColorConfig.ColorNames[this._lesUsedColorIndex].ToLower());
            }
            else
            {
                // No painted area at all: both indices go to -1 so the description buttons do
                // nothing, and the swatches turn white with empty names.
                this._mostUsedColorIndex = -1;
                this._lesUsedColorIndex = -1;
                _mostUsedColor.color = Color.white;
                _lesUsedColor.color = Color.white;
                _mostUsedColorName.text = string.Empty;
                _lessUsedColorName.text = string.Empty;
            }

        }

        /// <summary>
        /// Finds the clicked slot by the pressed GameObject, then looks that image up by name in
        /// TotalStats. The gallery is opened with an index into the total list even when today's
        /// stats are shown; FindIndex gives -1 if the name is missing.
        /// </summary>
        private void OnPaintedImageClick(PointerEventData eventArgs)
        {
            int index = _paintedImages.FindIndex(x => x.gameObject == eventArgs.pointerPress);
            SeeMore(Array.FindIndex(AppModel.Instance.TotalStats.PaintedImages, x => x.ImageName == _shownStats.PaintedImages[index].ImageName));
        }

        /// <summary>
        /// See more opens the gallery at the first image.
        /// </summary>
        private void OnSeeMoreClick()
        {
            SeeMore(0);
        }

        /// <summary>
        /// Creates the gallery popup under this screen's parent, passing the start index.
        /// </summary>
        private void SeeMore(int index)
        {
            UIManager.CreatePanel<PaintedImagesPopupController>(this.transform.parent.gameObject, index);
        }

        /// <summary>
        /// Days since install: under one day counts as 1 with the singular label, otherwise one is
        /// added. Example: 0.4 days shows 1, and 2.3 becomes 3.3, which "##0" rounds to 3.
        /// </summary>
        private void UpdateTexts(UserStats stats)
        {
            double logedDaysCount = new TimeSpan(DateTime.Now.Ticks - AppModel.Instance.InstallDate.Ticks).TotalDays;
            if (logedDaysCount < 1)
            {
                logedDaysCount = 1;
                this._daysTotalText.text = MonoSingleton<Localizator>.Instance.Translate("day coloring");
            }
            else
            {
                this._daysTotalText.text = MonoSingleton<Localizator>.Instance.Translate("days coloring");
                logedDaysCount += 1;
            }
            _daysTotal.text = logedDaysCount.ToString("##0");

            this._playedTotalTitleText.text = MonoSingleton<Localizator>.Instance.Translate("played in game so far");
            // Singular is chosen from the formatted text, so any value that rounds to 1 counts as
            // singular.
            if (stats.MinutesInGame.ToString("N0") == "1")
            {
                this._playedTotalMinutesText.text = MonoSingleton<Localizator>.Instance.Translate("minute");

            }
            else
            {
                this._playedTotalMinutesText.text = MonoSingleton<Localizator>.Instance.Translate("minutes");
                // For Spanish only, the plural case also switches the title to a second
                // translation key.
                if (MonoSingleton<Localizator>.Instance.GetCurrentLanguage() == "Spanish")
                {
                    this._playedTotalTitleText.text =
                        MonoSingleton<Localizator>.Instance.Translate("played in game so far2");
                }
            }

            if (stats.AverageTime.ToString("N0") == "1")
            {
                this._timeInDrawingMinutesText.text = MonoSingleton<Localizator>.Instance.Translate("minute");
            }
            else
            {
                this._timeInDrawingMinutesText.text = MonoSingleton<Localizator>.Instance.Translate("minutes");
            }

            if (stats.PaintedImages.Length == 1)
            {
                this._paintedImagesNumberText.text =
                    MonoSingleton<Localizator>.Instance.Translate("complete drawing:");
            }
            else
            {
                this._paintedImagesNumberText.text =
                    MonoSingleton<Localizator>.Instance.Translate("complete drawings:");
            }

            // The singular stroke text is used only for a count of 1 in English or Spanish. Every
            // other language gets the plural key.
            if (System.Convert.ToInt32(stats.StrokesNum.ToString()) == 1 &&
                (MonoSingleton<Localizator>.Instance.GetCurrentLanguage() == "English" || MonoSingleton<Localizator>.Instance.GetCurrentLanguage() == "Spanish"))
            {
                this._strokesTotalText.text = MonoSingleton<Localizator>.Instance.Translate("stroke done so far");
            }
            else
            {
                this._strokesTotalText.text = MonoSingleton<Localizator>.Instance.Translate("strokes done so far");
            }
        }
    }
}
