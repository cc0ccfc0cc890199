// Stand-in for Unity's UnityEngine.UI.Scrollbar (engine not available here): a 0..1 value with onValueChanged, dragged along its rect.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        public partial class ScrollEvent : UnityEvent<float>
        {
        }

        private float _value;

        public Direction direction { get; set; } = Direction.LeftToRight;

        public float size { get; set; } = 0.2f;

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

        // The value follows the finger along the bar's own rect.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            var corners = new Vector3[4];
            ((RectTransform)transform).GetWorldCorners(corners);
            bool vertical = direction == Direction.BottomToTop || direction == Direction.TopToBottom;
            float min = vertical ? corners[0].y : corners[0].x;
            float length = vertical ? corners[2].y - corners[0].y : corners[2].x - corners[0].x;
            if (length <= 0f)
            {
                return;
            }
            float t = ((vertical ? eventData.position.y : eventData.position.x) - min) / length;
            value = direction == Direction.RightToLeft || direction == Direction.TopToBottom ? 1f - t : t;
        }

        #endregion
    }
}
