using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// A parsed content path: "{Type}" (all items of a registered type), "{Type}/{id}" (one stored
    /// item), "{Type}/new" (a new item), each optionally followed by a member path
    /// ("{Type}/{id}/Items" points at a collection, "{Type}/{id}/Items/{itemId}/Amount" at a value).
    /// The type is a registered type's full name or short name.
    /// </summary>
    public class ContentPointer : IContentPointer
    {
        public const string NewIdentifier = "new";

        private object _workingObject;

        private ContentPointer(Class mapping)
        {
            Mapping = mapping;
        }

        /// <summary>
        /// The mapping of the root type of the path.
        /// </summary>
        public Class Mapping { get; private set; }

        /// <summary>
        /// True when the path names one root item: a stored one (by id) or a new one.
        /// </summary>
        public bool HasIdentifier { get; private set; }

        public bool IsStored { get; private set; }

        public Guid Identifier { get; private set; }

        public bool IsCollectionPointer { get; private set; }

        /// <summary>
        /// The member path after the root item, dotted ("Items.{guid}.Amount"); empty when the
        /// pointer addresses the root item itself.
        /// </summary>
        public string NavigationPath { get; private set; }

        /// <summary>
        /// The type of the addressed content (for a collection, the type of its items).
        /// </summary>
        public Type ContentType
        {
            get
            {
                if (String.IsNullOrEmpty(NavigationPath))
                {
                    return Mapping.ContentType;
                }
                var parts = NavigationPath.Split('.').Where(p => !IsIdentifier(p));
                return Mapping.NavigateTo(String.Join(".", parts)).ContentType;
            }
        }

        public static ContentPointer Parse(string path)
        {
            string[] parts = (path ?? String.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                throw new PathNotFoundException(path);
            }
            Type type = FindType(parts[0]);
            if (type == null)
            {
                throw new PathNotFoundException(path);
            }
            var pointer = new ContentPointer(type.GetMapping());
            pointer.NavigationPath = String.Empty;
            if (parts.Length == 1)
            {
                pointer.IsCollectionPointer = true;
                return pointer;
            }

            pointer.HasIdentifier = true;
            if (String.Equals(parts[1], NewIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                pointer.IsStored = false;
            }
            else
            {
                Guid id;
                if (!Guid.TryParse(parts[1], out id))
                {
                    throw new PathNotFoundException(path);
                }
                pointer.Identifier = id;
                pointer.IsStored = true;
            }

            // Check the members and find out whether the path ends on a collection.
            Class current = pointer.Mapping;
            ValueItem last = null;
            bool selected = false;
            for (int i = 2; i < parts.Length; i++)
            {
                if (last is RelatedCollectionBase && !selected && IsIdentifier(parts[i]))
                {
                    selected = true;
                    continue;
                }
                if (current == null)
                {
                    throw new PathNotFoundException(path);
                }
                last = current.Navigate(parts[i]);
                if (last == null)
                {
                    throw new PathNotFoundException(path);
                }
                selected = false;
                current = last.ContentType.IsPrimary() ? null : last.ContentType.GetMapping();
            }
            pointer.NavigationPath = String.Join(".", parts.Skip(2));
            pointer.IsCollectionPointer = last is RelatedCollectionBase && !selected;
            return pointer;
        }

        /// <summary>
        /// The addressed content: for a stored pointer it is loaded from the entity store, for a
        /// new pointer it is a new instance of the root type with its default values
        /// (EntityApiHelper.GetRootEntity), then the navigation path is followed.
        /// </summary>
        public object GetWorkingObject()
        {
            if (_workingObject == null && HasIdentifier)
            {
                _workingObject = Mapping.GetValue(API.Rest.EntityApiHelper.GetRootEntity(this), NavigationPath, true);
            }
            return _workingObject;
        }

        private static bool IsIdentifier(string part)
        {
            Guid id;
            return Guid.TryParse(part, out id) || String.Equals(part, NewIdentifier, StringComparison.OrdinalIgnoreCase);
        }

        private static Type FindType(string name)
        {
            var types = MappingStore.Types.ToList();
            return types.FirstOrDefault(t => t.FullName == name)
                ?? types.FirstOrDefault(t => t.Name == name);
        }

        public override string ToString()
        {
            string result = Mapping.ContentType.FullName;
            if (HasIdentifier)
            {
                result += "/" + (IsStored ? Identifier.ToString() : NewIdentifier);
            }
            if (!String.IsNullOrEmpty(NavigationPath))
            {
                result += "/" + NavigationPath.Replace('.', '/');
            }
            return result;
        }
    }
}
