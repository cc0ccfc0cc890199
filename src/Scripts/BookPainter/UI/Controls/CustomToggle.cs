using System;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Scripts.BookPainter.UI.Controls
{
    /// <summary>An on/off switch: a tap flips it and reports the new value; setting IsOn from code only moves the knob.</summary>
    public sealed class CustomToggle : MGComponent, IPointerClickHandler
    {
        [SerializeField]
        private RectTransform _knob;
        [SerializeField]
        private float _knobOffset = 20f;

        private bool _isOn;

        public event Action<bool> ValueChanged;

        public bool IsOn
        {
            get { return _isOn; }
            set
            {
                _isOn = value;
                // Off puts the knob at -_knobOffset, on at +_knobOffset, y unchanged; with the
                // default 20 it moves between x = -20 and 20.
                _knob.anchoredPosition = new Vector2(_isOn ? _knobOffset : -_knobOffset, _knob.anchoredPosition.y);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Flipping through the setter moves the knob before listeners hear the new value.
            IsOn = !_isOn;
            ActionUtils.SafeInvoke(ValueChanged, _isOn);
        }
    }
}
