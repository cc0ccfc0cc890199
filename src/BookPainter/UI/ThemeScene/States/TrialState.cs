/*
 * Runs an unowned theme as a preview. It starts the managed resource loader and waits for its
 * zero-priority batch, bumps the load bar and fades the screen in, then loads the rest while the
 * map scrolls by. After the fade it opens the trial notice, a buy popup unless purchases are
 * locked, and the press detector on the content holder, and wires the home button and back key to
 * Exit. Releasing the state terminates the press detector and the loader, stops scrolling and
 * removes the home listener.
 */
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene.Commands;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.States
{
    /// <summary>
    /// A theme that is not owned: the whole map loads and scrolls by as a preview, the trial notice shows,
    /// and a tap on the map offers the purchase (TrialDetectPress).
    /// </summary>
    public sealed class TrialState : ThemeSceneState
    {
        private const string UICanvasName = "UICanvas";
        private const string TrialPopupName = "TrialStatePopup";

        private ManagedResourcesLoadingCommand _loadingManager;
        private ScrollThemeCommand _scrollCommand;
        private TrialDetectPress _detectPress;

        #region State implementation
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _loadingManager = MonoCommand.ExecuteOn<ManagedResourcesLoadingCommand>(Controller.gameObject, Controller, true);
            _loadingManager.ZeroPriorityLoaded += OnZeroPriorityLoaded;
        }

        private void OnZeroPriorityLoaded()
        {
            // Unsubscribes at once so the fade-in starts only for the first zero-priority batch.
            _loadingManager.ZeroPriorityLoaded -= OnZeroPriorityLoaded;
            ScreenFaderController.Instance.IncreaseLoadBar();
            ScreenFaderController.Instance.FadeIn(OnFadedIn);
        }

        private void OnFadedIn()
        {
            // The fade can end after the state has been left. Without this check the scroll, press
            // detector and popups would be created for a state already released.
            if (!IsRunning)
            {
                return;
            }
            // The rest of the resources start loading only now, after the zero-priority batch has
            // been shown.
            _loadingManager.StartResourceLoading();
            _scrollCommand = MonoCommand.ExecuteOn<ScrollThemeCommand>(Controller.gameObject, Controller.View.NavigationScroll, Controller.Model.Theme.StartPosition, Controller);

            var canvas = GameObject.Find(UICanvasName);
            _detectPress = MonoCommand.ExecuteOn<TrialDetectPress>(Controller.View.ContentHolderRect.gameObject, canvas.GetComponent<Canvas>(), Controller.View.ScrollRect, this);
            UIManager.CreatePanel<TrialStatePopup>(canvas).gameObject.name = TrialPopupName;
            if (!AppModel.Instance.PurchasesLocked)
            {
                // Screens narrower than 3:2 get the regular buy popup and wider ones get the wide
                // layout. For example, 1920x1080 gives 1.78 and the wide popup, while 1024x768
                // gives 1.33 and the regular one.
                ThemeBuyPopup buyPopup = (float)Screen.width / Screen.height < 1.5f
                    ? UIManager.CreatePanel<ThemeBuyPopup>(canvas)
                    : UIManager.CreatePanel<ThemeBuyPopupWide>(canvas);
                // Pressing buy stops the preview scroll.
                buyPopup.onBuyPressed += StopScrolling;
            }
            Controller.View.HomeButton.onClick.AddListener(Exit);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Escape, which is also the Android back key, leaves for the menu only when
            // BackButtonManager.CanExit permits.
            if (Input.GetKeyDown(KeyCode.Escape) && BackButtonManager.CanExit())
            {
                Exit();
            }
        }

        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();
            TerminateDetectPressState();
            StopScrolling();
            Controller.View.HomeButton.onClick.RemoveListener(Exit);
            // The handler is removed again in case the state is left before the zero-priority
            // batch arrives.
            if (_loadingManager != null)
            {
                _loadingManager.ZeroPriorityLoaded -= OnZeroPriorityLoaded;
                _loadingManager.Terminate(false);
            }
        }
        #endregion

        #region Public Interface
        /// <summary>Leaves the trial map for the main menu.</summary>
        public void Exit()
        {
            ThemeSceneReadyState.ReturnToMainMenu(Controller);
        }

        public void TerminateDetectPressState()
        {
            // _detectPress stays null until the fade-in has finished, so leaving earlier makes
            // this a no-op.
            if (_detectPress != null)
            {
                _detectPress.Terminate(false);
            }
        }

        public void StopScrolling()
        {
            // _scrollCommand also stays null until after the fade-in.
            if (_scrollCommand != null)
            {
                _scrollCommand.StopScrolling();
            }
        }
        #endregion
    }
}
