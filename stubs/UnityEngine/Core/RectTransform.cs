// Stand-in for Unity's UnityEngine.RectTransform (engine not available here): anchors, pivot, sizeDelta, anchoredPosition, rect, world corners.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        internal Vector2 _anchorMin = new Vector2(0f, 0f);
        internal Vector2 _anchorMax = new Vector2(1f, 1f);
        internal Vector2 _pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 _sizeDelta = new Vector2(0f, 0f);
        internal Vector2 _anchoredPosition = new Vector2(0f, 0f);

        #region Layout values
        public Vector2 anchorMin
        {
            get { return _anchorMin; }
            set { _anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return _anchorMax; }
            set { _anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set { _anchoredPosition = value; }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            GetParentRect(out float px, out float py, out float pw, out float ph);
            if (axis == Axis.Horizontal)
            {
                _sizeDelta = new Vector2(size - pw * (_anchorMax.x - _anchorMin.x), _sizeDelta.y);
            }
            else
            {
                _sizeDelta = new Vector2(_sizeDelta.x, size - ph * (_anchorMax.y - _anchorMin.y));
            }
        }
        #endregion

        #region Geometry
        /// <summary>The parent's rect in the parent's local space; the screen when the parent is not a RectTransform.</summary>
        internal void GetParentRect(out float x, out float y, out float w, out float h)
        {
            RectTransform p = parent as RectTransform;
            if (p == null)
            {
                x = 0f;
                y = 0f;
                w = Screen.width;
                h = Screen.height;
                return;
            }
            p.GetSize(out w, out h);
            x = -p._pivot.x * w;
            y = -p._pivot.y * h;
        }

        internal void GetSize(out float w, out float h)
        {
            GetParentRect(out float px, out float py, out float pw, out float ph);
            w = pw * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
            h = ph * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
        }

        public Rect rect
        {
            get
            {
                GetSize(out float w, out float h);
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        private Vector2 AnchorReference()
        {
            GetParentRect(out float px, out float py, out float pw, out float ph);
            return new Vector2(
                px + pw * (_anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x),
                py + ph * (_anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y));
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 reference = AnchorReference();
            return new Vector3(reference.x + _anchoredPosition.x, reference.y + _anchoredPosition.y, _localPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 reference = AnchorReference();
            _anchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
            _localPosition = new Vector3(0f, 0f, value.z);
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right in world space (world == screen pixels).</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Rotation is ignored here. The corners come only from position, lossy scale and
            // pivot, so the result is always an axis-aligned box. Unity's GetWorldCorners applies
            // the full local-to-world transform, including rotation.
            GetSize(out float w, out float h);
            Vector3 p = position;
            Vector3 s = lossyScale;
            float x0 = p.x - _pivot.x * w * s.x;
            float y0 = p.y - _pivot.y * h * s.y;
            float x1 = x0 + w * s.x;
            float y1 = y0 + h * s.y;
            fourCornersArray[0] = new Vector3(x0, y0, p.z);
            fourCornersArray[1] = new Vector3(x0, y1, p.z);
            fourCornersArray[2] = new Vector3(x1, y1, p.z);
            fourCornersArray[3] = new Vector3(x1, y0, p.z);
        }
        #endregion
    }
}
