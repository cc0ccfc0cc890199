// Part of the stand-in for Unity's prefabs (engine not available here): builds a GameObject tree from a plain XML view file.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static partial class ViewFileLoader
    {
        /// <summary>Builds the view as a dormant prefab: objects, components, layout, then Set and Event elements, then the fill rule.</summary>
        internal static GameObject Load(XElement element, string defaultName)
        {
            List<KeyValuePair<GameObject, XElement>> built = new List<KeyValuePair<GameObject, XElement>>();
            GameObject root = Build(element, null, defaultName, built);
            foreach (KeyValuePair<GameObject, XElement> pair in built)
            {
                foreach (XElement set in pair.Value.Elements("Set"))
                {
                    ApplySet(pair.Key, root, set);
                }
                foreach (XElement evt in pair.Value.Elements("Event"))
                {
                    ApplyEvent(pair.Key, root, evt);
                }
            }
            FieldFiller.FillTree(root);
            return root;
        }

        private static GameObject Build(XElement e, GameObject parent, string defaultName, List<KeyValuePair<GameObject, XElement>> built)
        {
            GameObject go = parent == null ? new GameObject((string)e.Attribute("name") ?? defaultName, true) : FieldFiller.CreateChild(parent, (string)e.Attribute("name") ?? "GameObject");
            go.ConvertToRectTransform();
            foreach (string part in ((string)e.Attribute("components") ?? string.Empty).Split(','))
            {
                string name = part.Trim();
                if (name.Length == 0)
                {
                    continue;
                }
                Type type = AssetXml.FindType(name, typeof(Component));
                if (type == null)
                {
                    Debug.LogWarning("[Resources] unknown component " + name + " in view " + go.name);
                }
                else if (!go._components.Exists(c => c.GetType() == type))
                {
                    go.AddComponent(type);
                }
            }
            RectTransform rt = (RectTransform)go._transform;
            if (e.Attribute("size") != null)
            {
                rt._sizeDelta = Vector("size", e);
                rt._anchorMin = rt._anchorMax = new Vector2(0.5f, 0.5f);
            }
            rt._anchorMin = e.Attribute("anchorMin") != null ? Vector("anchorMin", e) : rt._anchorMin;
            rt._anchorMax = e.Attribute("anchorMax") != null ? Vector("anchorMax", e) : rt._anchorMax;
            rt._pivot = e.Attribute("pivot") != null ? Vector("pivot", e) : rt._pivot;
            rt._anchoredPosition = e.Attribute("pos") != null ? Vector("pos", e) : rt._anchoredPosition;
            go._activeSelf = (string)e.Attribute("active") != "false";
            if (!string.IsNullOrEmpty((string)e.Attribute("tag")))
            {
                go.tag = (string)e.Attribute("tag");
            }
            built.Add(new KeyValuePair<GameObject, XElement>(go, e));
            foreach (XElement child in e.Elements("GameObject"))
            {
                Build(child, go, null, built);
            }
            return go;
        }

        private static Vector2 Vector(string attribute, XElement e)
        {
            return (Vector2)AssetXml.ParseValue((string)e.Attribute(attribute), typeof(Vector2));
        }

        #region Set and Event
        private static Component FindComponent(GameObject go, string typeName)
        {
            foreach (Component c in go._components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == typeName || t.FullName == typeName)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        private static void ApplySet(GameObject go, GameObject root, XElement set)
        {
            string componentName = (string)set.Attribute("component");
            string field = (string)set.Attribute("field");
            Component component = FindComponent(go, componentName);
            MemberInfo member = component != null ? AssetXml.FindMember(component.GetType(), field) : null;
            if (member == null)
            {
                Debug.LogWarning("[Resources] view " + go.name + ": no " + componentName + "." + field);
                return;
            }
            Type type = AssetXml.MemberType(member);
            object value;
            if (set.Attribute("ref") != null)
            {
                value = ResolveRefs(go, root, (string)set.Attribute("ref"), type);
            }
            else
            {
                value = AssetXml.ParseValue((string)set.Attribute("value") ?? string.Empty, type);
            }
            AssetXml.SetMember(member, component, value);
        }

        private static object ResolveRefs(GameObject go, GameObject root, string refs, Type type)
        {
            Type element = AssetXml.ElementType(type);
            if (element == null)
            {
                return ResolveRef(go, root, refs.Trim(), type);
            }
            List<object> items = new List<object>();
            foreach (string part in refs.Split(';'))
            {
                items.Add(ResolveRef(go, root, part.Trim(), element));
            }
            return AssetXml.MakeCollection(type, items);
        }

        /// <summary>An object by path "A/B" (also "." and "..") from the object, else from the view root, as a GameObject or the component of the type.</summary>
        private static object ResolveRef(GameObject go, GameObject root, string path, Type type)
        {
            GameObject target = Walk(go, path) ?? Walk(root, path) ?? (path == root._name ? root : null);
            if (target == null)
            {
                Debug.LogWarning("[Resources] view " + root.name + ": no object " + path + " for a reference");
                return null;
            }
            return type == typeof(GameObject) ? target : (object)target.GetComponent(type);
        }

        /// <summary>Follows a path of child names, "." (this object) and ".." (the parent).</summary>
        private static GameObject Walk(GameObject from, string path)
        {
            GameObject current = from;
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (current == null)
                {
                    return null;
                }
                current = part == "." ? current : part == ".." ? current._parent : current._transform.Find(part)?._gameObject;
            }
            return current;
        }

        private static void ApplyEvent(GameObject go, GameObject root, XElement evt)
        {
            Component owner = FindComponent(go, (string)evt.Attribute("component"));
            string targetName = (string)evt.Attribute("target");
            Object target = null;
            for (GameObject g = go; g != null && target == null; g = g._parent)
            {
                target = targetName == "GameObject" ? g : (Object)FindComponent(g, targetName);
            }
            if (owner == null || target == null)
            {
                Debug.LogWarning("[Resources] view " + go.name + ": cannot wire " + evt);
                return;
            }
            EventBinding.Add(owner, new EventBinding
            {
                EventMember = (string)evt.Attribute("event"),
                Target = target,
                MethodName = (string)evt.Attribute("method"),
                Arg = (string)evt.Attribute("arg"),
                ArgObject = evt.Attribute("argRef") != null ? (GameObject)ResolveRef(go, root, (string)evt.Attribute("argRef"), typeof(GameObject)) : null
            });
        }
        #endregion
    }
}
