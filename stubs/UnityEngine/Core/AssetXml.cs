// Part of the stand-in for Unity's Resources (engine not available here): type lookup by name and reading field values from asset XML and view files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static partial class AssetXml
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        #region Types and members
        /// <summary>A type by simple or full name over all loaded assemblies, deriving from baseType.</summary>
        internal static Type FindType(string name, Type baseType)
        {
            string key = baseType.FullName + "|" + name;
            lock (_types)
            {
                if (_types.TryGetValue(key, out Type cached))
                {
                    return cached;
                }
                Type found = null;
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    found = types.FirstOrDefault(t => (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract);
                    if (found != null)
                    {
                        break;
                    }
                }
                if (found != null)
                {
                    _types[key] = found;
                }
                return found;
            }
        }

        /// <summary>A field or property (with a setter) of that name on the type or a base, public or not.</summary>
        internal static MemberInfo FindMember(Type type, string name)
        {
            foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MemberInfo m in t.GetMembers(Flags))
                    {
                        if (string.Equals(m.Name, name, comparison) && (m is FieldInfo || (m is PropertyInfo p && p.CanWrite && p.GetIndexParameters().Length == 0)))
                        {
                            return m;
                        }
                    }
                }
            }
            return null;
        }

        internal static Type MemberType(MemberInfo member)
        {
            return member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
        }

        internal static object GetMember(MemberInfo member, object target)
        {
            return member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }

        internal static void SetMember(MemberInfo member, object target, object value)
        {
            if (member is FieldInfo f)
            {
                f.SetValue(target, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(target, value);
            }
        }

        internal static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        /// <summary>An array or List of the collection type holding the items.</summary>
        internal static object MakeCollection(Type type, IList<object> items)
        {
            Type element = ElementType(type);
            IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
            {
                if (type.IsArray)
                {
                    list[i] = items[i];
                }
                else
                {
                    list.Add(items[i]);
                }
            }
            return list;
        }
        #endregion

        #region Values
        /// <summary>A value of the type from its text: strings, numbers, bools, enums, Vector2/3, Color, Color32, Rect, assets by Resources path, ';'-separated lists.</summary>
        internal static object ParseValue(string text, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string))
            {
                return text;
            }
            if (ElementType(type) != null)
            {
                Type element = ElementType(type);
                List<object> items = new List<object>();
                foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    items.Add(ParseValue(part.Trim(), element));
                }
                return MakeCollection(type, items);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text.Trim(), true);
            }
            if (type == typeof(bool))
            {
                return text.Trim() == "1" || bool.Parse(text.Trim());
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return string.IsNullOrEmpty(text) ? null : Resources.Load(text, type);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(text.Trim(), type, inv);
            }
            float[] f = text.Split(',').Select(s => float.Parse(s.Trim(), inv)).ToArray();
            if (type == typeof(Vector2))
            {
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (type == typeof(Color))
            {
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            if (type == typeof(Color32))
            {
                return new Color32((byte)f[0], (byte)f[1], (byte)f[2], f.Length > 3 ? (byte)f[3] : (byte)255);
            }
            if (type == typeof(Rect))
            {
                return new Rect(f[0], f[1], f[2], f[3]);
            }
            throw new FormatException("Cannot read a " + type.Name + " from '" + text + "'");
        }

        /// <summary>A value from an element: its text, or (lists) its child elements as items, or (objects) its attributes and child elements as members.</summary>
        internal static object ReadValue(XElement element, Type type)
        {
            Type itemType = ElementType(type);
            if (itemType != null && element.HasElements)
            {
                return MakeCollection(type, element.Elements().Select(e => ReadValue(e, itemType)).ToList());
            }
            bool simple = type == typeof(string) || type.IsPrimitive || type.IsEnum || typeof(Object).IsAssignableFrom(type) || itemType != null;
            if (simple || (type.IsValueType && !element.HasElements && !element.HasAttributes))
            {
                return ParseValue(element.Value, type);
            }
            object instance = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            ReadInto(instance, element);
            return instance;
        }

        /// <summary>Sets the members of the object named by the element's attributes and child elements.</summary>
        internal static void ReadInto(object target, XElement element)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                MemberInfo member = FindMember(type, attribute.Name.LocalName);
                if (member != null)
                {
                    SetMember(member, target, ParseValue(attribute.Value, MemberType(member)));
                }
            }
            foreach (XElement child in element.Elements())
            {
                MemberInfo member = FindMember(type, child.Name.LocalName);
                if (member != null)
                {
                    SetMember(member, target, ReadValue(child, MemberType(member)));
                }
                else
                {
                    Debug.LogWarning("[Resources] " + type.Name + " has no member " + child.Name.LocalName);
                }
            }
        }
        #endregion
    }
}
