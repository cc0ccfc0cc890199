// Stand-in for Unity's UnityEngine.Object (engine not available here): fake null, names, Destroy, Instantiate, FindObjectsOfType.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool _destroyed;
        internal string _name = string.Empty;

        #region Name and fake null
        public string name
        {
            get { return this is Component c ? (c._gameObject != null ? c._gameObject._name : string.Empty) : _name; }
            set
            {
                if (!(this is Component c))
                {
                    _name = value;
                }
                else if (c._gameObject != null)
                {
                    c._gameObject._name = value;
                }
            }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null;
            bool yNull = (object)y == null;
            if (xNull || yNull)
            {
                return (xNull || x._destroyed) && (yNull || y._destroyed);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists == null);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object ShallowCopyInternal()
        {
            return (Object)MemberwiseClone();
        }
        #endregion

        #region Destroy
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.DestroyComponent();
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    MagicMethods.Call(obj, "OnDisable");
                    MagicMethods.Call(obj, "OnDestroy");
                }
                obj._destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A child object is flagged here too; Unity honours DontDestroyOnLoad only for root
            // objects, or components on them, and warns otherwise.
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                go._dontDestroy = true;
            }
        }
        #endregion

        #region Instantiate and find
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, false, default(Vector3), default(Quaternion));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCloner.Clone(original, true, position, rotation);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in EngineLoop.SceneObjects(true))
            {
                if (go is T g)
                {
                    result.Add(g);
                }
                foreach (Component c in go._components)
                {
                    if (!c._destroyed && c is T t)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }
        #endregion
    }
}
