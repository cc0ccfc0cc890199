/*
 * Turns taps on a trial-mode theme view into purchase prompts, and keeps the scroll view still
 * while a finger is down. OnStart takes the canvas, scroll rect and trial state from its
 * arguments. The pointer handlers then toggle scrolling. On click, the code either shows a
 * purchase-blocked popup, leaves the trial, or opens the premium popup, whose buy event stops the
 * trial state's scrolling.
 */
using BookPainter.UI.Popups;
using BookPainter.UI.ThemeScene.States;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BookPainter;
using BookPainter.UI;

#pragma warning disable 0649
namespace BookPainter.UI.ThemeScene.Commands
{
    public class TrialDetectPress : StateCommand, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        private const string PopupsAnchor = "PopupsAnchor";

        private Canvas _uiCanvas;
        private ScrollRect _scrollRect;

        private Transform anchor;
        private ThemeSceneController controller;
        private TrialState trialState;
        /// <summary>
        /// Counts the purchase-blocked popups still to show: while purchases are locked, the first
        /// two clicks show the popup and every later click exits the trial state.
        /// </summary>
        private int blockPurchasesShows = 2;

        public TrialDetectPress()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // Arguments are read by position: canvas, then scroll rect, then trial state. An
            // argument of another type becomes null through the as cast.
            this._uiCanvas = args[0] as Canvas;
            this._scrollRect = args[1] as ScrollRect;
            trialState = args[2] as TrialState;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Disabling the ScrollRect for the length of a press keeps the content from scrolling
            // under the finger; OnPointerUp turns it back on.
            this.SetUIActive(false);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            this.SetUIActive(true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            this.ShowStore();
        }

        private void SetUIActive(bool active)
        {
            this._scrollRect.enabled = active;
        }

        private void ShowStore()
        {
            if (anchor == null)
            {
                // Looked up once and then cached; Transform.Find with a plain name searches only
                // the canvas's direct children.
                anchor = _uiCanvas.gameObject.transform.Find(PopupsAnchor);
            }

            // The premium popup opens only when purchases are unlocked and the theme buy popup has
            // not been shown.
            if (AppModel.Instance.PurchasesLocked)
            {
                if (blockPurchasesShows > 0)
                {
                    blockPurchasesShows--;
                    UIManager.CreatePanel<PurchaseBlockPopup>(anchor.gameObject);
                }
                else
                {
                    trialState.Exit();
                }
            }
            else if(!ThemeBuyPopup.WasShown)
                OnVerifyPopUpClose();
        }

        private void OnVerifyPopUpClose()
        {
            var popup = UIManager.CreatePanel<PremiumPopup>(GameObject.Find("UICanvas"));
            popup.OnBuyInited += onBuyPressed;
        }

        private void onBuyPressed()
        {
            var state = Controller.GetComponent<BookPainter.UI.ThemeScene.States.TrialState>();
            state.StopScrolling();
        }

        ThemeSceneController Controller
        {
            get
            {
                if (controller == null)
                {
                    GameObject obj = GameObject.Find("Controller");
                    controller = obj.GetComponent<ThemeSceneController>();
                }

                return controller;
            }
        }
    }
}
#pragma warning restore 0649
