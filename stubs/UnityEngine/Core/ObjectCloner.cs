// Part of the stand-in for Unity's Object.Instantiate (engine not available here): copies the object tree and the components' field values, references inside the tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class ObjectCloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                    EventBinding.CopyTo(c, (Component)pair.Value, map);
                }
            }
            clone._name = source._name + "(Clone)";
            List<GameObject> tree = new List<GameObject>();
            clone.CollectTree(tree, false);
            foreach (GameObject go in tree)
            {
                go._isAsset = false;
            }
            EngineLoop.Roots.Add(clone);
            if (setPose)
            {
                clone._transform.position = position;
                clone._transform.rotation = rotation;
            }
            if (clone.activeInHierarchy)
            {
                clone.Activate();
            }
            return original is Component ? map[original] : clone;
        }

        private static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source._name, true);
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            if (parent != null)
            {
                go._parent = parent;
                parent._children.Add(go);
            }
            map[source] = go;
            foreach (Component c in source._components.ToArray())
            {
                if (c._destroyed)
                {
                    continue;
                }
                if (c is Transform t)
                {
                    if (t is RectTransform && !(go._transform is RectTransform))
                    {
                        go.ConvertToRectTransform();
                    }
                    CopyTransform(t, go._transform);
                    map[t] = go._transform;
                }
                else
                {
                    Component copy = go.Attach(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)copy)._enabled = b._enabled;
                    }
                    map[c] = copy;
                }
            }
            foreach (GameObject child in source._children.ToArray())
            {
                if (!child._destroyed)
                {
                    CloneTree(child, go, map);
                }
            }
            return go;
        }

        private static void CopyTransform(Transform source, Transform target)
        {
            target._localPosition = source._localPosition;
            target._localRotation = source._localRotation;
            target._localScale = source._localScale;
            if (source is RectTransform s && target is RectTransform t)
            {
                t._anchorMin = s._anchorMin;
                t._anchorMax = s._anchorMax;
                t._pivot = s._pivot;
                t._sizeDelta = s._sizeDelta;
                t._anchoredPosition = s._anchoredPosition;
            }
        }

        private static Object CloneAsset(Object original)
        {
            // This is a shallow copy, so arrays, lists and other reference fields stay shared
            // between the original asset and its clone; Unity's Instantiate copies an asset
            // through serialization, which gives the clone its own lists and arrays.
            Object copy = original.ShallowCopyInternal();
            copy._name = original._name + "(Clone)";
            return copy;
        }

        #region Field values
        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(source.GetType()))
            {
                if (IsEventType(f.FieldType))
                {
                    if (f.GetValue(source) != null && f.GetValue(target) == null)
                    {
                        f.SetValue(target, Activator.CreateInstance(f.FieldType, true));
                    }
                    continue;
                }
                if (f.DeclaringType.Assembly != typeof(Object).Assembly && IsUnserializedClass(f.FieldType))
                {
                    // Unity does not serialize such a field: the clone keeps the value its own constructor gave it.
                    continue;
                }
                f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
            }
        }

        /// <summary>The fields Instantiate copies: all of the stand-in's own types, Unity's serialized ones (public or [SerializeField]) of the game's.</summary>
        private static List<FieldInfo> FieldsOf(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out List<FieldInfo> cached))
                {
                    return cached;
                }
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            continue;
                        }
                        if (t.Assembly == typeof(Object).Assembly || IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                _fields[type] = list;
                return list;
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }

        internal static bool IsEventType(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Namespace == "UnityEngine.Events" && !typeof(Delegate).IsAssignableFrom(t))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A [Serializable] class of the game's (not the framework's or the stand-in's), which Unity stores by value.</summary>
        internal static bool IsGameSerializable(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string)
                && type.Assembly != typeof(Object).Assembly && type.Assembly != typeof(object).Assembly
                && !(type.Namespace ?? string.Empty).StartsWith("System");
        }

        /// <summary>A class Instantiate copies by value: a game [Serializable] class, or Unity's AnimationCurve.</summary>
        private static bool IsCopiedByValue(Type type)
        {
            return IsGameSerializable(type) || type == typeof(AnimationCurve);
        }

        /// <summary>A class Unity cannot serialize by value: not an Object, string, array, List, or class copied by value (e.g. a plain model).</summary>
        private static bool IsUnserializedClass(Type type)
        {
            return type.IsClass && !typeof(Object).IsAssignableFrom(type) && type != typeof(string) && !type.IsArray
                && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && !IsCopiedByValue(type) && !IsEventType(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a game [Serializable] class stays null in the clone; Unity's
            // serializer keeps no null for such classes and gives the clone a new default
            // instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length && !type.GetElementType().IsPrimitive; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (depth < 7 && IsCopiedByValue(type))
            {
                // The copy takes the value's runtime type; Unity's serializer stores such a field
                // by its declared type, so a derived instance comes back as the base class there.
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (!f.IsStatic)
                        {
                            f.SetValue(copy, IsSerialized(f) ? CopyValue(f.GetValue(value), map, depth + 1) : f.GetValue(value));
                        }
                    }
                }
                return copy;
            }
            return value;
        }
        #endregion
    }
}
