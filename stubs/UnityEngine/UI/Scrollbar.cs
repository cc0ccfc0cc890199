// Stand-in for Unity's UnityEngine.UI.Scrollbar (engine not available here): a 0..1 value with onValueChanged, dragged along its rect.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
    {
        public partial class ScrollEvent : UnityEvent<float>
        {
        }

        private float _value;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        public float value
        {
            get { return _value; }
            set { Set(value, true); }
        }

        internal void Set(float input, bool sendCallback)
        {
            float clamped = Mathf.Clamp01(input);
            if (clamped == _value)
            {
                return;
            }
            _value = clamped;
            if (sendCallback)
            {
                onValueChanged.Invoke(_value);
            }
        }

        #region Drag

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        // The value follows the finger along the bar's own rect, left to right.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            // Unlike Unity's Scrollbar, which honours its direction, handle size and number of
            // steps, this stub maps only the pointer's x across the bar's world corners.
            var corners = new Vector3[4];
            ((RectTransform)transform).GetWorldCorners(corners);
            float length = corners[2].x - corners[0].x;
            if (length > 0f)
            {
                value = (eventData.position.x - corners[0].x) / length;
            }
        }

        #endregion
    }
}
