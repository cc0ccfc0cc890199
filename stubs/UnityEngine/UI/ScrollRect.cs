// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine not available here): drag moves the content, normalized positions, inertia, linked scrollbars.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Unity also has Clamped. Its Elastic lets the content overshoot while dragged and eases
        /// it back over time; here Elastic pulls the content back over the view at once, in the
        /// same step that moves it.
        /// </summary>
        public enum MovementType
        {
            Unrestricted,
            Elastic
        }

        public partial class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        /// <summary>
        /// This rate is fixed here, while Unity has the same default as a settable
        /// decelerationRate.
        /// </summary>
        private const float DecelerationRate = 0.135f;

        private Scrollbar _horizontalScrollbar;
        private Scrollbar _verticalScrollbar;
        private Scrollbar.ScrollEvent _linkedHorizontal;
        private Scrollbar.ScrollEvent _linkedVertical;
        private bool _dragging;
        private Vector2 _pointerStart;
        private Vector2 _contentStart;
        private Vector2 _prevPosition;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Scrollbar horizontalScrollbar
        {
            get { return _horizontalScrollbar; }
            set { _horizontalScrollbar = value; LinkScrollbars(); }
        }

        public Scrollbar verticalScrollbar
        {
            get { return _verticalScrollbar; }
            set { _verticalScrollbar = value; LinkScrollbars(); }
        }

        #region Normalized position

        public Vector2 normalizedPosition => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        /// <summary>
        /// This is read-only here, while Unity's verticalNormalizedPosition can also be set.
        /// </summary>
        public float verticalNormalizedPosition => GetNormalizedPosition(1);

        // 0 = content's left (bottom) edge at the view's, 1 = its right (top) edge at the view's; world units throughout.
        private float GetNormalizedPosition(int axis)
        {
            Rect view;
            Rect bounds;
            if (!GetBounds(out view, out bounds))
            {
                return 0f;
            }
            float hidden = bounds.size[axis] - view.size[axis];
            if (hidden <= 0.001f)
            {
                return view.min[axis] > bounds.min[axis] ? 1f : 0f;
            }
            return (view.min[axis] - bounds.min[axis]) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            Rect view;
            Rect bounds;
            if (!GetBounds(out view, out bounds))
            {
                return;
            }
            float hidden = bounds.size[axis] - view.size[axis];
            float worldShift = view.min[axis] - value * hidden - bounds.min[axis];
            if (Mathf.Abs(worldShift) <= 0.01f)
            {
                return;
            }
            Vector2 position = content.anchoredPosition;
            position[axis] += worldShift / ParentScale(axis);
            content.anchoredPosition = position;
            Vector2 v = velocity;
            v[axis] = 0f;
            velocity = v;
            UpdateScrollbars();
        }

        #endregion

        #region Bounds

        private static Rect WorldRect(RectTransform rectTransform)
        {
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            return Rect.MinMaxRect(Mathf.Min(corners[0].x, corners[2].x), Mathf.Min(corners[0].y, corners[2].y),
                Mathf.Max(corners[0].x, corners[2].x), Mathf.Max(corners[0].y, corners[2].y));
        }

        // Content smaller than the view is widened around its pivot, as Unity does, so it settles by its pivot.
        private bool GetBounds(out Rect view, out Rect bounds)
        {
            view = default(Rect);
            bounds = default(Rect);
            if (content == null)
            {
                return false;
            }
            // The view is always the ScrollRect's own rect here, while Unity uses its viewport
            // when one is set.
            view = WorldRect((RectTransform)transform);
            bounds = WorldRect(content);
            Vector2 min = bounds.min;
            Vector2 max = bounds.max;
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = view.size[axis] - bounds.size[axis];
                if (excess > 0f)
                {
                    min[axis] -= excess * content.pivot[axis];
                    max[axis] += excess * (1f - content.pivot[axis]);
                }
            }
            bounds = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
            return true;
        }

        // World units per unit of the content's anchoredPosition (its parent's scale).
        private float ParentScale(int axis)
        {
            float local = content.rect.size[axis] * content.localScale[axis];
            float world = WorldRect(content).size[axis];
            return local > 0.0001f && world > 0.0001f ? world / local : 1f;
        }

        // The world shift that brings the content (moved by worldDelta) back over the view; zero when unrestricted.
        private Vector2 CalculateOffset(Vector2 worldDelta)
        {
            Vector2 offset = Vector2.zero;
            Rect view;
            Rect bounds;
            if (movementType == MovementType.Unrestricted || !GetBounds(out view, out bounds))
            {
                return offset;
            }
            for (int axis = 0; axis < 2; axis++)
            {
                if ((axis == 0 && !horizontal) || (axis == 1 && !vertical))
                {
                    continue;
                }
                float minOffset = view.min[axis] - (bounds.min[axis] + worldDelta[axis]);
                float maxOffset = view.max[axis] - (bounds.max[axis] + worldDelta[axis]);
                if (minOffset < -0.001f)
                {
                    offset[axis] = minOffset;
                }
                else if (maxOffset > 0.001f)
                {
                    offset[axis] = maxOffset;
                }
            }
            return offset;
        }

        // Puts the content at that anchored position on the scrollable axes, kept over the view unless unrestricted.
        private void SetContentPosition(Vector2 target)
        {
            Vector2 current = content.anchoredPosition;
            if (!horizontal)
            {
                target.x = current.x;
            }
            if (!vertical)
            {
                target.y = current.y;
            }
            Vector2 offset = CalculateOffset(new Vector2((target.x - current.x) * ParentScale(0), (target.y - current.y) * ParentScale(1)));
            content.anchoredPosition = target + new Vector2(offset.x / ParentScale(0), offset.y / ParentScale(1));
        }

        #endregion

        #region Drag

        /// <summary>
        /// Unity ignores drags by any but the left button, while here every button starts a drag.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null)
            {
                return;
            }
            velocity = Vector2.zero;
            // From the press point, not the point where the drag began: a single simulated move then scrolls by its full length.
            _pointerStart = eventData.pressPosition;
            _contentStart = content.anchoredPosition;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging || !IsActive() || content == null)
            {
                return;
            }
            Vector2 pointerDelta = eventData.position - _pointerStart;
            SetContentPosition(_contentStart + new Vector2(pointerDelta.x / ParentScale(0), pointerDelta.y / ParentScale(1)));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
        }

        #endregion

        #region Frame

        protected override void OnEnable()
        {
            base.OnEnable();
            LinkScrollbars();
        }

        /// <summary>
        /// Scrollbar listeners stay attached here, so a linked scrollbar still moves the content
        /// while disabled, whereas Unity removes them on disable.
        /// </summary>
        protected override void OnDisable()
        {
            _dragging = false;
            velocity = Vector2.zero;
            base.OnDisable();
        }

        // Inertia after a release, then the scrollbars and onValueChanged follow the content.
        protected virtual void LateUpdate()
        {
            if (content == null)
            {
                return;
            }
            LinkScrollbars();
            float deltaTime = Time.deltaTime;
            Vector2 position = content.anchoredPosition;
            if (!_dragging && deltaTime > 0f)
            {
                Vector2 v = inertia ? velocity * Mathf.Pow(DecelerationRate, deltaTime) : Vector2.zero;
                if (Mathf.Abs(v.x) < 1f)
                {
                    v.x = 0f;
                }
                if (Mathf.Abs(v.y) < 1f)
                {
                    v.y = 0f;
                }
                velocity = v;
                if (v != Vector2.zero || CalculateOffset(Vector2.zero) != Vector2.zero)
                {
                    SetContentPosition(position + v * deltaTime);
                }
            }
            if (_dragging && inertia && deltaTime > 0f)
            {
                velocity = Vector2.Lerp(velocity, (position - _prevPosition) / deltaTime, deltaTime * 10f);
            }
            UpdateScrollbars();
            if (content.anchoredPosition != _prevPosition)
            {
                onValueChanged.Invoke(normalizedPosition);
                _prevPosition = content.anchoredPosition;
            }
        }

        #endregion

        #region Scrollbars

        // Tracks the scrollbars' events, not the scrollbars, so a clone (fresh events) links its own scrollbars again.
        private void LinkScrollbars()
        {
            Link(ref _linkedHorizontal, _horizontalScrollbar, SetHorizontalNormalizedPosition);
            Link(ref _linkedVertical, _verticalScrollbar, SetVerticalNormalizedPosition);
        }

        private static void Link(ref Scrollbar.ScrollEvent linked, Scrollbar scrollbar, UnityAction<float> call)
        {
            Scrollbar.ScrollEvent wanted = scrollbar != null ? scrollbar.onValueChanged : null;
            if (linked == wanted)
            {
                return;
            }
            if (linked != null)
            {
                linked.RemoveListener(call);
            }
            linked = wanted;
            if (linked != null)
            {
                linked.AddListener(call);
            }
        }

        private void SetHorizontalNormalizedPosition(float value)
        {
            SetNormalizedPosition(value, 0);
        }

        private void SetVerticalNormalizedPosition(float value)
        {
            SetNormalizedPosition(value, 1);
        }

        /// <summary>
        /// Only the scrollbars' values follow the content here, while Unity also sizes each handle
        /// to the visible share of the content.
        /// </summary>
        private void UpdateScrollbars()
        {
            if (_horizontalScrollbar != null)
            {
                _horizontalScrollbar.Set(horizontalNormalizedPosition, false);
            }
            if (_verticalScrollbar != null)
            {
                _verticalScrollbar.Set(verticalNormalizedPosition, false);
            }
        }

        #endregion
    }
}
