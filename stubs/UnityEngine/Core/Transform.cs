// Stand-in for Unity's UnityEngine.Transform (engine not available here): local/world position and scale, rotation kept, parent and sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Vector3 _localPosition = new Vector3(0f, 0f, 0f);
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = new Vector3(1f, 1f, 1f);

        #region Position, scale, rotation
        internal virtual Vector3 GetLocalPosition()
        {
            return _localPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            _localPosition = value;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Vector3 position
        {
            get
            {
                Transform p = parent;
                // Only the parent's position and lossy scale are applied, never the parent's
                // rotation, so this differs from Unity's world position whenever an ancestor is
                // rotated.
                return p == null ? localPosition : p.position + Mul(p.lossyScale, localPosition);
            }
            set
            {
                Transform p = parent;
                localPosition = p == null ? value : Div(value - p.position, p.lossyScale);
            }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Transform p = parent;
                return p == null ? _localScale : Mul(p.lossyScale, _localScale);
            }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Quaternion rotation
        {
            // Returns the local rotation even under rotated parents, and setting it sets the local
            // value. In Unity, rotation is the world rotation combined through every ancestor.
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        internal static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
        #endregion

        #region Hierarchy
        public Transform parent
        {
            get { return _gameObject._parent != null ? _gameObject._parent._transform : null; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject go = _gameObject;
            GameObject newParent = parent != null ? parent._gameObject : null;
            if (ReferenceEquals(newParent, go._parent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            bool wasActive = go.activeInHierarchy;
            go.Detach();
            go._parent = newParent;
            List<GameObject> siblings = go.Siblings;
            if (siblings != null)
            {
                siblings.Add(go);
            }
            // Only world position and scale are kept here and the local rotation is left
            // unchanged, whereas Unity also keeps the world rotation when worldPositionStays is
            // true.
            if (worldPositionStays)
            {
                _localScale = newParent == null ? worldScale : Div(worldScale, newParent._transform.lossyScale);
                position = worldPosition;
            }
            bool isActive = go.activeInHierarchy;
            if (go.IsLive && wasActive != isActive)
            {
                if (isActive)
                {
                    go.Activate();
                }
                else
                {
                    go.Deactivate(true);
                }
            }
        }

        public int childCount
        {
            get { return _gameObject._children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _gameObject._children[index]._transform;
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (GameObject child in current._gameObject._children)
                {
                    if (child._name == part)
                    {
                        next = child._transform;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            List<GameObject> siblings = _gameObject.Siblings;
            if (siblings == null)
            {
                return;
            }
            siblings.Remove(_gameObject);
            siblings.Insert(index < 0 ? 0 : (index > siblings.Count ? siblings.Count : index), _gameObject);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            List<Transform> children = new List<Transform>();
            foreach (GameObject child in _gameObject._children)
            {
                children.Add(child._transform);
            }
            return children.GetEnumerator();
        }
        #endregion
    }
}
