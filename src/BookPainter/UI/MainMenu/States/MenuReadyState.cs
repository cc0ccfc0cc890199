/*
 * Runs the interactive main menu. If a tutorial can be shown, it creates the tutorial on the
 * helper canvas and waits. Once the tutorial is shown, the left items are built and the app model
 * data is filled in; once it is closed, item clicks are enabled and the start animation plays
 * once. Otherwise it starts the popup command, enables item clicks and fills in the model data
 * right away. A click zooms the chosen item, records the menu position, fades out and loads the
 * theme scene; Escape either shows a one-time rate-us popup or quits.
 */
using System;
using System.Collections;
using BookPainter.Domain.Configs;
using BookPainter.States;
using BookPainter.UI.Components;
using BookPainter.UI.MainMenu.Commands;
using BookPainter.UI.MainMenu.Components;
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.Data;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using Scripts.BookPainter.UI.MainMenu.Commands;
using UnityEngine;

namespace BookPainter.UI.MainMenu.States
{
    public class MenuReadyState : MenuState
    {
        private const float ScaleTime = 1f;
        /// <summary>
        /// Minimum EnterCount before Escape can show the rate-us popup.
        /// </summary>
        private const int ExitsBeforeRateUs = 3;
        private string _themeSceneName;
        private PopupControllCommand _popupControll;
        private TutorialNew _tutorial;

        /// <summary>
        /// Set when the rate-us popup opens, so a second Escape in this state goes to the exit
        /// check instead.
        /// </summary>
        private bool _isRateUsShown;

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            ProfilerUtils.StartProfile("MenuReadyState");
            if (TutorialNew.CanTutorialBeShown())
            {
                ProfilerUtils.StartProfile("ShowTutorial");
                _tutorial = PrefabFactory.CreateInstance<TutorialNew>();
                _tutorial.transform.SetParent(Controller.View.HelperCanvas.gameObject.transform, false);
                // Item clicks are not subscribed in this branch; OnTutorialClosed subscribes them,
                // so the menu cannot be entered while the tutorial is up.
                _tutorial.TutorialClosed += OnTutorialClosed;
                _tutorial.TutorialShown += OnTutorialShown;
                ProfilerUtils.Log("TutorialShowed", ProfilerUtils.LOG_TYPES.Network);
            }
            else
            {
                PopupControllArgs popupControllArgs = new PopupControllArgs(Controller.View.HelperCanvas.gameObject, Controller);
                _popupControll = Controller.StateMachine.Execute<PopupControllCommand>(new object[] {popupControllArgs});

                Controller.View.MenuItemsScrollController.MenuItemClick += OnMenuItemClick;
                StartCoroutine(InitLeftAppModelData());
            }
            // Back button handling is set up in both branches.
            BackButtonManager.Init();


            ProfilerUtils.StopProfile("MenuReadyState");
        }

        private void OnTutorialShown()
        {
            ProfilerUtils.StopProfile("ShowTutorial");

            ProfilerUtils.Log("OnTutorialShown", ProfilerUtils.LOG_TYPES.Network);
            // SaveData is passed as the callback, so the model data is filled in only after the
            // left items exist.
            Controller.View.MenuListController.InitLeftMenuItems(AppModel.Instance.LastMainMenuPosition, SaveData);
            Controller.View.MenuItemsScrollController.ShowIndicator(true);
        }

        private void SaveData()
        {
            StartCoroutine(InitLeftAppModelData());            
        }
        
        /// <summary>
        /// Waits half a second, then builds only the parts of AppModel that are still null,
        /// yielding a frame after each so the work is spread out, and saves the model at the end.
        /// Example: if only PaintSceneItems is missing, only that part is built before Save.
        /// </summary>
        private IEnumerator InitLeftAppModelData()
        {
            ProfilerUtils.StartProfile("AppModel Init#2");
            yield return new WaitForSeconds(0.5f);
            
            if (AppModel.Instance.Themes == null)
            {
                AppInitializeState.InitThemes(AppModel.Instance);
                yield return new WaitForEndOfFrame();
            }
            if (AppModel.Instance.ThemeSceneMenuItems == null)
            {
                AppInitializeState.InitThemeMenuItems(AppModel.Instance);
                yield return new WaitForEndOfFrame();
            }
            if (AppModel.Instance.PaintSceneItems == null)
            {
                AppInitializeState.InitPaintingSceneModel(AppModel.Instance);
                yield return new WaitForEndOfFrame();
            }
            
            AppModel.Instance.Save();
            ProfilerUtils.StopProfile("AppModel Init#2");
        }


        private void CheckVersion(AppVersionConfig conf)
        {
            ProfilerUtils.Log("VERSION - v1.1 | " + conf.VersiomModel.ApplicationVersiom, ProfilerUtils.LOG_TYPES.GameLogic);
            if ("v1.1" != conf.VersiomModel.ApplicationVersiom)
            {
                MonoCommand.Execute<ShowUpdatePopupCommand>(Controller.View.HelperCanvas.gameObject);
            }
        }

        private IEnumerator LoadWebConfig(Action<AppVersionConfig> callback)
        {
            WWW www = new WWW("https://config.example/AppversionConfig.xml?dl=1");
            yield return www;
            if (www.error != null)
            {
                yield break;
            }
            try
            {
                var webConfig = Config<AppVersionConfig, XmlSerializationPolicy>.LoadFromBytes(string.Empty, www.bytes);

                if (webConfig != null)
                {
                    ActionUtils.SafeInvoke(callback, webConfig);
                }                
            }
            catch (Exception ex)
            {
                ProfilerUtils.Log(ex.Message, ProfilerUtils.LOG_TYPES.GameLogic);
            }
        }

        /// <summary>
        /// Destroys every texture in the atlas dictionary and empties it, then removes the click
        /// subscription and ends the popup command if one was started.
        /// </summary>
        protected override void OnReleaseResourcesWithModel()
        {
            base.OnReleaseResourcesWithModel();
            Resources.UnloadUnusedAssets();
            foreach (Texture2D texture2D in AppModel.Instance.AtlasesDictionary.Values)
            {
                Destroy(texture2D);
            }
            
            AppModel.Instance.AtlasesDictionary.Clear();
            
            // The Unity null check also treats a destroyed scroll controller as null.
            if (Controller.View.MenuItemsScrollController != null)
            {
                Controller.View.MenuItemsScrollController.MenuItemClick -= OnMenuItemClick;
            }
            
            if (_popupControll != null)
            {
                _popupControll.Terminate(true);                
            }

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The rate-us popup needs all of these: not yet shown in this state, at least one
                // calendar day since install, app not rated, not already shown on this launch, and
                // at least three launches. Example: installed yesterday, third launch, not rated,
                // so Escape shows the popup instead of quitting.
                if (!_isRateUsShown && 
                    Mathf.Abs((DateTime.Now.Date - AppModel.Instance.InstallDate.Date).Days) >= 1 &&           
                    !AppModel.Instance.AppRated && 
                    AppModel.Instance.RateUsLastShownAppLaunch != AppModel.Instance.EnterCount &&
                    AppModel.Instance.EnterCount >= ExitsBeforeRateUs)
                {
                    ShowRateUsPopup();
                }
                else if (BackButtonManager.CanExit())
                {
                    ProfilerUtils.Log("Quit", ProfilerUtils.LOG_TYPES.GameLogic);
                    Application.Quit();
                }

            }
        }

        private void ShowRateUsPopup()
        {
            _isRateUsShown = true;
            AnalyticsConrtoller.Instance.LogEvent("NotificationPopupShown", "SeeYouSoonPopup");
            
            PopUpWindowController popController = UIManager.CreatePanel<SeeYouSoonPopup>(Controller.View.HelperCanvas.gameObject);
            popController.Closed += OnRateUsPopupClosed;
        }

        /// <summary>
        /// Closing the popup always saves the model and quits, whatever the player chose.
        /// </summary>
        private void OnRateUsPopupClosed(PopUpWindowController popup)
        {
            popup.Closed -= OnRateUsPopupClosed;

            AppModel.Instance.Save();
            Application.Quit();
        }

        /// <summary>
        /// Unsubscribes first so further clicks cannot start a second transition. The active item
        /// moves to z -10 and scales to 2 over one second, and the fader starts a quarter of the
        /// way in, after 0.25 s.
        /// </summary>
        private void OnMenuItemClick(string themeSceneName)
        {
            float time = 1f;
            ProfilerUtils.Log("OnMenuItemClick - " + themeSceneName, ProfilerUtils.LOG_TYPES.GameLogic);
            Controller.View.MenuItemsScrollController.MenuItemClick -= OnMenuItemClick;
            _themeSceneName = themeSceneName;
            Vector3 position = Controller.View.MenuListController.ActiveItem.transform.localPosition;
            position.z = -10;
            Controller.View.MenuListController.ActiveItem.transform.localPosition = position;
            Controller.View.MenuListController.ActiveItem.transform.DOScale(2f, time);
            // Locked items update only LastMainMenuPosition; LastOpenedMainMenuPosition keeps the
            // last unlocked one.
            if (Controller.View.MenuListController.ActiveItem.Model.State != MainMenuItemState.Locked)
            {
                AppModel.Instance.LastOpenedMainMenuPosition = Controller.View.MenuListController.CurrentItemIndex;
            }
            AppModel.Instance.LastMainMenuPosition = Controller.View.MenuListController.CurrentItemIndex;
            // Invoke looks up ShowFader by name, so renaming that method breaks this call without
            // a compile error.
            Invoke("ShowFader", time / 4);
        }

        private void ShowFader()
        {
            // Locked items get 4 loading pieces and unlocked ones get 8.
            int loadingPiecesCount = Controller.View.MenuListController.ActiveItem.Model.IsLocked ? 4 : 8;
            ScreenFaderController.Instance.SetLoadingPiecesCount(loadingPiecesCount);
            ScreenFaderController.Instance.FadeOut(OnFadeEnd);
        }

        private void OnFadeEnd()
        {
            UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), _themeSceneName);
        }



        /// <summary>
        /// Subscribes item clicks now that the tutorial is gone. The start animation plays once per
        /// AppModel, guarded by IsItemsAnimationPlayed.
        /// </summary>
        private void OnTutorialClosed()
        {
            Controller.View.MenuItemsScrollController.MenuItemClick += OnMenuItemClick;
            if (!AppModel.Instance.IsItemsAnimationPlayed)
            {
                Controller.View.MenuListController.PlayStartAnimation();
                AppModel.Instance.IsItemsAnimationPlayed = true;                
            }
            _tutorial.TutorialClosed -= OnTutorialClosed;
        }
    }
}
