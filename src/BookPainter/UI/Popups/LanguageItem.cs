/*
 * Shows one language's icon in a list and asks the owning language popup to select it when the
 * pointer is released. A null model leaves the icon as it was.
 */
using BookPainter.Domain.Configs;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups
{
    public sealed class LanguageItem : MGComponentWithModel<LanguageItemModel>, IPointerUpHandler
    {
        [SerializeField]
        private ExtendedImage _itemsIcon;

        public LanguagePopup languagePopup;

        protected override void OnApplyModel(LanguageItemModel model)
        {
            base.OnApplyModel(model);

            if (model == null)
            {
                return;
            }
            _itemsIcon.SetSprite(model.ItemIconName);
        }

        protected override void OnModelChanged(LanguageItemModel model)
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // A release that ends a scroll drag is ignored, so scrolling the list does not select
            // an item.
            if(!languagePopup.Scroll.IsDragging)
                languagePopup.SelectItem(this);
        }

    }
}
