// Part of the stand-in for Unity's prefabs (engine not available here): the fill rule giving null serialized fields a child object or a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class FieldFiller
    {
        private const int MaxLevel = 3;
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region Fill rule
        /// <summary>Fills every component of the tree (run after a view or component-type object is built, before Awake).</summary>
        internal static void FillTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            root.CollectTree(tree, false);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    FillComponent(c, 0);
                }
            }
        }

        private static void FillComponent(Component component, int level)
        {
            for (Type t = component.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (ObjectCloner.IsSerialized(f))
                    {
                        FillField(component, f, level);
                    }
                }
            }
        }

        private static void FillField(Component component, FieldInfo f, int level)
        {
            Type type = f.FieldType;
            object value = f.GetValue(component);
            Type element = AssetXml.ElementType(type);
            if (element != null)
            {
                if (value == null || ((ICollection)value).Count == 0)
                {
                    // Empty or null lists and arrays get the children named field0, field1 and so
                    // on, stopping at the first missing number. Unity leaves such collections as
                    // they were serialized.
                    f.SetValue(component, NumberedChildren(component.gameObject, f.Name, type, element));
                }
                return;
            }
            if (value != null)
            {
                return;
            }
            if (type == typeof(string))
            {
                f.SetValue(component, string.Empty);
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A null reference becomes a child found or made by the field's name, whereas
                // Unity leaves an unassigned reference null. Created children are filled at most
                // MaxLevel (3) levels deep, and deeper fields stay null.
                if (level < MaxLevel)
                {
                    f.SetValue(component, ChildFor(component.gameObject, f.Name, type, level));
                }
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                // Other asset fields get a blank placeholder, or stay null for types Placeholder
                // doesn't know, whereas Unity keeps an unassigned asset field null.
                f.SetValue(component, Placeholder(type));
            }
            else if ((ObjectCloner.IsEventType(type) || ObjectCloner.IsGameSerializable(type) || type == typeof(AnimationCurve)) && !type.IsAbstract
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                f.SetValue(component, Activator.CreateInstance(type, true));
            }
        }

        /// <summary>The child named after the field (existing, else new with a RectTransform and the component), filled in turn.</summary>
        private static Object ChildFor(GameObject owner, string fieldName, Type type, int level)
        {
            GameObject child = FindChild(owner, fieldName);
            bool created = false;
            if (child == null)
            {
                if (type.IsAbstract || type.IsInterface)
                {
                    return null;
                }
                child = CreateChild(owner, fieldName);
                created = true;
            }
            Object result = type == typeof(GameObject) ? child : (Object)(child.GetComponent(type) ?? (type.IsAbstract ? null : child.AddComponent(type)));
            if (created)
            {
                foreach (Component c in child._components.ToArray())
                {
                    FillComponent(c, level + 1);
                }
            }
            return result;
        }

        private static object NumberedChildren(GameObject owner, string fieldName, Type collectionType, Type element)
        {
            List<object> items = new List<object>();
            if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
            {
                for (GameObject child; (child = FindDirectChild(owner, fieldName + items.Count)) != null;)
                {
                    items.Add(element == typeof(GameObject) ? child : (object)child.GetComponent(element));
                }
            }
            return AssetXml.MakeCollection(collectionType, items);
        }

        internal static GameObject CreateChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name, parent._isAsset);
            child.ConvertToRectTransform();
            if (!parent._isAsset)
            {
                EngineLoop.Roots.Remove(child);
            }
            child._parent = parent;
            parent._children.Add(child);
            return child;
        }
        #endregion

        #region Child lookup
        private static GameObject FindChild(GameObject owner, string fieldName)
        {
            GameObject direct = FindDirectChild(owner, fieldName);
            if (direct != null)
            {
                return direct;
            }
            List<GameObject> tree = new List<GameObject>();
            owner.CollectTree(tree, false);
            // Names match ignoring an m_ prefix, leading underscores and case. For example,
            // m_TitleLabel becomes "titlelabel" and matches a child named _TitleLabel or
            // titleLabel. The first match in tree order wins.
            string wanted = Normalize(fieldName);
            for (int i = 1; i < tree.Count; i++)
            {
                if (Normalize(tree[i]._name) == wanted)
                {
                    return tree[i];
                }
            }
            return null;
        }

        private static GameObject FindDirectChild(GameObject owner, string name)
        {
            foreach (GameObject child in owner._children)
            {
                if (child._name == name)
                {
                    return child;
                }
            }
            string wanted = Normalize(name);
            foreach (GameObject child in owner._children)
            {
                if (Normalize(child._name) == wanted)
                {
                    return child;
                }
            }
            return null;
        }

        private static string Normalize(string name)
        {
            string n = name.StartsWith("m_") ? name.Substring(2) : name;
            return n.TrimStart('_').ToLowerInvariant();
        }
        #endregion

        #region Placeholders
        /// <summary>A blank asset: a white opaque 4x4 texture or sprite, a material, a one-second clip.</summary>
        internal static Object Placeholder(Type type)
        {
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create(PlaceholderTexture(), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
                sprite.name = "Placeholder";
                return sprite;
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return PlaceholderTexture();
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip("Placeholder", 1f);
            }
            if (type == typeof(Material))
            {
                return new Material();
            }
            return null;
        }

        private static Texture2D PlaceholderTexture()
        {
            Texture2D texture = new Texture2D(4, 4);
            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    texture.SetPixel(x, y, Color.white);
                }
            }
            texture.Apply();
            texture.name = "Placeholder";
            return texture;
        }
        #endregion
    }
}
