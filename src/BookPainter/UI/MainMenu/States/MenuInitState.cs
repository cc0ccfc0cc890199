/*
 * Builds the main menu through a chain of callbacks. OnStart marks the menu as initialized and
 * creates the model, and the item list is built at the end of that frame. The left items are added
 * unless a tutorial can be shown, and then the loading fader fades in. When the fade ends, the
 * state machine moves to MenuReadyState and menu music starts after the next end of frame.
 */
using System;
using System.Collections;
using System.Diagnostics;
using BookPainter.UI.MainMenu.Commands;
using BookPainter.UI.MainMenu.Components;
using BookPainter.UI.Managers;
using SyroLio.UI;
using UnityEngine;
using DebugTools = UnityEngine.Debug;

namespace BookPainter.UI.MainMenu.States
{
    public class MenuInitState : MenuState
    {

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            ProfilerUtils.Log("MenuInitState | OnStart", ProfilerUtils.LOG_TYPES.GameLogic);
            ProfilerUtils.StartProfile("MenuInitState");
            InitMenu();
        }

        private IEnumerator OneSecondDelay(GameObject goToRemove)
        {
            while (AppModel.Instance == null)
            {
                yield return null;
            }
            
            yield return null;
            InitMenu();

            UnityEngine.Object.Destroy(goToRemove);
        }

        private void InitMenu()
        {
            ProfilerUtils.Log("MenuInitState | InitMenu", ProfilerUtils.LOG_TYPES.GameLogic);
            AppModel.Instance.MenuInitialized = true;
            Controller.Model = new MainMenuModel();
            ScreenFaderController.Instance.IncreaseLoadBar();
            // A zero delay in DelayCallManager means the end of the current frame, so item
            // creation runs after this frame renders.
            DelayCallManager.Instance.DelayMethodCall(CreateItems, 0);
        }

        private void CreateItems()
        {
            ProfilerUtils.Log("MenuInitState | CreateItems", ProfilerUtils.LOG_TYPES.GameLogic);
            Controller.View.MenuListController.InitMenuItems(AppModel.Instance.LastMainMenuPosition, OnAfterItemsCreated);
        }

        private void OnAfterItemsCreated()
        {
            ProfilerUtils.Log("MenuInitState | OnAfterItemsCreated", ProfilerUtils.LOG_TYPES.GameLogic);
            // When a tutorial is due, the left items are not built here; MenuReadyState builds
            // them once the tutorial reports that it is shown.
            if (TutorialNew.CanTutorialBeShown())
            {
                RemoveFader();
                ProfilerUtils.Log("MenuInitState | RemoveFader", ProfilerUtils.LOG_TYPES.GameLogic);
            }
            else
            {
                Controller.View.MenuListController.InitLeftMenuItems(AppModel.Instance.LastMainMenuPosition, RemoveFader);
                Controller.View.MenuItemsScrollController.ShowIndicator(true);
            }
            // The profile stops here, before the fade callbacks run.
            ProfilerUtils.StopProfile("MenuInitState");
        }

        private void RemoveFader()
        {
            ScreenFaderController.Instance.FadeIn(FinishState);
            ProfilerUtils.StopProfile("GameStart");
        }

        private void FinishState()
        {
            ApplyMenuReadyState();
            
            // Music starts at the end of the frame, not inside the fade callback.
            StartCoroutine(PlayMenuMusic());
        }

        private IEnumerator PlayMenuMusic()
        {
            yield return new WaitForEndOfFrame();
            FMODWrapper.Instance.PlayMusic("event:/MUSIC/music_menu");
        }

        private void ApplyMenuReadyState()
        {
            Controller.StateMachine.ApplyState<MenuReadyState>(Controller);
        }

    }
}
