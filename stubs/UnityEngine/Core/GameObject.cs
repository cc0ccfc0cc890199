// Stand-in for Unity's UnityEngine.GameObject (engine not available here): hierarchy, components, activation, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal Transform _transform;
        internal readonly List<Component> _components = new List<Component>();
        internal GameObject _parent;
        internal readonly List<GameObject> _children = new List<GameObject>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _dontDestroy;
        private string _tag = "Untagged";

        #region Construction
        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            _name = name ?? string.Empty;
            _isAsset = isAsset;
            _transform = (Transform)Attach(typeof(Transform));
            if (!isAsset)
            {
                EngineLoop.Roots.Add(this);
            }
        }
        #endregion

        #region State
        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted here; Unity throws a UnityException when the tag is not
            // defined in the Tag Manager.
            set { _tag = value; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_parent == null || _parent.activeInHierarchy); }
        }

        internal bool IsLive
        {
            get { return !_isAsset && !_destroyed; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (IsLive && was != now)
            {
                if (now)
                {
                    Activate();
                }
                else
                {
                    Deactivate(true);
                }
            }
        }

        internal void Activate()
        {
            if (!_activeSelf || _destroyed)
            {
                return;
            }
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed && activeInHierarchy)
                {
                    mb.AwakeAndEnable();
                }
            }
            foreach (GameObject child in _children.ToArray())
            {
                if (activeInHierarchy)
                {
                    child.Activate();
                }
            }
        }

        internal void Deactivate(bool root)
        {
            if (!root && !_activeSelf)
            {
                return;
            }
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Disable();
                    mb.StopAllCoroutines();
                }
            }
            foreach (GameObject child in _children.ToArray())
            {
                child.Deactivate(false);
            }
        }

        internal void DestroyTree()
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree, false);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.Disable();
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed)
                    {
                        MagicMethods.Call(mb, "OnDestroy");
                    }
                }
            }
            Detach();
            foreach (GameObject go in tree)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
            }
        }

        internal void CollectTree(List<GameObject> list, bool activeOnly)
        {
            if (_destroyed || (activeOnly && !_activeSelf))
            {
                return;
            }
            list.Add(this);
            foreach (GameObject child in _children.ToArray())
            {
                child.CollectTree(list, activeOnly);
            }
        }

        internal List<GameObject> Siblings
        {
            get { return _parent != null ? _parent._children : (_isAsset ? null : EngineLoop.Roots); }
        }

        internal void Detach()
        {
            List<GameObject> siblings = Siblings;
            if (siblings != null)
            {
                siblings.Remove(this);
            }
            _parent = null;
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
                {
                    ConvertToRectTransform();
                }
                return _transform;
            }
            // [DisallowMultipleComponent] is not checked, so a second copy of such a component is
            // attached here, whereas Unity refuses it and returns null.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = Attach(componentType);
            if (c is MonoBehaviour mb && IsLive && activeInHierarchy)
            {
                mb.AwakeAndEnable();
            }
            return c;
        }

        internal Component Attach(Type componentType)
        {
            GameObject previous = Component._constructingFor;
            Component._constructingFor = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            finally
            {
                Component._constructingFor = previous;
            }
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        internal void ConvertToRectTransform()
        {
            Transform old = _transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rt = (RectTransform)Attach(typeof(RectTransform));
            _components.Remove(rt);
            rt._localPosition = new Vector3(0f, 0f, old._localPosition.z);
            rt._localRotation = old._localRotation;
            rt._localScale = old._localScale;
            _components[_components.IndexOf(old)] = rt;
            _transform = rt;
            old._destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<Component> list = new List<Component>();
            Collect(typeof(T), list);
            return Cast<T>(list.ToArray());
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Cast<T>(ComponentsInChildren(typeof(T), includeInactive));
        }

        private Component[] ComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            if (includeInactive || activeInHierarchy)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(tree, !includeInactive);
                foreach (GameObject go in tree)
                {
                    go.Collect(type, list);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (GameObject go = this; go != null; go = go._parent)
            {
                if (go.activeInHierarchy && go.GetComponent(typeof(T)) is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        private void Collect(Type type, List<Component> list)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
        }

        private static T[] Cast<T>(Component[] components)
        {
            T[] result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.SceneObjects(true))
            {
                if (go._name == parts[parts.Length - 1] && MatchesPath(go._parent, parts, parts.Length - 2, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(GameObject parent, string[] parts, int index, bool rooted)
        {
            for (; index >= 0; index--, parent = parent._parent)
            {
                if (parent == null || parent._name != parts[index])
                {
                    return false;
                }
            }
            return !rooted || parent == null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag nobody defined just gives null here; Unity's FindWithTag throws a
            // UnityException for an undefined tag.
            foreach (GameObject go in EngineLoop.SceneObjects(true))
            {
                if (go._tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
        #endregion
    }
}
