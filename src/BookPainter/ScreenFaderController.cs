using System;
using BookPainter.UI.MainMenu.Components;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter
{
    /// <summary>
    /// The loading curtain shown between scenes: a persistent singleton owning one ScreenFaderObject view.
    /// FadeOut covers the screen, the bar then shows the pieces loaded, FadeIn uncovers it; both call back when done.
    /// </summary>
    public sealed class ScreenFaderController : MonoSingleton<ScreenFaderController>
    {
        private const int DEFAULT_PIECES_COUNT = 8;
        private const int SORTING_ORDER = 1000;

        private ScreenFaderObject _view;

        protected override void Init()
        {
            base.Init();
            Canvas canvas = gameObject.AddComponent<Canvas>();
            canvas.sortingOrder = SORTING_ORDER;

            _view = PrefabFactory.CreateInstance<ScreenFaderObject>();
            _view.transform.SetParent(transform, false);
            _view.SetLoadingPiecesCount(DEFAULT_PIECES_COUNT);
            _view.SetVisible(false);
        }

        public void SetLoadingPiecesCount(int pieces)
        {
            _view.SetLoadingPiecesCount(pieces);
        }

        /// <summary>One more piece of the next scene is loaded: the bar and the percentage grow.</summary>
        public void IncreaseLoadBar()
        {
            _view.OnPieceLoaded();
        }

        /// <summary>Shows the curtain view (it collects its drops only while active), then covers the screen.</summary>
        public void FadeOut(Action callback = null)
        {
            _view.SetVisible(true);
            _view.FadeOut(callback);
        }

        /// <summary>Uncovers the screen; when nothing covers it (the app started in this scene) it calls back at once.</summary>
        public void FadeIn(Action callback = null)
        {
            if (!_view.gameObject.activeSelf)
            {
                ActionUtils.SafeInvoke(callback);
                return;
            }
            _view.FadeIn(callback);
        }
    }
}
