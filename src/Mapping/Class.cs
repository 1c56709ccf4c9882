using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The mapping of one type: its members, identifier, persistence and place in the hierarchy
    /// of registered types. One instance per type (see MappingStore.GetMapping).
    /// </summary>
    public class Class
    {
        private List<ValueItem> _items;

        internal Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public Type ContentType
        {
            get { return Type; }
        }

        public string Name
        {
            get { return Type.Name; }
        }

        /// <summary>
        /// Static classes (such as the extension classes registered as virtual entities) hold no
        /// instances.
        /// </summary>
        public bool IsStatic
        {
            get { return Type.IsAbstract && Type.IsSealed; }
        }

        /// <summary>
        /// The type's own [PersistedEntity] (not inherited); null when it has none.
        /// </summary>
        public PersistedStateAttribute PersistInformation
        {
            get { return Type.GetCustomAttribute<PersistedEntityAttribute>(false); }
        }

        public bool IsPersistent
        {
            get { return PersistInformation != null; }
        }

        public bool IsEntityType
        {
            get { return Type.Inherits<IEntity>(); }
        }

        public IdentifierProperty Identifier
        {
            get { return Items.OfType<IdentifierProperty>().FirstOrDefault(); }
        }

        public bool HasIdentifier
        {
            get { return Identifier != null; }
        }

        /// <summary>
        /// The mapping of the base type; null for interfaces and for types directly below object.
        /// </summary>
        public Class BaseMapping
        {
            get
            {
                if (Type.BaseType == null || Type.BaseType == typeof(object))
                {
                    return null;
                }
                return Type.BaseType.GetMapping();
            }
        }

        /// <summary>
        /// The mappings of the registered types that derive from or implement this type.
        /// </summary>
        public IEnumerable<Class> DerivedTypes
        {
            get
            {
                return MappingStore.GetModel().Mappings.Where(m => m != this && m.Type.Inherits(Type)).ToList();
            }
        }

        public bool HasStorableDerivedTypes
        {
            get { return DerivedTypes.Any(m => m.IsPersistent); }
        }

        public bool Inherits(Class other)
        {
            return Type.Inherits(other.Type);
        }

        public IEnumerable<Relation> Relations
        {
            get { return Items.OfType<Relation>(); }
        }

        public IEnumerable<ValueItem> AllItems()
        {
            return Items;
        }

        /// <summary>
        /// The member of this type with the given name, or null.
        /// </summary>
        public ValueItem Navigate(string name)
        {
            return Items.FirstOrDefault(i => i.Name == name);
        }

        /// <summary>
        /// Follows a dotted (or slashed) member path through the related mappings, e.g.
        /// "Address.City"; null when a part does not exist. An empty path gives null.
        /// </summary>
        public ValueItem NavigateTo(string path)
        {
            ValueItem item = null;
            Class current = this;
            foreach (var part in SplitPath(path))
            {
                if (current == null)
                {
                    return null;
                }
                item = current.Navigate(part);
                if (item == null)
                {
                    return null;
                }
                current = item.ContentType.IsPrimary() ? null : item.ContentType.GetMapping();
            }
            return item;
        }

        /// <summary>
        /// Reads the value at a member path from an instance. A collection part may be followed by
        /// an item id ("Items/{guid}/Amount"). With allowNull, a null on the way gives null;
        /// otherwise it throws PathNotFoundException, as does a part that does not exist.
        /// </summary>
        public object GetValue(object instance, string path, bool allowNull)
        {
            object current = instance;
            foreach (var part in SplitPath(path))
            {
                if (current == null)
                {
                    if (allowNull)
                    {
                        return null;
                    }
                    throw new PathNotFoundException(path);
                }
                Guid id;
                if (current is IEnumerable && !(current is string) && Guid.TryParse(part, out id))
                {
                    current = ((IEnumerable)current).OfType<IEntity>().FirstOrDefault(e => e.ID == id);
                    continue;
                }
                var item = current.GetType().GetMapping().Navigate(part);
                if (item == null)
                {
                    throw new PathNotFoundException(path);
                }
                current = item.GetValue(current);
            }
            return current;
        }

        internal static string[] SplitPath(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return new string[0];
            }
            return path.Split(new[] { '.', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private List<ValueItem> Items
        {
            get
            {
                if (_items == null)
                {
                    // Besides the public properties, the non-public ones that are persisted (such as
                    // PublishSettings.PublishID, a generated identifier).
                    _items = Type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(p => p.GetGetMethod() != null || p.IsDefinedInChain<PersistedStateAttribute>())
                        .Concat(Type.IsInterface ? Type.GetInterfaces().SelectMany(i => i.GetProperties()) : new PropertyInfo[0])
                        .Where(p => p.GetIndexParameters().Length == 0)
                        .GroupBy(p => p.Name).Select(g => g.First())
                        .Select(CreateItem).ToList();
                }
                return _items;
            }
        }

        private ValueItem CreateItem(PropertyInfo p)
        {
            Type t = p.PropertyType;
            if (p.IsDefinedInChain<IdentifierAttribute>())
            {
                return new IdentifierProperty(this, p);
            }
            if (t.IsDictionary())
            {
                return new RelatedDictionary(this, p);
            }
            if (t.IsCollection() && t != typeof(byte[]))
            {
                if (t.GetGenericArguments()[0].IsPrimary())
                {
                    return new PrimaryRelatedCollection(this, p);
                }
                var inverse = p.GetCustomAttributeInChain<InverseRelatedPropertyAttribute>();
                if (inverse != null)
                {
                    return new RelatedInverseLinkedList(this, p);
                }
                return new RelatedCollection(this, p);
            }
            if (t.IsPrimary())
            {
                return new Property(this, p);
            }
            return new Relation(this, p);
        }

        public override string ToString()
        {
            return Type.FullName;
        }
    }
}
