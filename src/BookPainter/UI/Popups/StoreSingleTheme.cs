/*
 * Shows a horizontal strip of theme cards, one per entry in a fixed theme list, and sends card
 * clicks either to a purchase or to loading that theme's scene. Init fills the theme list, loads
 * the card prefab from Resources and creates seven cards at fixed x offsets. 0.2 seconds later it
 * records the strip's anchor position, so later ShowStore(true) calls reset the scroll to that
 * start. OnScrollChanged sets a scrolling flag that OnUpdate clears once 0.5 seconds pass without
 * another call, and clicks that arrive while the flag is set are ignored. Purchase event handlers
 * are added on each buy attempt and removed when the purchase succeeds or finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using FenroVio.Localization;
using BookPainter.UI.Components;
using BookPainter.UI.ThemeScene;
using UnityEngine;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public class StoreSingleTheme: PopUpWindowController
    {
        /// <summary>
        /// Cards in creation order, so a card's list index equals its theme index.
        /// </summary>
        private List<StoreSingleThemeItem> _storeItems = new List<StoreSingleThemeItem>();
        /// <summary>
        /// Card i is placed at x = itemsShiftX + i * itemsThreshold, so with these values card 0
        /// sits at -1140, card 3 at 0 and card 6 at 1140, centred on the strip's anchor.
        /// </summary>
        private float itemsThreshold = 380f;
        private float itemsShiftX = -1140f;
        /// <summary>
        /// Init creates this many cards. The loops that add cards from this index up to the end of
        /// _themesConfig run zero times while the list holds seven themes.
        /// </summary>
        private const int VISIBLE_ITEMS_COUNT = 7;
        /// <summary>
        /// Default start position of the strip, replaced by the value SetInitPos reads.
        /// </summary>
        private Vector2 initAnchorPos = new Vector2(1335.5f, 0);
        /// <summary>
        /// The first ShowStore(true) leaves the strip where it is; each later one moves it back to
        /// initAnchorPos.
        /// </summary>
        private bool _firstShow = true;

        [SerializeField]
        private GameObject _itemsAnchors;

        [SerializeField]
        private GameObject _stubElement;

        [SerializeField]
        private Button _closeButton;

        /// <summary>
        /// Indexed in parallel with _themesConfig, so it needs at least as many sprites as cards
        /// created, or AddStoreItem throws an index error.
        /// </summary>
        [SerializeField]
        private List<Sprite> _themesImages;

        private Action _onStoreClosed;
        private StoreSingleThemeItem _storeItem;
        private Action _onSingleThemeButtonClick;
        private StoreSingleThemeItem _clickedItemToBuy;
        /// <summary>
        /// Kept so OnFadeEnd, which runs after the fade finishes, knows which theme scene to load.
        /// </summary>
        private string _clickedTheme;
        private string[] _themesConfig;
        /// <summary>
        /// Seconds since the last OnScrollChanged call, used only while _isScrolling is true.
        /// </summary>
        private float _time;
        private bool _isScrolling;

        protected override void OnStart()
        {
            base.OnStart();
            _closeButton.onClick.AddListener(OnCloseButtonClick);
        }

        /// <summary>
        /// Hides the popup instead of destroying it, removes it from the back-button list and then
        /// runs the close callback given to SetHandlers.
        /// </summary>
        public override void Close()
        {
            ShowStore(false);
            BackButtonManager.RemoveOpenedPopup(this);
            ActionUtils.SafeInvoke(_onStoreClosed);
        }

        public override void Init(params object[] args)
        {
            base.Init(args);
            _themesConfig = new string[] { "MapFarm", "MapMuseum", "AmusementPark", "City", "Kindom", "House", "MapBeach" };
            _storeItem = Resources.Load<StoreSingleThemeItem>("Popups/StoreSingleThemeItem");
            CreateItems();
            // Unity's Invoke calls SetInitPos by its name 0.2 seconds after the cards are created,
            // so renaming that method stops the start position from being recorded.
            Invoke("SetInitPos", 0.2f);
        }

        private void SetInitPos()
        {
            initAnchorPos = _itemsAnchors.GetComponent<RectTransform>().anchoredPosition;
        }

        private void OnCloseButtonClick()
        {
            Close();
        }

        /// <summary>
        /// Returning false keeps the base class from registering the popup. ShowStore(true)
        /// registers it instead, and Close removes it.
        /// </summary>
        protected override bool ShouldAddPopupToBackManager()
        {
            return false;
        }

        public void ShowStore(bool show)
        {
            gameObject.SetActive(show);

            if (show)
            {
                if (!_firstShow)
                {
                    _itemsAnchors.GetComponent<RectTransform>().anchoredPosition = initAnchorPos;
                }
                _firstShow = false;
                BackButtonManager.AddOpenedPopup(this);
            }
        }

        private void CreateItems()
        {
            ProfilerUtils.StartProfile("CreateItems");

            for (int i = 0; i < VISIBLE_ITEMS_COUNT; i++)
            {
                AddStoreItem(i);
            }

            ProfilerUtils.StopProfile("CreateItems");
        }

        private void AddStoreItem(int themeIndex)
        {
            StoreSingleThemeItem item = Instantiate(_storeItem);
            // Passing false keeps the prefab's local layout values, so the anchoredPosition set
            // below is relative to the strip.
            item.transform.SetParent(_itemsAnchors.transform, false);
            item.Init(_themesConfig[themeIndex], _themesImages[themeIndex], OnClick);

            Vector3 pos = new Vector3(itemsShiftX + themeIndex * itemsThreshold, 0);
            item.GetComponent<RectTransform>().anchoredPosition = pos;
            _storeItems.Add(item);
        }

        /// <summary>
        /// Coroutine that waits 0.2 seconds and then adds one card per frame for the theme indices
        /// past the first seven.
        /// </summary>
        private IEnumerator CreateLeftItems()
        {
            ProfilerUtils.Log("CreateLeftItems", 0);

            yield return new WaitForSeconds(0.2f);

            for (int i = VISIBLE_ITEMS_COUNT; i < _themesConfig.Length; i++)
            {
                    AddStoreItem(i);
                    yield return new WaitForEndOfFrame();
            }
        }

        private void CreateLeftItemsWithDelay()
        {
            ProfilerUtils.Log("CreateLeftItemsWithDelay", 0);

            for (int i = VISIBLE_ITEMS_COUNT; i < _themesConfig.Length; i++)
            {
                AddStoreItem(i);
            }
        }

        /// <summary>
        /// Callback given to every card. It records the clicked card and theme before branching,
        /// because both the purchase handlers and OnFadeEnd read them later.
        /// </summary>
        private void OnClick(string themeName, StoreSingleThemeItem item, bool calledByButton)
        {
            ProfilerUtils.Log("OnClick - " + themeName, 1);
            if (_isScrolling)
            {
                ProfilerUtils.Log("SCROLLING", 1);
                return;
            }

            _clickedItemToBuy = item;
            _clickedTheme = themeName;

            // A theme that can still be bought starts the purchase flow. Otherwise the screen
            // fades out and the theme scene opens, matching the Play button the card shows for
            // such themes.
            if (PurchaseController.Instance.CanBuyTheme(themeName))
            {
                ProcessBuy(themeName);
                return;
            }

            ScreenFaderController.Instance.SetLoadingPiecesCount(8);
            ScreenFaderController.Instance.FadeOut(OnFadeEnd);
        }

        private void OnFadeEnd()
        {
            // Closes the StorePopup found among the parent's children before the theme scene loads
            // with the stored theme name.
            transform.parent.GetComponentInChildren<StorePopup>().Close();
            UIManager.LoadLevelImmidiatly(typeof(ThemeSceneController), _clickedTheme);
        }

        private void ProcessBuy(string themeToBuy)
        {
            // Checks run in order: without a loaded inventory a no-internet message shows; if the
            // all-in-one bundle is already in the purchases list, a restore message shows. Either
            // case returns before any handler is subscribed.
            if (!PurchaseController.Instance.inventoryLoaded)
            {
                MessageBox.Show(1, MessageBox.NO_INTERNET);
                return;
            }

            if (PurchaseController.Instance.IsItemInPurchasesList("unlock_all_tools_themes_drawings"))
            {
                MessageBox.Show(1, MessageBox.THIS_ITEM_CAN_BE_RESTORED);
                return;
            }
            
            PurchaseController.Instance.PurchaseSucced += OnPurchaseSuccess;
            PurchaseController.Instance.PurchaseFinished += OnPurchaseFaild;
            PurchaseController.Instance.PurchaseProduct(AppConfig.GetPurchaseItemByThemeID(themeToBuy));
        }

        /// <summary>
        /// The result flag is not read. The stored card redraws its owned state, and then both
        /// handlers are removed.
        /// </summary>
        private void OnPurchaseSuccess(bool result)
        {
            _clickedItemToBuy.UpdateAfterBuy();
            RemoveListeners();
        }

        private void OnPurchaseFaild()
        {
            RemoveListeners();
        }

        private void RemoveListeners()
        {
            PurchaseController.Instance.PurchaseSucced -= OnPurchaseSuccess;
            PurchaseController.Instance.PurchaseFinished -= OnPurchaseFaild;
        }

        /// <summary>
        /// The close callback stored here is the one Close runs.
        /// </summary>
        public void SetHandlers(Action onButtonClickHandler, Action onStoreClosed)
        {
            _onStoreClosed = onStoreClosed;
            _onSingleThemeButtonClick = onButtonClickHandler;
        }

        /// <summary>
        /// Each call restarts the 0.5-second window that OnUpdate counts down.
        /// </summary>
        public void OnScrollChanged()
        {
            _time = 0;
            _isScrolling = true;
        }

        /// <summary>
        /// Example: scroll calls at t=0 and t=0.3 keep clicks blocked until t reaches 0.8, when the
        /// flag clears.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_isScrolling)
            {
                _time += Time.deltaTime;
                if(_time >= 0.5f)
                {
                    _isScrolling = false;
                    ProfilerUtils.Log("OnScrollEnds", 0);
                }
            }
        }
    }
}
