/*
 * Purchase popup for the theme scene that offers either the currently selected theme or the full
 * pack. On start it locates the scene's controller object, shows both prices (a localized unlock
 * label until the store inventory loads) and wires the buttons. Each buy button first opens an
 * AgeVerifyingPopup. When the gate passes, the handler checks that inventory is loaded and that
 * the item is neither owned nor restorable, then fires onBuyPressed, subscribes to purchase events
 * and starts the purchase. Success marks the theme opened, saves, and shows a thanks popup; when
 * that closes, the code fades out, clears the cached scene and reinitializes it with the theme.
 */
using System;
using BookPainter.UI.Components;
using BookPainter.UI.MainMenu.Domain;
using BookPainter.UI.MainMenu.Components;
using SyroLio.Core;
using SyroLio.UI;
using BookPainter.UI.ThemeScene;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class ThemeBuyPopup : PopUpWindowController
    {
        [SerializeField]
        private BuyThemeSwitcher _singleThemeController;
        [SerializeField]
        private Button _closePopupButton;
        [SerializeField]
        private Button _buyPackButton;
        [SerializeField]
        private Button _buyThemeButton;
        [SerializeField]
        private Text _singleThemePrice;
        [SerializeField]
        private Text _packPrice;
        [SerializeField]
        private GameObject pageIndicator;
        [SerializeField]
        private Button interactableBackground;

        private ThemeSceneView view;
        private ThemeSceneController controller;
        private string themeName;
        /// <summary>
        /// Invoked only after the age gate passes and every purchase check succeeds, just before
        /// the purchase starts; cleared in Unsubscribe.
        /// </summary>
        public Action onBuyPressed;

        /// <summary>
        /// Holds whichever gate popup is open. Both buy flows assign it, so the handlers read
        /// Result from the most recent one.
        /// </summary>
        private AgeVerifyingPopup _agePopup;
        private ThanksForPurchasePopup thanksForPurchasePopup;

        /// <summary>
        /// Static, so it is shared by all instances: true from OnStart until Unsubscribe, and
        /// exposed through WasShown.
        /// </summary>
        private static bool shown = false;
        public static bool WasShown { get { return shown; } }

        protected override void OnStart()
        {
            base.OnStart();
            shown = true;
            _closePopupButton.onClick.AddListener (OnClose);
            _buyPackButton.onClick.AddListener(onBuyPackClick);
            _buyThemeButton.onClick.AddListener(onBuyThemeClick);
            interactableBackground.onClick.AddListener(onBackgroundClick);

            // Found by object name, so the scene needs an object named Controller carrying both
            // ThemeSceneView and ThemeSceneController, or the following lines throw.
            GameObject themeController = GameObject.Find("Controller");
            view = themeController.GetComponent<ThemeSceneView>();
            controller = themeController.GetComponent<ThemeSceneController>();

            // themeName starts as the scene's theme and later follows the switcher through
            // OnThemeChanged. The single-theme price, the purchase id and the success handling all
            // use its current value.
            themeName = controller.Model.Theme.ThemeName;
            UpdateSingleThemePrice();
            UpdatePremiumPrice();

            int purchasesCount;
            // Init returns a count through purchasesCount; when that count is 1 or less, the page
            // indicator is hidden.
            _singleThemeController.Init(themeName, out purchasesCount);
            _singleThemeController.onThemeChanged += OnThemeChanged;
            if (purchasesCount <= 1)
            {
                pageIndicator.SetActive(false);
            }

            // Subscribes only while inventory is missing, and the handler removes itself after the
            // first event. Unsubscribe removes it too, which is harmless when it was never added.
            if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                MonoSingleton<PurchaseController>.Instance.OnInventoryRecieved += OnInventoryRecieved;
            }
        }

        /// <summary>
        /// Also detaches the purchase callbacks, so a purchase that finishes after the popup is
        /// gone does not reach it.
        /// </summary>
        protected override void Unsubscribe()
        {
            shown = false;
            onBuyPressed = null;
            MonoSingleton<PurchaseController>.Instance.OnInventoryRecieved -= OnInventoryRecieved;
            MonoSingleton<PurchaseController>.Instance.PurchaseSucced -= onPurchaseSuccess;
            MonoSingleton<PurchaseController>.Instance.PurchaseFinished -= onPurchaseFaild;
            base.Unsubscribe();
        }

        private void OnClose()
        {
            Close();
        }

        private void OnThemeChanged(string newTheme)
        {
            ProfilerUtils.Log("OnThemeChanged - " + newTheme);
            themeName = newTheme;
            UpdateSingleThemePrice();
        }

        /// <summary>
        /// Unity calls this on pause and on resume. On resume (flag false), if there is still no
        /// inventory, it asks the purchase controller to check purchases again.
        /// </summary>
        private void OnApplicationPause(bool flag)
        {
            ProfilerUtils.Log("OnApplicationPause - " + flag);
            if (flag == false && !MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                MonoSingleton<PurchaseController>.Instance.CheckPurchases();
            }
        }

        private void onBuyPackClick()
        {
            // The gate is created on the object named UICanvas.
            _agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(GameObject.Find("UICanvas"));
            _agePopup.Closed += OnBuyPackVirifyClose;
        }

        /// <summary>
        /// Checks run in order: inventory loaded, pack still buyable, and pack not already in the
        /// purchases list (which is offered for restore instead). Any failure shows a message and
        /// stops before onBuyPressed.
        /// </summary>
        private void OnBuyPackVirifyClose(PopUpWindowController popup)
        {
            if (popup is AgeVerifyingPopup)
            {
                _agePopup.Closed -= OnBuyPackVirifyClose;
                if (_agePopup.Result)
                {
                    if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
                    {
                        MessageBox.Show(1, MessageBox.NO_INTERNET);
                        return;
                    }

                    if (!MonoSingleton<PurchaseController>.Instance.CanBuyPremiumPack())
                    {
                        MessageBox.Show(1, MessageBox.THIS_ITEM_WAS_BOUGHT);
                        ProfilerUtils.Log("CanBuyPremiumPack - TRUE. Return");
                        return;
                    }
                    if (MonoSingleton<PurchaseController>.Instance.IsItemInPurchasesList("unlock_all_tools_themes_drawings"))
                    {
                        MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
                        return;
                    }

                    ActionUtils.SafeInvoke (onBuyPressed);

                    MonoSingleton<PurchaseController>.Instance.PurchaseSucced += onPurchaseSuccess;
                    MonoSingleton<PurchaseController>.Instance.PurchaseFinished += onPurchaseFaild;
                    MonoSingleton<PurchaseController>.Instance.PurchaseProduct("unlock_all_tools_themes_drawings");
                }
                else if (!_agePopup.WasClosedByButton)
                {
                    AppModel.Instance.LastMainMenuPosition = 0;
                    ScreenFaderController.Instance.SetLoadingPiecesCount(8);
                    controller.StateMachine.ApplyState<ThemeScene.States.ThemeSceneReleaseResourcesState>(string.Empty);
                }
            }
        }

        private void onBuyThemeClick()
        {
            _agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(GameObject.Find("UICanvas"));
            _agePopup.Closed += OnBuyThemeVirifyClose;
        }

        private void OnBuyThemeVirifyClose(PopUpWindowController popup)
        {
            if (popup is AgeVerifyingPopup)
            {
                _agePopup.Closed -= OnBuyThemeVirifyClose;
                if (_agePopup.Result)
                {
                    // bundleId comes from the current themeName, which may differ from the scene's
                    // theme after a switcher change.
                    string bundleId = AppConfig.GetPurchaseItemByThemeID(themeName);
                    if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
                    {
                        MessageBox.Show(1, MessageBox.NO_INTERNET);
                        return;
                    }
                    if (!MonoSingleton<PurchaseController>.Instance.CanBuyTheme(themeName))
                    {
                        MessageBox.Show(1, MessageBox.THIS_ITEM_WAS_BOUGHT);
                        ProfilerUtils.Log("CanBuyTheme - FALSE. Return");
                        return;
                    }
                    if (MonoSingleton<PurchaseController>.Instance.IsItemInPurchasesList(bundleId))
                    {
                        MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
                        return;
                    }
                    ActionUtils.SafeInvoke(onBuyPressed);

                    MonoSingleton<PurchaseController>.Instance.PurchaseSucced += onPurchaseSuccess;
                    MonoSingleton<PurchaseController>.Instance.PurchaseFinished += onPurchaseFaild;
                    MonoSingleton<PurchaseController>.Instance.PurchaseProduct(bundleId);
                }
                else if (!_agePopup.WasClosedByButton)
                {
                    AppModel.Instance.LastMainMenuPosition = 0;
                    ScreenFaderController.Instance.SetLoadingPiecesCount(8);
                    controller.StateMachine.ApplyState<ThemeScene.States.ThemeSceneReleaseResourcesState>(string.Empty);
                }
            }
        }

        /// <summary>
        /// flag is ignored. Both pack and single-theme purchases end here, and both open only the
        /// current themeName.
        /// </summary>
        private void onPurchaseSuccess(bool flag)
        {
            ProfilerUtils.Log("onPurchaseSuccess Callback");
            MonoSingleton<PurchaseController>.Instance.PurchaseSucced -= onPurchaseSuccess;
            MonoSingleton<PurchaseController>.Instance.PurchaseFinished -= onPurchaseFaild;

            int newPosition = 0;

            var items = AppModel.Instance.MainMenuItems;

            MenuItemModel newItem = null;
            // Finds the menu index of the theme; if no item matches, newPosition stays 0.
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Info.ThemeSceneName == themeName)
                {
                    newItem = items[i];
                    newPosition = i;
                    break;
                }
            }

            // Shifts the index left by ItemsFromLeft and wraps around. Adding items.Length first
            // keeps the operand non-negative, since C# % keeps the sign of the dividend. Example
            // with 10 items, index 2 and an ItemsFromLeft of 3: (2 - 3 + 10) % 10 = 9.
            AppModel.Instance.LastOpenedMainMenuPosition = AppModel.Instance.LastMainMenuPosition =
                (newPosition - MenuListController.ItemsFromLeft + items.Length) % items.Length;

            // First throws InvalidOperationException if no item has this theme name.
            newItem = AppModel.Instance.MainMenuItems.First(x => x.Info.ThemeSceneName == themeName);

            newItem.State = MainMenuItemState.Opened;
            // Appends to the activated list without checking for duplicates; Save then persists
            // the model.
            var themes = new System.Collections.Generic.List<string>(AppModel.Instance.ActivatedThemes);
            themes.Add(themeName);
            AppModel.Instance.ActivatedThemes = themes.ToArray ();

            AppModel.Instance.Save();

            // The thanks popup is parented to this popup's parent with the argument false, and the
            // scene reload waits for it to close.
            thanksForPurchasePopup = UIManager.CreatePanel<ThanksForPurchasePopup>(transform.parent.gameObject, new object[] { false });
            thanksForPurchasePopup.Closed += OnThanksForPurchasePopupClosed;
        }

        private void onPurchaseFaild()
        {
            MonoSingleton<PurchaseController>.Instance.PurchaseSucced -= onPurchaseSuccess;
            MonoSingleton<PurchaseController>.Instance.PurchaseFinished -= onPurchaseFaild;
            ProfilerUtils.Log("onPurchaseFaild Callback");
        }

        private void OnThanksForPurchasePopupClosed(PopUpWindowController arg)
        {
            thanksForPurchasePopup.Closed -= OnThanksForPurchasePopupClosed;
            ScreenFaderController.Instance.SetLoadingPiecesCount(8);
            // ApplyState runs as the fade-out callback, so scene teardown happens behind the
            // fader.
            ScreenFaderController.Instance.FadeOut(ApplyState);
        }

        /// <summary>
        /// Hides this popup, then stops a running TrialState (its press-detection sub-state first,
        /// then the state itself) before clearing the cached scene. OnSceneCleared continues once
        /// the command's async token responds.
        /// </summary>
        private void ApplyState()
        {
            gameObject.SetActive(false);

            SyroLio.Core.StateCommand state = controller.StateMachine.State;
            if (state is ThemeScene.States.TrialState)
            {
                ProfilerUtils.Log("Terminating TrialState");
                (state as ThemeScene.States.TrialState).TerminateDetectPressState();
                state.Terminate();
            }
            var cmd = controller.StateMachine.Execute<ThemeScene.Commands.ClearCachedScene>();
            cmd.AsyncToken.AddResponder(new Responder<SyroLio.Core.StateCommand>(OnSceneCleared));
        }


        /// <summary>
        /// Removes all border children and the object named TrialStatePopup, reinitializes the
        /// scene with themeName, and then closes this popup.
        /// </summary>
        private void OnSceneCleared(SyroLio.Core.StateCommand obj)
        {
            ProfilerUtils.Log("OnSceneCleared");

            ThemeSceneView sceneView = controller.GetComponent<ThemeSceneView>();
            foreach (Transform child in sceneView.BorderHolderRect)
            {
                Destroy(child.gameObject);
            }

            var trialStatePopup = GameObject.Find("TrialStatePopup");
            Destroy(trialStatePopup);

            controller.ApplySceneInitState(new string[] { themeName });

            ProfilerUtils.Log("Closing window");
            OnClose();
        }

        private void onBackgroundClick()
        {
            Close();
        }

        /// <summary>
        /// GetPrice is always called, but its value is replaced by the localized unlock label while
        /// inventory is not loaded.
        /// </summary>
        private void UpdatePremiumPrice()
        {
            string price = MonoSingleton<PurchaseController>.Instance.GetPrice("unlock_all_tools_themes_drawings");
            if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
            }
            _packPrice.text = price;
        }

        /// <summary>
        /// Same fallback as the pack price, keyed by the purchase id mapped from the current
        /// themeName.
        /// </summary>
        private void UpdateSingleThemePrice()
        {
            string price = MonoSingleton<PurchaseController>.Instance.GetPrice(AppConfig.GetPurchaseItemByThemeID(themeName));
            if (!MonoSingleton<PurchaseController>.Instance.inventoryLoaded)
            {
                price = Localizatron.Instance.Translate(Localizatron.UNLOCK);
            }
            _singleThemePrice.text = price;
        }

        /// <summary>
        /// Runs once: it unsubscribes, then refreshes both price labels with store data.
        /// </summary>
        private void OnInventoryRecieved()
        {
            MonoSingleton<PurchaseController>.Instance.OnInventoryRecieved -= OnInventoryRecieved;
            UpdatePremiumPrice();
            UpdateSingleThemePrice();
        }
    }
}
