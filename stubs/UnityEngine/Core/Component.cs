// Stand-in for Unity's UnityEngine.Component (engine not available here): the link to its GameObject and the GetComponent family.
using System;

namespace UnityEngine
{
    public partial class Component : Object
    {
        [ThreadStatic]
        internal static GameObject _constructingFor;
        internal GameObject _gameObject;

        public Component()
        {
            _gameObject = _constructingFor;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        /// <summary>
        /// A destroyed component still returns its object's transform here, because
        /// DestroyComponent leaves _gameObject set, whereas Unity throws MissingReferenceException
        /// when a destroyed component's transform is read.
        /// </summary>
        public Transform transform
        {
            get { return _gameObject != null ? _gameObject._transform : null; }
        }

        #region GetComponent family
        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
        #endregion

        internal void DestroyComponent()
        {
            if (this is Transform)
            {
                return;
            }
            if (this is MonoBehaviour mb)
            {
                mb.Disable();
                if (mb._awoken)
                {
                    MagicMethods.Call(mb, "OnDestroy");
                }
            }
            if (_gameObject != null)
            {
                _gameObject._components.Remove(this);
            }
            _destroyed = true;
        }
    }
}
