/*
 * Serialize names the root after the value's runtime type and declares xsi on it; WriteValue then
 * recurses. Null becomes xsi:nil, simple values become invariant text, lists become one child per
 * item, and other objects become one child per member. Deserialize reads the root against the type
 * it is given through ReadValue, which mirrors those cases and matches member elements by name.
 * Each type's member list is built by reflection once and kept in a locked, shared cache, and
 * Member hides whether a member is a field or a property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SyroLio.Data.Serialization
{
    /// <summary>
    /// Reflective XML serializer for the persisted models, in XmlSerializer's layout (root named after the type, one
    /// element per member, collection items named after their type, Vector2 as x/y, xsi:nil for null).
    /// Writes public fields (readonly ones too) and public properties with a setter of any access; skips [XmlIgnore].
    /// Structs are written by their public fields.
    /// </summary>
    public sealed class XmlSerializationPolicy : ISerializationPolicy
    {
        #region Fields
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Shared by all instances and threads, hence the lock in GetMembers; entries are never
        /// removed.
        /// </summary>
        private static readonly Dictionary<Type, List<Member>> _members = new Dictionary<Type, List<Member>>();
        #endregion

        #region ISerializationPolicy
        public void Serialize(object value, Stream stream)
        {
            var type = value.GetType();
            var root = new XElement(type.Name, new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName));
            WriteValue(root, value);
            new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(stream);
        }

        public object Deserialize(Type type, Stream stream)
        {
            // The root's name is never checked, only its content against the given type; a
            // malformed stream makes XDocument.Load throw.
            return ReadValue(XDocument.Load(stream).Root, type);
        }
        #endregion

        #region Writing
        private static void WriteValue(XElement element, object value)
        {
            if (value == null)
            {
                // An empty element with xsi:nil keeps null apart from an empty string, which is
                // written as an element with empty text.
                element.Add(new XAttribute(Xsi + "nil", "true"));
                return;
            }
            var type = value.GetType();
            if (IsSimple(type))
            {
                element.Value = FormatSimple(value);
                return;
            }
            var list = value as IList;
            if (list != null)
            {
                // Lists that are not arrays must be generic, since the item type is their first
                // generic argument: List<string> gives string items.
                var itemType = type.GetElementType() ?? type.GetGenericArguments()[0];
                foreach (var item in list)
                {
                    // Items are named by the declared item type but written with their runtime
                    // type's members. Reading uses the declared type, so members found only on a
                    // derived item are dropped on the way back.
                    var child = new XElement(ItemName(itemType));
                    WriteValue(child, item);
                    element.Add(child);
                }
                return;
            }
            foreach (var member in GetMembers(type))
            {
                var child = new XElement(member.Name);
                WriteValue(child, member.Get(value));
                element.Add(child);
            }
        }

        private static string FormatSimple(object value)
        {
            if (value is bool)
            {
                // XmlConvert gives XML Schema forms such as true rather than True, and 1.5 with a
                // point in every culture.
                return XmlConvert.ToString((bool)value);
            }
            if (value is float)
            {
                return XmlConvert.ToString((float)value);
            }
            if (value is double)
            {
                return XmlConvert.ToString((double)value);
            }
            if (value is DateTime)
            {
                // RoundtripKind keeps the DateTimeKind: a UTC time ends in Z, a local time carries
                // its offset.
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            // Enums land here and are written by name; a flags value Red|Blue becomes "Red, Blue",
            // which ParseSimple undoes.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string ItemName(Type type)
        {
            // Item names are only written; reading takes child elements in order and ignores their
            // names.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return "boolean";
                case TypeCode.Byte:
                    return "unsignedByte";
                case TypeCode.DateTime:
                    return "dateTime";
                case TypeCode.Int32:
                    return "int";
                case TypeCode.Int64:
                    return "long";
                case TypeCode.Single:
                    return "float";
                case TypeCode.Double:
                    return "double";
                case TypeCode.String:
                    return "string";
                default:
                    // A nested array is named ArrayOf plus its element type's name, so an int[]
                    // item inside int[][] becomes ArrayOfInt32.
                    return type.IsArray ? "ArrayOf" + type.GetElementType().Name : type.Name;
            }
        }
        #endregion

        #region Reading
        private static object ReadValue(XElement element, Type type)
        {
            var nil = element.Attribute(Xsi + "nil");
            // XmlConvert.ToBoolean also accepts 1 and 0, so nil="1" also reads as null.
            if (nil != null && XmlConvert.ToBoolean(nil.Value))
            {
                return null;
            }
            // Unwraps Nullable<T>, so an int? member is parsed as int. A member with no element is
            // never visited and keeps its constructed value.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (IsSimple(type))
            {
                return ParseSimple(element.Value, type);
            }
            if (type.IsArray)
            {
                var itemType = type.GetElementType();
                var items = new List<XElement>(element.Elements());
                // The array is sized by the number of child elements.
                var array = Array.CreateInstance(itemType, items.Count);
                for (var i = 0; i < items.Count; i++)
                {
                    array.SetValue(ReadValue(items[i], itemType), i);
                }
                return array;
            }
            // Passing true allows a private parameterless constructor. A type with no
            // parameterless constructor throws here.
            var value = Activator.CreateInstance(type, true);
            var list = value as IList;
            if (list != null)
            {
                foreach (var child in element.Elements())
                {
                    list.Add(ReadValue(child, type.GetGenericArguments()[0]));
                }
                return list;
            }
            var members = GetMembers(type);
            foreach (var child in element.Elements())
            {
                // Matching is by exact local name, and elements with no matching member are
                // skipped.
                var member = members.Find(m => m.Name == child.Name.LocalName);
                if (member != null)
                {
                    // For a struct, value is boxed, so these sets change the box that is returned.
                    member.Set(value, ReadValue(child, member.Type));
                }
            }
            return value;
        }

        private static object ParseSimple(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                // Turns both the writer's "Red, Blue" and a space-separated "Red Blue" into
                // "Red,Blue" for Enum.Parse, which then ignores case.
                return Enum.Parse(type, text.Trim().Replace(", ", " ").Replace(' ', ','), true);
            }
            if (type == typeof(bool))
            {
                return XmlConvert.ToBoolean(text.Trim());
            }
            if (type == typeof(float))
            {
                return XmlConvert.ToSingle(text.Trim());
            }
            if (type == typeof(double))
            {
                return XmlConvert.ToDouble(text.Trim());
            }
            if (type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(text.Trim(), XmlDateTimeSerializationMode.RoundtripKind);
            }
            // Handles the remaining primitives and decimal with invariant culture, so "1.5" parses
            // the same everywhere.
            return Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Types
        private static bool IsSimple(Type type)
        {
            // Structs such as Vector2 are not simple, so they are written through their public
            // fields x and y.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
        }

        private static List<Member> GetMembers(Type type)
        {
            lock (_members)
            {
                List<Member> members;
                if (_members.TryGetValue(type, out members))
                {
                    return members;
                }
                members = new List<Member>();
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    // Only the first member found under a name is kept, so a name seen twice, as
                    // with a hidden field, is written once.
                    if (!field.IsDefined(typeof(XmlIgnoreAttribute), true) && members.Find(m => m.Name == field.Name) == null)
                    {
                        members.Add(new Member(field));
                    }
                }
                // Structs skip properties, so only their fields are written.
                if (!type.IsValueType)
                {
                    foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    {
                        // Fetched again from the declaring type because, read through a derived
                        // type, GetSetMethod(true) returns null for an inherited property's
                        // private setter.
                        var declared = property.DeclaringType.GetProperty(property.Name,
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                        // Skips indexers, properties without a getter or setter, [XmlIgnore] ones
                        // and names already taken; a property like Theme { get; private set; } is
                        // kept.
                        if (declared == null || declared.GetIndexParameters().Length > 0 || declared.GetGetMethod() == null
                            || declared.GetSetMethod(true) == null || declared.IsDefined(typeof(XmlIgnoreAttribute), true) || members.Find(m => m.Name == declared.Name) != null)
                        {
                            continue;
                        }
                        members.Add(new Member(declared));
                    }
                }
                // Types with no members are cached too, as an empty list.
                _members[type] = members;
                return members;
            }
        }
        #endregion

        #region Member
        /// <summary>
        /// Exactly one of the two infos is set, chosen by the constructor that was used.
        /// </summary>
        private sealed class Member
        {
            private readonly FieldInfo _field;
            private readonly PropertyInfo _property;

            public Member(FieldInfo field)
            {
                _field = field;
                Name = field.Name;
                Type = field.FieldType;
            }

            public Member(PropertyInfo property)
            {
                _property = property;
                Name = property.Name;
                Type = property.PropertyType;
            }

            public string Name { get; private set; }

            public Type Type { get; private set; }

            public object Get(object target)
            {
                return _field != null ? _field.GetValue(target) : _property.GetValue(target, null);
            }

            public void Set(object target, object value)
            {
                if (_field != null)
                {
                    _field.SetValue(target, value);
                }
                else
                {
                    // The nonpublic setter lookup lets reading fill private setters.
                    _property.GetSetMethod(true).Invoke(target, new[] { value });
                }
            }
        }
        #endregion
    }
}
