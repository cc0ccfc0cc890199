/*
 * Shows a paged list of the languages in the language config, enlarges the row for the current
 * page, shows that language's translated name, and on confirm stores the choice in the app model,
 * applies it to the localizer, saves and closes. The popup is also the list's controller: it
 * supplies the row count, a fixed row height and the rows, reusing dequeued rows when it can. The
 * first page change after OnStart goes to OnListBuild. That handler scrolls once to the language
 * that is already active, then hands every later page change to OnActiveItemChange.
 */
using BookPainter.Domain.Configs;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using SyroLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using Scripts.BookPainter.UI.Popups;
using BookPainter.UI.Components;
using SyroLio.MVC;

namespace BookPainter.UI.Popups
{
    public sealed class LanguagePopup : PopUpWindowController, MGListController
    {
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _confirmButton;
        [SerializeField]
        private Text _languageLabel;
        [SerializeField]
        private MGList _itemsList;
        [SerializeField]
        private ScrollRectPageNavigator _scrollRect;
        /// <summary>
        /// Returned as the row height, so it sets the spacing between language rows on the page
        /// scroller.
        /// </summary>
        [SerializeField]
        private float _itemsDistance = 512f;

        public ScrollRectPageNavigator Scroll
        {
            get { return _scrollRect; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            _confirmButton.onClick.AddListener(Confirm);
            // The controller must be set before InvalidateData, so the list can ask this popup for
            // its row count and rows while it rebuilds.
            _itemsList.ListController = this;
            _itemsList.InvalidateData();
            // This handler runs once: it unsubscribes itself and then attaches OnActiveItemChange.
            _itemsList.ActivePageChanged += OnListBuild;
            _closeButton.onClick.AddListener(Close);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _itemsList.ActivePageChanged -= OnActiveItemChange;
            _closeButton.onClick.RemoveListener(Close);
        }

        private void OnActiveItemChange(int currentPageIndex)
        {
            // The page index is used directly as an index into Languages, which matches
            // GetListRowCount returning Languages.Length.
            LanguageItemModel languageItemModel = AppConfig.LanguageConfig.Languages[currentPageIndex];
            string name = languageItemModel.LanguageName;
            // Markup is stripped from the stored name before it is used as a translation key.
            name = LocalizeableText.StripXML(name);
            _languageLabel.text = MonoSingleton<Localizator>.Instance.Translate(name);
            // The row to enlarge is the page index capped at 2. Page 0 enlarges row 0, page 1
            // enlarges row 1, and any page from 2 on enlarges row 2, so RowList needs at least
            // min(page, 2) + 1 rows.
            int activeRowIndex = Mathf.Min(currentPageIndex, 2);
            // Every other row tweens back to scale 1 over 0.2 seconds, so only one row stays
            // enlarged.
            for (int i = 0; i < _itemsList.RowList.Count; i++)
            {
                if (i != activeRowIndex)
                {
                    _itemsList.RowList[i].transform.DOScale(1f, 0.2f);
                }
            }
            _itemsList.RowList[activeRowIndex].transform.DOScale(1.2f, 0.2f);
        }

        private void Confirm()
        {
            // The list's current page picks the config entry, and its name becomes the active
            // language.
            AppModel.Instance.ActiveLanguage = AppConfig.LanguageConfig.Languages[_itemsList.CurrentIndex].LanguageName;
            MonoSingleton<Localizator>.Instance.SetLanguage(AppModel.Instance.ActiveLanguage);
            AppModel.Instance.Save();
            // Both handlers are detached before Close, so no page change after confirming can
            // update the label or scaling.
            _confirmButton.onClick.RemoveListener(Confirm);
            _itemsList.ActivePageChanged -= OnActiveItemChange;
            Close();
        }

        private void OnListBuild(int currentPageIndex)
        {
            _itemsList.ActivePageChanged -= OnListBuild;
            LanguageItemModel[] languages = AppConfig.LanguageConfig.Languages;
            for (int index = 0; index < languages.Length; index++)
            {
                if (languages[index].LanguageName == AppModel.Instance.ActiveLanguage)
                {
                    // For the first entry no move is made, and OnActiveItemChange is not yet
                    // subscribed, so it is called directly to set the label and scaling. If no
                    // entry matches, nothing is highlighted until the next page change.
                    if (index == 0)
                    {
                        OnActiveItemChange(0);
                        break;
                    }
                    _itemsList.MoveToPage(index, false);
                    break;
                }
            }
            // From here on, each page change updates the label and the row scaling.
            _itemsList.ActivePageChanged += OnActiveItemChange;
        }

        /// <summary>
        /// Called from a row that holds a reference to this popup. It finds the row's language by
        /// name and animates the list to that page, falling back to page 0 when no name matches.
        /// </summary>
        public void SelectItem(LanguageItem itemToSelect)
        {
            int itemIndex = 0;
            int currentIndex = 0;
            LanguageItemModel[] languages = AppConfig.LanguageConfig.Languages;
            foreach (LanguageItemModel model in languages)
            {
                if (model.LanguageName == itemToSelect.Model.LanguageName)
                {
                    itemIndex = currentIndex;
                    break;
                }
                currentIndex++;
            }
            _itemsList.MoveToPage(itemIndex, true);
        }

        public MGComponent GetListRow(MGList list, int rowIndex)
        {
            // A recycled row is reused when one is available. Only a newly created row gets its
            // back-reference set, so reused rows keep the one they already hold.
            LanguageItem languageItem = (LanguageItem)list.DequeueRow();
            if (languageItem == null)
            {
                languageItem = PrefabFactory.CreateInstance<LanguageItem>();
                languageItem.languagePopup = this;
            }
            // The model is always reassigned, because a recycled row may still show another
            // language.
            languageItem.Model = AppConfig.LanguageConfig.Languages[rowIndex];
            return languageItem;
        }

        private void OnItemClick()
        {
        }

        public float GetListRowHeight(MGList list)
        {
            return _itemsDistance;
        }

        public int GetListRowCount()
        {
            return AppConfig.LanguageConfig.Languages.Length;
        }
    }
}
