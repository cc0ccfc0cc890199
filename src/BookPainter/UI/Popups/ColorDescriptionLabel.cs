/*
 * Shows a color swatch with its translated name and description. Clicking it hides it by
 * deactivating its GameObject.
 */
using System;
using BookPainter.Domain.Configs;
using BookPainter.UI.Models;
using BookPainter.UI.Popups;
using SyroLio.Core;
using SyroLio.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BookPainter.UI.Popups {
    public sealed class ColorDescriptionLabel : SyroLio.UI.MGComponent, IPointerClickHandler {
        [SerializeField]
        private Text _colorNameText;
        [SerializeField]
        private Image _colorImage;
        [SerializeField]
        private Text _descriptionText;

        public void Init(Color color, string colorName, string description) {
            _colorImage.color = color;
            // Both texts are lowercased before translation, so the lookup keys are the lowercased
            // strings.
            _colorNameText.text = Localizator.Instance.Translate(colorName.ToLower());
            _descriptionText.text = Localizator.Instance.Translate(description.ToLower());
        }
        
        public void OnPointerClick(PointerEventData eventData) {
            Hide();
        }

        public void Show() {
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
