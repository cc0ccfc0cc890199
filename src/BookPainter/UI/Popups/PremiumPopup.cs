/*
 * Offers the all-unlock product: the price label is filled at start, and a click on either buy
 * control first checks the store inventory, then shows an age check, and only a passed check
 * starts the purchase. Purchase results arrive through PurchaseController events, which are
 * subscribed just before the request and removed by whichever result handler runs. On success the
 * popup hides itself and shows a thank-you popup. Closing that popup adds the current theme to the
 * activated list, ends any trial state and reloads the theme scene through its release-resources
 * state.
 */
using System;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.Signals;
using SyroLio.UI;
using BookPainter.UI.ThemeScene;
using BookPainter.UI.ThemeScene.States;
using UnityEngine;
using UnityEngine.UI;
using BookPainter.UI.Components;
using System.Collections.Generic;

namespace BookPainter.UI.Popups
{
	public class PremiumPopup : PopUpWindowController
	{
		[SerializeField] private Button _closeButton;
		[SerializeField] private Button _closeButton2;
		[SerializeField] private Button _buyButton;
        [SerializeField] private Button _centerPart;
		[SerializeField] private Text _priceText;
        private AgeVerifyingPopup _agePopup;
        private ThanksForPurchasePopup thanksForPurchasePopup;
        private ThemeSceneController controller;

        /// <summary>
        /// Raised once the age check passes, just before the purchase request is sent.
        /// </summary>
        public Action OnBuyInited;

		protected override void OnStart()
		{
			base.OnStart();

			_closeButton.onClick.AddListener(OnCloseClick);
            _closeButton2.onClick.AddListener(OnCloseClick);
			_buyButton.onClick.AddListener(OnBuyClick);
            _centerPart.onClick.AddListener(OnBuyClick);

			var price = PurchaseController.Instance.GetPrice("unlock_all_tools_themes_drawings");
			_priceText.text = price;
            
		}

		protected override void Unsubscribe()
		{
            base.Unsubscribe();
			_closeButton.onClick.RemoveListener(OnCloseClick);
            _closeButton2.onClick.RemoveListener(OnCloseClick);
			_buyButton.onClick.RemoveListener(OnBuyClick);
		}

		private void OnCloseClick()
		{
			Close();
		}

		private void OnBuyClick()
		{
            // Without loaded inventory the product cannot be bought, so the user gets the
            // no-internet message and no age popup is created.
            if (!PurchaseController.Instance.inventoryLoaded)
            {
                MessageBox.Show(MessageBox.Style.Ok, MessageBox.NO_INTERNET);
                return;
            }

            _agePopup = UIManager.CreatePanel<AgeVerifyingPopup>(GameObject.Find("UICanvas"));
            _agePopup.Closed += OnPopUpClose;
		}

        private void OnPopUpClose(PopUpWindowController popup)
        {
            // Only the age popup's close is handled here, and the handler is removed at once so a
            // later close cannot re-enter it.
            if (popup is AgeVerifyingPopup)
            {
                _agePopup.Closed -= OnPopUpClose;
                if (_agePopup.Result)
                {
                    if(OnBuyInited != null)
                        OnBuyInited();

                    // Subscribed before PurchaseProduct so that a result raised during the call is
                    // still caught; the scene controller is looked up here because the thank-you
                    // handler needs it.
                    PurchaseController.Instance.PurchaseSucced += OnPurchaseSuccess;
                    PurchaseController.Instance.PurchaseFinished += OnPurchaseFailed;
                    var controllerObj = GameObject.Find("Controller");
                    controller = controllerObj.GetComponent<ThemeSceneController>();
                    PurchaseController.Instance.PurchaseProduct("unlock_all_tools_themes_drawings");
                }
                else if(!_agePopup.WasClosedByButton)
                    OnCloseClick();
            }
        }

        private void OnPurchaseSuccess(bool flag)
        {
            ProfilerUtils.Log("onPurchaseSuccess Callback", ProfilerUtils.MessageLevel.INFO);

            // Deactivated rather than closed: the thank-you popup is parented to this popup's
            // parent, so it stays visible.
            gameObject.SetActive(false);
			
			// Both result handlers drop both subscriptions, so a later buy attempt does not stack
			// a second pair.
			PurchaseController.Instance.PurchaseSucced -= OnPurchaseSuccess;
            PurchaseController.Instance.PurchaseFinished -= OnPurchaseFailed;
            
            thanksForPurchasePopup = UIManager.CreatePanel<ThanksForPurchasePopup>(transform.parent.gameObject, false);
            thanksForPurchasePopup.Closed += OnThanksForPurchasePopupClosed;
        }

        private void OnPurchaseFailed()
        {
            PurchaseController.Instance.PurchaseSucced -= OnPurchaseSuccess;
            PurchaseController.Instance.PurchaseFinished -= OnPurchaseFailed;
            ProfilerUtils.Log("onPurchaseFaild Callback", ProfilerUtils.MessageLevel.INFO);
        }

        void OnThanksForPurchasePopupClosed(PopUpWindowController arg)
        {

            thanksForPurchasePopup.Closed -= OnThanksForPurchasePopupClosed;

			// The theme name serves as its id in ActivatedThemes; the array is copied into a list,
			// extended, and written back as a new array.
			var name = controller.Model.Theme.ThemeName;

            var themeId = name;
            var themeslist = new List<string>(AppModel.Instance.ActivatedThemes);
            themeslist.Add(themeId);

            AppModel.Instance.ActivatedThemes = themeslist.ToArray();
            
            var state = controller.StateMachine.State;

			// In the trial state, press detection is stopped before the state itself is
			// terminated.
			if (state is TrialState)
            {
                ProfilerUtils.Log("Terminating TrialState", ProfilerUtils.MessageLevel.INFO);
				(state as TrialState).TerminateDetectPressState();
				state.Terminate(false);
			}
			
			var tipObj = GameObject.Find("TrialStatePopup");
			
			if (tipObj != null)
				GameObject.Destroy(tipObj);
			
			// Clearing the animation flag and setting the loader's piece count prepare the reload
			// that the release-resources state starts.
			AppModel.Instance.IsItemsAnimationPlayed = false;
			ScreenFaderController.Instance.SetLoadingPiecesCount(8);
			controller.StateMachine.ApplyState<ThemeSceneReleaseResourcesState>(null, true);
        }
	}
}
