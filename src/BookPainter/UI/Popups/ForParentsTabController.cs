/*
 * Runs a tabbed parents popup with a store button, and mutes sound while it is open. Each tab
 * button selects the tab at its own list position: that container is shown, the buttons are
 * colored active or passive, and the tab name is logged as a screen. The store button opens either
 * a purchase-blocked notice or the store, and ignores presses until that popup closes.
 */
using BookPainter.UI.Components;
using BookPainter.UI.Game.Components;
using BookPainter.UI.GameMenu;
using BookPainter.UI.Managers;
using BookPainter.UI.MainMenu;
using SyroLio.Core;
using SyroLio.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class ForParentsTabController : PopUpWindowController
    {
        /// <summary>
        /// Screen names for analytics, read by the same index as the tab buttons and containers.
        /// </summary>
        public string[] TabNames;

        [SerializeField]
        private Button _close;
        [SerializeField]
        private Button _storeButton;
        [SerializeField]
        private List<ExtendedButton> _tabButtons;
        [SerializeField]
        private List<Tab> _tabConteiners;
        [SerializeField]
        private Color _activePageColor;
        [SerializeField]
        private Color _passivePageCollor;
        [SerializeField]
        private int _defaultActiveTab;

        /// <summary>
        /// Set while a store or purchase-block popup opened from here is showing, which blocks a
        /// second one.
        /// </summary>
        private bool storeOpened;
        private PopUpWindowController popup;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            foreach(var tab in _tabButtons)
            {
                tab.PointerClick.AddListener(OnTabClicked);
            }
            _close.onClick.AddListener(Close);
            _storeButton.onClick.AddListener(OnStoreButtonClick);
            SetActiveTab(_defaultActiveTab);
            // OnClosed detaches itself, so it runs once and unmutes the sound muted on the next
            // line.
            Closed += OnClosed;
            FMODWrapper.Instance.SetSoundMuted(true);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            foreach(var tab in _tabButtons)
            {
                tab.PointerClick.RemoveAllListeners();
            }
            _storeButton.onClick.RemoveListener(OnStoreButtonClick);
            _close.onClick.RemoveListener(Close);
        }

        private void OnStoreButtonClick()
        {
            if (storeOpened)
            {
                return;
            }
            storeOpened = true;
            // The purchase-block popup goes on the main menu's helper canvas, found through the
            // object named Controller, while the store popup becomes a child of this popup.
            GameObject mainMenuController = GameObject.Find("Controller");
            MainMenuController mainMenu = mainMenuController.GetComponent<MainMenuController>();
            if (AppModel.Instance.PurchasesLocked)
            {
                popup = (PopUpWindowController)UIManager.CreatePanel<PurchaseBlockPopup>(mainMenu.View.HelperCanvas.gameObject);
                popup.Closed += Store_Closed;
                return;
            }
            AnalyticsConrtoller.Instance.LogUserToStore(string.Empty);
            popup = UIManager.CreatePanel<StorePopup>(gameObject);
            popup.Init(new object[] { false });
            popup.Closed += Store_Closed;
        }

        private void Store_Closed(PopUpWindowController popup)
        {
            // Detaches from the popup that just closed, so the next store press starts clean.
            popup.Closed -= this.Store_Closed;
            storeOpened = false;
        }

        private void OnTabClicked(PointerEventData args)
        {
            int index = _tabButtons.FindIndex(x => x.gameObject == args.pointerPress);
            SetActiveTab(index);
        }

        private void SetActiveTab(int index)
        {
            // The loop runs over the containers and reads the buttons by the same index, so the
            // button list must have at least as many items.
            for(int i = 0; i < _tabConteiners.Count;i++)
            {
                _tabConteiners[i].ContentHolder.gameObject.SetActive(i == index);
                _tabButtons[i].targetGraphic.color = i == index ? _activePageColor : _passivePageCollor;
            }
            AnalyticsConrtoller.Instance.LogScreen(TabNames[index]);
        }

        private void OnClosed(PopUpWindowController arg)
        {
            Closed -= OnClosed;
            FMODWrapper.Instance.SetSoundMuted(false);
        }
    }
}
