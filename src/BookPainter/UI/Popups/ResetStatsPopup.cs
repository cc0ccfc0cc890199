/*
 * Confirms a reset of play statistics: yes zeroes both today's and total stats in AppModel and
 * saves them, while no or a background click just closes.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.Components;
using BookPainter.UI.SplashScreen.States;

namespace BookPainter.UI.Popups
{
    public class ResetStatsPopup : PopUpWindowController
    {
        [SerializeField] private Button _yesButton;
        [SerializeField] private Button _noButton;
        [SerializeField] private Button _background;

        protected override void OnStart()
        {
            base.OnStart();

            _yesButton.onClick.AddListener(ResetStats);
            _noButton.onClick.AddListener(Close);
            _background.onClick.AddListener(Close);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _yesButton.onClick.RemoveListener(ResetStats);
            _noButton.onClick.RemoveListener(Close);
            _background.onClick.RemoveListener(Close);
        }

        /// <summary>
        /// Both sets are zeroed first and then persisted with a single Save, followed by a log line
        /// and closing.
        /// </summary>
        private void ResetStats()
        {
            ResetTodayStats();
            ResetTotalStats();
            AppModel.Instance.Save();

                Debug.Log(string.Format("{0}", "Reset stats"));
            Close();
        }

        /// <summary>
        /// Zeroes the counters and each entry of PaintedAreaByColor; the array keeps its length, so
        /// the per-color slots stay in place.
        /// </summary>
        private void ResetTotalStats()
        {
            AppModel.Instance.TotalStats.StrokesNum = 0;
            AppModel.Instance.TotalStats.AverageTime = 0;
            AppModel.Instance.TotalStats.TotalPaintedArea = 0;
            AppModel.Instance.TotalStats.MinutesInGame = 0;
            for (int i = 0; i < AppModel.Instance.TotalStats.PaintedAreaByColor.Length; i++)
            {
                AppModel.Instance.TotalStats.PaintedAreaByColor[i] = 0;
            }
        }

        /// <summary>
        /// The same reset as for the total stats, applied to today's record.
        /// </summary>
        private void ResetTodayStats()
        {
            AppModel.Instance.TodayStats.StrokesNum = 0;
            AppModel.Instance.TodayStats.AverageTime = 0;
            AppModel.Instance.TodayStats.TotalPaintedArea = 0;
            AppModel.Instance.TodayStats.MinutesInGame = 0;
            for (int i = 0; i < AppModel.Instance.TodayStats.PaintedAreaByColor.Length; i++)
            {
                AppModel.Instance.TodayStats.PaintedAreaByColor[i] = 0;
            }
        }
    }
}
