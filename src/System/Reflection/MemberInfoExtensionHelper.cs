#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using CALRIBEX.TELRARA;
using CALRIBEX.TELRARA.Model.Attribute;
using Path = CALRIBEX.TELRARA.Path;

#endregion

namespace System.Reflection
{
    /// <summary>
    /// Reflection helpers used as extension methods on types, members, parameters and assemblies.
    /// </summary>
    public static class MemberInfoExtensionHelper
    {
        /// <summary>
        /// Counts the steps up the BaseType chain from sender until baseType (or, for an interface,
        /// the first class implementing it) is reached, and throws when sender does not inherit
        /// baseType at all.
        /// </summary>
        public static int AmountOfBaseClasses(this Type sender, Type baseType)
        {
            if (sender == baseType)
            {
                return 0;
            }

            if (!sender.Inherits(baseType))
            {
                throw new Exception(string.Format("Type '{0}' does not inherit base type '{1}'.", sender, baseType));
            }

            if (baseType.IsInterface)
            {
                int i = 0;
                Type currentType = sender;

                // For an interface the count stops at the first type in the chain that still
                // implements it, so a class that implements it directly returns 0.
                while (currentType != null && currentType.GetInterface(baseType.FullName) == null)
                {
                    currentType = currentType.BaseType;
                    i++;
                }

                return i;
            }
            else
            {
                int i = 0;
                Type currentType = sender;

                // Example: C derives from B, which derives from A; C.AmountOfBaseClasses(A) steps
                // C to B to A and returns 2.
                while (currentType != null && currentType != baseType)
                {
                    currentType = currentType.BaseType;
                    i++;
                }

                return i;
            }
        }

        public static DateTime GetLastModifiedDate(this Assembly sender)
        {
            return File.GetLastWriteTime(sender.Location);
        }

        /// <summary>
        /// Gives the element type to work with: byte for byte[], the underlying type for
        /// Nullable&lt;T&gt;, the single generic argument of a generic enumerable, otherwise the
        /// type itself.
        /// </summary>
        public static Type GetContentType(this Type sender)
        {
            if (sender == typeof (byte[]))
            {
                return typeof (byte);
            }

            if (sender.IsPrimary())
            {
                if (sender.IsGenericType && sender.GetGenericTypeDefinition().Equals(typeof (Nullable<>)))
                {
                    return sender.GetGenericArguments().First();
                }

                return sender;
            }

            if (sender.IsEnum)
            {
                return sender;
            }

            if (sender.IsGenericType)
            {
                if (sender.GetGenericTypeDefinition().Equals(typeof (Nullable<>)))
                {
                    return sender.GetGenericArguments().First();
                }

                Type type = sender.GetGenericTypeDefinition();
                Type iEnumerable = typeof (System.Collections.Generic.IEnumerable<>);

                // The match is by name and namespace because the interfaces of an open generic
                // definition are themselves open, so a direct comparison with IEnumerable<> would
                // not succeed.
                int count =
                    type.GetInterfaces().Where(item => item.Name == iEnumerable.Name && item.Namespace == iEnumerable.Namespace).Count();

                if (type.IsAssignableFrom(iEnumerable) || count > 0)
                {
                    Type result = sender.GetGenericArguments().First();

                    // A generic enumerable of a primitive element falls through and returns the
                    // collection type itself.
                    if (!result.IsPrimitive)
                    {
                        return result;
                    }
                }
            }

            return sender;
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; and ICollection&lt;T&gt; to T; enums and types without a
        /// FullName, such as generic parameters, come back unchanged.
        /// </summary>
        public static Type GetCorrectType(this Type sender)
        {
            if (sender == null)
            {
                return null;
            }

            if (sender.IsEnum)
            {
                return sender;
            }

            if (string.IsNullOrEmpty(sender.FullName))
            {
                return sender;
            }

            // The nullable case is unwrapped by removing the "System.Nullable`1[[" prefix and
            // every "]]" from the FullName and resolving what remains; the throw flag set to true
            // means a name that cannot be resolved raises instead of returning null.
            if (sender.FullName.StartsWith("System.Nullable`1[["))
            {
                return
                    Type.GetType(
                        sender.FullName.Replace("System.Nullable`1[[", string.Empty).Replace("]]", string.Empty), true);
            }

            Type collection = sender.GetInterface("System.Collections.Generic.ICollection`1");

            if (collection != null)
            {
                Type[] types = collection.GetGenericArguments();

                if (types.Length > 0)
                {
                    return types[0];
                }
            }

            return sender;
        }

        public static T GetCustomAttribute<T>(this Assembly sender, bool inherit) where T : System.Attribute
        {
            Type attributeType = typeof (T);

            object[] attributes = sender.GetCustomAttributes(attributeType, inherit);

            // No match returns null instead of throwing; when several match, only the first is
            // returned.
            if (attributes.Length < 1)
            {
                return default (T);
            }

            else
            {
                return attributes.First() as T;
            }
        }

        /// <summary>
        /// Expects a lambda whose body is a method call, for example () =&gt; x.Foo(); any other
        /// body fails when the cast to MethodCallExpression yields null.
        /// </summary>
        public static MethodInfo GetMethodDefinition(Expression<Action> method)
        {
            return (method.Body as MethodCallExpression).Method;
        }

        /// <summary>
        /// Looks on the member itself first, then on same-named members of the interfaces that the
        /// declaring type implements.
        /// </summary>
        public static T GetCustomAttributeInChain<T>(this MemberInfo sender) where T : System.Attribute
        {
            if (sender == null)
            {
                return default(T);
            }

            // first try to get without inheritance chain
            var attr = sender.GetCustomAttribute<T>(true);

            if (attr != null)
            {
                return attr;
            }

            if (sender.DeclaringType != null)
            {
                foreach (var item in sender.DeclaringType.GetInterfaces())
                {
                        var members = item.GetMember(sender.Name);

                        if (members == null)
                        {
                            continue;
                        }

                        foreach (var member in members)
                        {
                            // The member's runtime class is compared so that only a member of the
                            // same kind, such as a property for a property, counts as a match.
                            if (member.GetType() != sender.GetType())
                            {
                                continue;
                            }

                            // The first same-kind member found ends the search, even if it carries
                            // no attribute; later interfaces are not checked.
                            return member.GetCustomAttribute<T>(true);
                        }
                }
            }

            return default(T);
        }

        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributes<T>(this Assembly sender, bool inherit)
            where T : System.Attribute
        {
            System.Collections.Generic.List<T> results = new System.Collections.Generic.List<T>();
            Type attributeType = typeof (T);

            foreach (object obj in sender.GetCustomAttributes(attributeType, inherit))
            {
                if (obj is T)
                {
                    results.Add((T) obj);
                }
            }

            return results;
        }

        /// <summary>
        /// Gathers every match from the member and its interfaces, so the same attribute type can
        /// appear more than once; a null sender returns null, not an empty list.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributesInChain<T>(this MemberInfo sender)
            where T : System.Attribute
        {
            if (sender == null)
            {
                return null;
            }

            System.Collections.Generic.List<T> results = new System.Collections.Generic.List<T>();
            var attrs = sender.GetCustomAttributes<T>(true);

            if (attrs != null)
            {
                results.AddRange(attrs);
            }

            // For a type, attributes are taken from each implemented interface; for any other
            // member, from same-named, same-kind members on the declaring type's interfaces.
            if (sender is Type)
            {
                foreach (var item in (sender as Type).GetInterfaces())
                {
                    // get the attribute from the interface
                    var pAttributes = item.GetCustomAttributes<T>(true);
                    results.AddRange(pAttributes);
                }
            }
            else if (sender.DeclaringType != null)
            {
                foreach (var item in sender.DeclaringType.GetInterfaces())
                {
                    var members = item.GetMember(sender.Name);

                    if (members == null)
                    {
                        continue;
                    }

                    foreach (var member in members)
                    {
                        if (member.GetType() != sender.GetType())
                        {
                            continue;
                        }

                        // get the attribute from the member
                        var pAttributes = member.GetCustomAttributes<T>(true);
                        results.AddRange(pAttributes);
                    }
                }
            }

            return results;
        }

        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributes<T>(this ParameterInfo sender)
        {
            System.Collections.Generic.List<T> results = new System.Collections.Generic.List<T>();
            Type attributeType = typeof (T);

            foreach (var obj in sender.GetCustomAttributes(attributeType, false))
            {
                if (obj is T)
                {
                    results.Add((T) obj);
                }
            }

            return results;
        }

        /// <summary>
        /// The resource name is built in the same way as in GetEmbeddedResource, so the two methods
        /// agree on which resources exist.
        /// </summary>
        public static bool HasEmbeddedResource(this Assembly sender, String path)
        {
            if (sender == null || path == null)
            {
                return false;
            }

            String name;

            if (sender.IsDefined<ResourceNamespaceAttribute>(false))
            {
                name = sender.GetCustomAttribute<ResourceNamespaceAttribute>(false).Name;
            }
            else
            {
                // Without ResourceNamespaceAttribute the prefix is the assembly's simple name,
                // that is, FullName up to the first comma.
                name = sender.FullName.Remove(sender.FullName.IndexOf(','));
            }

            // Stream seems to need dots (.) instead of wack (\ /)
            path = path.Replace("/", ".").Replace("\\", ".");

            // Stream seems to need the assembly name prefixed
            String root = String.Format("{0}.{1}", name, path);

            return sender.GetManifestResourceInfo(root) != null;
        }

        public static byte[] GetEmbeddedResourceBytes(this Assembly sender, String path)
        {
            using (Stream stream = sender.GetEmbeddedResource(path))
            {
                if (stream == null)
                {
                    return null;
                }

                // A single Read call is assumed to fill the whole buffer, and the stream's Length
                // must be available.
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);

                return buffer;
            }
        }

        public static Stream GetEmbeddedResource(this Assembly sender, String path)
        {
            if (sender == null || path == null)
            {
                return null;
            }

            String name;

            if (sender.IsDefined<ResourceNamespaceAttribute>(false))
            {
                name = sender.GetCustomAttribute<ResourceNamespaceAttribute>(false).Name;
            }
            else
            {
                name = sender.FullName.Remove(sender.FullName.IndexOf(','));
            }

            // Stream seems to need dots (.) instead of (\ /)
            path = path.Replace("/", ".").Replace("\\", ".");

            // Stream seems to need the assembly name prefixed
            String root = String.Format("{0}.{1}", name, path);

            return sender.GetManifestResourceStream(root);
        }

        /// <summary>
        /// Walks from sender up through its base types so that private properties declared on base
        /// classes can also be found.
        /// </summary>
        public static PropertyInfo GetProperty(this Type sender, string propertyName, bool returnFirstMatch)
        {
            PropertyInfo propertyInfo = null;

            try
            {
                for (Type currentSender = sender;
                     (currentSender != null) && propertyInfo == null; currentSender = currentSender.BaseType)
                {
                    propertyInfo = currentSender.GetProperty(propertyName,
                                                               BindingFlags.NonPublic | BindingFlags.Instance |
                                                               BindingFlags.Public);

                    // if we found our property, return it right away
                    if (propertyInfo != null)
                    {
                        return propertyInfo;
                    }
                }
            }
            catch (AmbiguousMatchException)
            {
                foreach (PropertyInfo item in
                    sender.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
                {
                    if (item.Name == propertyName)
                    {
                        propertyInfo = item;
                        break;
                    }
                }
            }
            catch(Exception e)
            {
                throw e;
            }

            return propertyInfo;
        }

        public static string GetQuickName(this Assembly sender)
        {
            // Example: "My.Lib.Core, Version=..." gives "Core", the last dotted segment of the
            // simple name.
            String quickName = sender.FullName.Remove(sender.FullName.IndexOf(','));
            quickName = quickName.Remove(0, quickName.LastIndexOf('.') + 1);
            return quickName;
        }

        public static string GetFullName(this Assembly sender)
        {
            return sender.FullName.Remove(sender.FullName.IndexOf(','));
        }
        public static string GetFullName(this Type sender)
        {
            return string.Format("{0}, {1}",sender.FullName,GetFullName(sender.Assembly));
        }

        /// <summary>
        /// Reads the linker timestamp from the PE header: the header offset sits at byte 60, and
        /// the timestamp, in seconds since 1970 UTC, sits 8 bytes past it.
        /// </summary>
        public static DateTime GetBuildDate(this Assembly sender)
        {
            String filePath = sender.Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;

            // Only the first 2048 bytes are read, so the PE header must begin inside that range.
            var buffer = new byte[2048];

            Stream stream = null;

            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                stream.Read(buffer, 0, 2048);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }


            int pHeaderOffset = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
            int linkTimeStamp = BitConverter.ToInt32(buffer, pHeaderOffset + c_LinkerTimestampOffset);
            var localTime = new DateTime(1970, 1, 1, 0, 0, 0);
            localTime = localTime.AddSeconds(linkTimeStamp);


            // get local time of day delta from UTC/GMT
            localTime = localTime.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(localTime).Hours);

            return localTime;
        }

        /// <summary>
        /// Example: Dictionary&lt;string,int&gt; gives "DictionaryOfStringAndInt32", a name built
        /// without generic back-tick markers.
        /// </summary>
        public static String GetName(this Type sender)
        {
            if (sender.IsGenericType)
            {
                // return the name of the type + names of the generic arguments
                String genericArgNames = null;

                foreach (Type genericArgType in sender.GetGenericArguments())
                {
                    if(genericArgNames == null)
                    {
                        genericArgNames = "Of" + genericArgType.Name;
                    }
                    else
                    {
                        genericArgNames = genericArgNames + "And" + genericArgType.Name;
                    }
                }

                return sender.Name.Substring(0, sender.Name.IndexOf("`")) + genericArgNames;
            }

            return sender.Name;
        }

        /// <summary>
        /// The path is made of the assembly's quick name and either the PersistedStateAttribute
        /// name or the type's generated name when that attribute name is empty.
        /// </summary>
        public static Path GetPath(this Type sender)
        {
            if (sender == null)
            {
                return Path.Empty;
            }

            String quickName = sender.Assembly.GetQuickName();

            if (sender.IsDefined<PersistedStateAttribute>(true))
            {
                var attr = sender.GetCustomAttribute<PersistedStateAttribute>(true);

                if (String.IsNullOrEmpty(attr.Name))
                {
                    return new Path(quickName, sender.GetName());
                }

                return new Path(quickName, attr.Name);
            }

            return new Path(quickName, sender.GetName());
        }


        public static object GetValue(this PropertyInfo sender, object instance)
        {
            object value = null;

            try
            {
                value = sender.GetValue(instance, null);
            }
            catch (TargetInvocationException tie)
            {
                throw tie.InnerException;
            }

            // convert enumeration to int
            if (sender.PropertyType.IsEnum)
            {
                return Convert.ToInt32(value);
            }

            return value;
        }

        /// <summary>
        /// Unlike IsAssignableFrom, this also accepts an open generic interface such as
        /// IList&lt;&gt;, which matches any closed form that sender implements.
        /// </summary>
        public static bool Inherits(this Type sender, Type baseType)
        {
            if (sender == baseType)
            {
                return true;
            }

            if (baseType == null)
            {
                return false;
            }

            if (baseType.IsInterface)
            {
                // A check against an interface only looks at sender's interfaces, so an interface
                // type tested against itself is caught by the earlier equality check alone.
                if (baseType.ContainsGenericParameters)
                {
                    if (baseType.IsGenericType)
                    {
                        int count =
                            sender.GetInterfaces().Where(
                                i => i.IsGenericType && i.GetGenericTypeDefinition() == baseType).Count();

                        return count > 0;
                    }
                    else
                    {
                        int count = sender.GetInterfaces().Where(i => i == baseType).Count();

                        return count > 0;
                    }
                }
                else
                {
                    int count = sender.GetInterfaces().Where(i => i == baseType).Count();

                    return count > 0;
                }
            }
            if (sender == baseType)
            {
                return true;
            }
            return baseType.IsAssignableFrom(sender);
        }

        public static bool Inherits<T>(this Type sender)
        {
            return sender.Inherits(typeof (T));
        }

        public static bool IsDefined<T>(this Assembly sender, bool inherit) where T : System.Attribute
        {
            if (sender == null)
            {
                return false;
            }

            Type type = typeof (T);
            return sender.IsDefined(type, inherit);
        }

        public static bool IsDefined<T>(this Assembly sender) where T : System.Attribute
        {
            return sender.IsDefined<T>(false);
        }

        public static bool IsDefined<T>(this MemberInfo sender, bool inherit) where T : System.Attribute
        {
            if (sender == null)
            {
                return false;
            }

            Type type = typeof (T);
            return sender.IsDefined(type, inherit);
        }

        public static bool IsDefinedInChain<T>(this MemberInfo sender) where T : System.Attribute
        {
            if (sender == null)
            {
                return false;
            }

            // first try to get without inheritance chain
            if (sender.IsDefined<T>(true))
            {
                return true;
            }

            if (sender.DeclaringType != null)
            {
                foreach (var item in sender.DeclaringType.GetInterfaces())
                {
                    var members = item.GetMember(sender.Name);

                    if (members == null)
                    {
                        continue;
                    }

                    foreach (var member in members)
                    {
                        if (member.GetType() != sender.GetType())
                        {
                            continue;
                        }

                        if (member.IsDefined<T>(true))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static bool IsDefined<T>(this ParameterInfo sender, bool inherit) where T : System.Attribute
        {
            if (sender == null)
            {
                return false;
            }

            Type type = typeof (T);
            return sender.IsDefined(type, inherit);
        }

        /// <summary>
        /// Strings count as nullable here, other reference types do not.
        /// </summary>
        public static bool IsNullable(this Type sender)
        {
            if (sender == typeof (string))
            {
                return true;
            }

            if (sender.IsGenericType && (sender.GetGenericTypeDefinition().Equals(typeof (Nullable<>))))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Types that the framework handles as single values rather than as members to walk: enums,
        /// primitives and the listed types, after nullable and collection types are unwrapped.
        /// </summary>
        public static bool IsPrimary(this Type sender)
        {
            // Collections and dictionaries are excluded before unwrapping, otherwise
            // GetCorrectType would turn List<int> into int.
            if (sender.IsCollection() || sender.IsDictionary())
            {
                return false;
            }

            Type type = sender.GetCorrectType();

            System.Collections.Generic.List<Type> additionalTypes = new System.Collections.Generic.List<Type>();
            additionalTypes.Add(typeof(object));
            additionalTypes.Add(typeof(System.Drawing.Size));
            additionalTypes.Add(typeof(String));
            additionalTypes.Add(typeof(DateTime));
            additionalTypes.Add(typeof(Guid));
            additionalTypes.Add(typeof(Path));
            additionalTypes.Add(typeof(Decimal));
            additionalTypes.Add(typeof(byte[]));
            additionalTypes.Add(typeof(Type));
            additionalTypes.Add(typeof(System.Drawing.Color));
            additionalTypes.Add(typeof(System.Globalization.CultureInfo));

            if (type.IsEnum || type.IsPrimitive || additionalTypes.Contains(type))
            {
                return true;
            }

            return false;
        }

        public static bool IsList(this Type sender)
        {
            if (sender == typeof (string))
            {
                return false;
            }

            if (sender.IsGenericType)
            {
                Type[] arguments = sender.GetGenericArguments();

                if (arguments.Length == 1)
                {
                    Type result = typeof (System.Collections.Generic.IList<>).MakeGenericType(arguments);
                    return sender.Inherits(result);
                }
            }

            return false;
        }

        public static bool IsSet(this Type sender)
        {
            if (sender == typeof(string))
            {
                return false;
            }

            if (sender.IsGenericType)
            {
                Type[] arguments = sender.GetGenericArguments();

                if (arguments.Length == 1)
                {
                    Type result = typeof(System.Collections.Generic.ISet<>).MakeGenericType(arguments);
                    return sender.Inherits(result);
                }
            }

            return false;
        }

        /// <summary>
        /// True for generic types with one argument that implement IEnumerable&lt;T&gt;;
        /// non-generic collections and arrays give false.
        /// </summary>
        public static bool IsCollection(this Type sender)
        {
            if (sender == typeof (string))
            {
                return false;
            }

            if (sender.IsGenericType)
            {
                Type[] arguments = sender.GetGenericArguments();

                if (arguments.Length == 1)
                {
                    Type result = typeof (System.Collections.Generic.IEnumerable<>).MakeGenericType(arguments);
                    return sender.Inherits(result);
                }
            }

            return false;
        }

        public static bool IsDictionary(this Type sender)
        {
            if (sender.IsGenericType)
            {
                Type[] arguments = sender.GetGenericArguments();

                if (arguments.Length == 2)
                {
                    Type result = typeof (System.Collections.Generic.IDictionary<,>).MakeGenericType(arguments);
                    return sender.Inherits(result);
                }
            }
            return false;
        }
    }
}
