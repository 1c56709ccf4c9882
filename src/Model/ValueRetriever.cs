using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Reads and writes values of an object by member path ("Address.City"; a collection part may
    /// be followed by an item id: "Items/{guid}/Amount").
    /// </summary>
    public static class ValueRetriever
    {
        /// <summary>
        /// The value at the path; null when a part on the way is null. Throws
        /// PathNotFoundException when a member does not exist.
        /// </summary>
        public static object GetValue(this object instance, string path)
        {
            if (instance == null)
            {
                return null;
            }
            return instance.GetType().GetMapping().GetValue(instance, path, true);
        }

        /// <summary>
        /// The value at the path as text; an empty string for null.
        /// </summary>
        public static string GetStringValue(object instance, Path path)
        {
            return Convert.ToString(GetValue(instance, path == null ? null : path.ToString()));
        }

        /// <summary>
        /// Sets the member at the end of the path on the object the rest of the path leads to. A
        /// string is converted to the member's type.
        /// </summary>
        public static void SetValue(object instance, string path, object value)
        {
            object owner;
            PropertyInfo property = GetTarget(instance, path, out owner);
            property.SetValue(owner, ConvertValue(property.PropertyType, value), null);
        }

        /// <summary>
        /// Adds the value to the collection at the path, creating a List for an empty member.
        /// </summary>
        public static void AddValue(object instance, string path, object value)
        {
            object owner;
            PropertyInfo property = GetTarget(instance, path, out owner);
            object collection = property.GetValue(owner, null);
            if (collection == null)
            {
                Type element = property.PropertyType.GetGenericArguments()[0];
                collection = Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(element));
                property.SetValue(owner, collection, null);
            }
            MethodInfo add = collection.GetType().GetMethod("Add", new[] { value.GetType() })
                ?? collection.GetType().GetInterfaces().Select(i => i.GetMethod("Add")).First(m => m != null && m.GetParameters().Length == 1);
            add.Invoke(collection, new[] { value });
        }

        /// <summary>
        /// True when the collection at the path holds the value, or when a single value at the
        /// path equals it.
        /// </summary>
        public static bool ContainsValue(object instance, string path, object value)
        {
            object current = GetValue(instance, path);
            if (current is IEnumerable && !(current is string))
            {
                return ((IEnumerable)current).Cast<object>().Any(i => Object.Equals(i, value));
            }
            return Object.Equals(current, value);
        }

        private static PropertyInfo GetTarget(object instance, string path, out object owner)
        {
            string[] parts = Class.SplitPath(path);
            if (parts.Length == 0)
            {
                throw new PathNotFoundException(path);
            }
            owner = GetValue(instance, String.Join(".", parts.Take(parts.Length - 1)));
            if (owner == null)
            {
                throw new PathNotFoundException(path);
            }
            PropertyInfo property = owner.GetType().GetProperty(parts[parts.Length - 1]);
            if (property == null)
            {
                throw new PathNotFoundException(path);
            }
            return property;
        }

        internal static object ConvertValue(Type type, object value)
        {
            string text = value as string;
            if (text == null || type == typeof(string) || type == typeof(object))
            {
                return value;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (text.Length == 0 && target != type)
            {
                return null;
            }
            if (target.IsEnum)
            {
                return Enum.Parse(target, text, true);
            }
            if (target == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            return Convert.ChangeType(text, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
