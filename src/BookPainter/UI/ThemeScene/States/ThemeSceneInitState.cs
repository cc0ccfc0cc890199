/*
 * Runs when a theme scene opens: it builds the scene model for the theme name passed as the first
 * argument, starts its music and sets the scroll position. A theme that is not downloaded (except
 * MapFarm) switches straight to TrialState. Otherwise it waits for the task manager to finish its
 * current task unless it is idle or saving painting resources, then starts
 * ManagedResourcesLoadingCommand. Once the zero-priority resources are loaded, it picks the next
 * state, fades the screen in and only then continues the remaining resource loading.
 */
using System;
using System.Linq;
using BookPainter.States;
using BookPainter.UI.Managers;
using BookPainter.UI.ThemeScene.Commands;
using BookPainter.UI.ThemeScene.Components;
using BookPainter.UI.ThemeScene.Domain;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.States
{
    public sealed class ThemeSceneInitState : ThemeSceneState
    {
        private const float StartPosition = .5725f;

        private object[] _args;

        private ManagedResourcesLoadingCommand _loadingManager;
        #region State implementation

        protected override void OnStart(object[] args)
        {
            base.OnStart (args);
            _args = args;

            ScreenFaderController.Instance.IncreaseLoadBar();

            // Defers the rest of the setup to OnStartLogic through DelayCallManager with zero
            // delay instead of running it inline.
            DelayCallManager.Instance.DelayMethodCall(OnStartLogic, .0f);
        }

        private void OnStartLogic()
        {
            // The first argument must name a theme in AppModel.Instance.Themes; otherwise First
            // throws InvalidOperationException.
            var themeName = _args[0] as string;
            Controller.Model = new ThemeSceneModel(AppModel.Instance.Themes.First(x => x.ThemeName.Equals(themeName)));

            FMODWrapper.Instance.PlayMusic(Controller.Model.Theme.SoundEventName);

            Controller.View.ScrollRect.horizontalNormalizedPosition = Controller.Model.Theme.StartPosition;

            // The trial check comes before any resource loading, so trial themes never start the
            // loading command.
            if (IsTrial(themeName))
            {
                Controller.StateMachine.ApplyState<TrialState>();
                return;
            }

            // Waits only when another task is running and that task is not
            // SaveAndReleasePaintingSceneResources; in every other case loading starts at once.
            if (TaskManager.Instance.IsBusy() && !(TaskManager.Instance.CurrentTask() is SaveAndReleasePaintingSceneResources))
            {
                TaskManager.Instance.TaskCompleted += OnLastTaskCompleted;
            }
            else
            {
                OnLastTaskCompleted(null);
            }

        }

        /// <summary>
        /// MapFarm is never a trial; any other theme is a trial until it appears in
        /// DownloadedThemes, the same rule as PurchaseController.CanBuyTheme.
        /// </summary>
        internal static bool IsTrial(string themeName)
        {
            if (themeName.Equals("MapFarm"))
            {
                return false;
            }

            return !AppModel.Instance.DownloadedThemes.Any(x => x.Equals(themeName));
        }

        /// <summary>
        /// A null command means a direct call. Besides that, only a ClearCachedScene completion
        /// starts loading, and any other completed task keeps the handler waiting. The last
        /// argument is true when the theme has never been activated.
        /// </summary>
        private void OnLastTaskCompleted(StateCommand command)
        {
            if (command == null || command is ClearCachedScene)
            {
                TaskManager.Instance.TaskCompleted -= OnLastTaskCompleted;

                _loadingManager = MonoCommand.ExecuteOn<ManagedResourcesLoadingCommand>(Controller.gameObject, Controller, !AppModel.Instance.ActivatedThemes.Any(x => x.Equals(Controller.Model.Theme.ThemeName)));

                _loadingManager.ZeroPriorityLoaded += OnZeroPriorityLoaded;
            }
        }

        private void OnZeroPriorityLoaded()
        {
            // Unsubscribed first so that this handler runs only once per entry into the scene.
            _loadingManager.ZeroPriorityLoaded -= OnZeroPriorityLoaded;

            // A first visit scrolls the theme. A returning visit reopens the painting list if a
            // last painting scene is stored, and otherwise goes straight to the ready state.
            if (!AppModel.Instance.ActivatedThemes.Any(x => x.Equals(Controller.Model.Theme.ThemeName)))
            {
                ScrollTheme();
            }
            else
            {
                if (!string.IsNullOrEmpty(AppModel.Instance.LastPaintingScene))
                {
                    ShowPaintingList();
                }
                else
                {
                    Controller.StateMachine.ApplyState<ThemeSceneReadyState>();
                }
            }

			// The load bar is bumped and the fade-in started only after the next state is chosen;
			// the remaining resources load once the fade completes.
			ScreenFaderController.Instance.IncreaseLoadBar ();

            DelayCallManager.Instance.DelayMethodCall(RemoveScreenFader, 0f);
        }

        private void RemoveScreenFader()
        {
            ScreenFaderController.Instance.FadeIn (ContinueResourcesLoading);
        }

        private void ContinueResourcesLoading()
        {
            _loadingManager.StartResourceLoading();
        }

        private void ShowPaintingList()
        {
            // Needs a menu item that contains the stored scene, otherwise First throws. The stored
            // name is cleared so the next entry does not reopen the list.
            var model = AppModel.Instance.ThemeSceneMenuItems.First(x => x.PaintingScenes.Any(y => y.SceneName.Equals(AppModel.Instance.LastPaintingScene)));

            AppModel.Instance.LastPaintingScene = string.Empty;

            Controller.View.PaintingListController.Model = model;

            Controller.View.PaintingListController.ShowList();

            Controller.View.PaintingListController.SetPosition(AppModel.Instance.PaintingScenesScrollPosition);

            Controller.StateMachine.ApplyState<ThemeSceneReadyState>();
        }

        /// <summary>
        /// Scrolls to the theme's start position and adds the theme to ActivatedThemes, so later
        /// entries skip this step.
        /// </summary>
        private void ScrollTheme()
        {
            MonoCommand.ExecuteOn<ScrollThemeCommand>(Controller.gameObject, Controller.View.NavigationScroll, Controller.Model.Theme.StartPosition, Controller);

            var themesActvated = new System.Collections.Generic.List<string>(AppModel.Instance.ActivatedThemes);

            themesActvated.Add(Controller.Model.Theme.ThemeName);

            AppModel.Instance.ActivatedThemes = themesActvated.ToArray();
            themesActvated.Clear();

            Controller.StateMachine.ApplyState<ThemeSceneReadyState>();
        }
        #endregion
    }
}
