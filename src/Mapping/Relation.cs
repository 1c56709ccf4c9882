using System;
using System.Reflection;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// The mapping of the type on the other side of a relation.
    /// </summary>
    public interface IRelatedMapping
    {
        Class Mapping { get; }
    }

    /// <summary>
    /// A reference to one entity or component. It is a Property, so a changed entity reference is
    /// reported as a change; the collection kinds derive from it.
    /// </summary>
    public class Relation : Property, IRelatedMapping
    {
        internal Relation(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }

        public Class Mapping
        {
            get { return ContentType.GetMapping(); }
        }

        /// <summary>
        /// A relation can be stored directly when it is persisted and its target is a component or
        /// a persistent entity; an entity target without its own table (an interface, say) is
        /// stored through its persistent derived types instead.
        /// </summary>
        public override bool IsPersistent
        {
            get
            {
                if (PersistInformation == null)
                {
                    return false;
                }
                Class target = Mapping;
                return !target.IsEntityType || target.IsPersistent;
            }
        }

        /// <summary>
        /// True for the side marked [InverseRelatedProperty].
        /// </summary>
        public virtual bool IsInverse
        {
            get { return PropertyInfo.IsDefinedInChain<InverseRelatedPropertyAttribute>(); }
        }
    }

    /// <summary>
    /// Base of every collection-valued member.
    /// </summary>
    public abstract class RelatedCollectionBase : Relation
    {
        internal RelatedCollectionBase(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }

        public override Type ContentType
        {
            get { return Type.GetGenericArguments()[0]; }
        }

        /// <summary>
        /// An IList keeps its order (stored with an index column).
        /// </summary>
        public bool IsSortable
        {
            get { return Type.IsList(); }
        }
    }

    /// <summary>
    /// A collection of entities or components.
    /// </summary>
    public class RelatedCollection : RelatedCollectionBase
    {
        internal RelatedCollection(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }

        /// <summary>
        /// True when the other side of the relation is known.
        /// </summary>
        public bool IsRelated
        {
            get { return RelatedProperty != null; }
        }

        /// <summary>
        /// What removing an item does: [RemoveFromListMethod] on the property, else on the item
        /// type, else Detach.
        /// </summary>
        public RemoveFromListMethod RemoveMethod
        {
            get
            {
                var a = PropertyInfo.GetCustomAttributeInChain<RemoveFromListMethodAttribute>();
                if (a == null)
                {
                    a = ContentType.GetCustomAttribute<RemoveFromListMethodAttribute>(true);
                }
                return a == null ? RemoveFromListMethod.Detach : a.Method;
            }
        }
    }

    /// <summary>
    /// The inverse side of a collection-to-collection relation: it is stored in the owning side's
    /// link table.
    /// </summary>
    public class RelatedInverseLinkedList : RelatedCollection
    {
        internal RelatedInverseLinkedList(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }

        public override bool IsInverse
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A collection of primary values (strings, numbers, dates, enums).
    /// </summary>
    public class PrimaryRelatedCollection : RelatedCollectionBase
    {
        internal PrimaryRelatedCollection(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }
    }

    /// <summary>
    /// A dictionary member; its ContentType is the value content type.
    /// </summary>
    public class RelatedDictionary : RelatedCollectionBase
    {
        internal RelatedDictionary(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }

        public Type KeyType
        {
            get { return Type.GetGenericArguments()[0]; }
        }

        public Type ValueType
        {
            get { return Type.GetGenericArguments()[1]; }
        }

        public Type KeyContentType
        {
            get { return Unwrap(KeyType); }
        }

        public Type ValueContentType
        {
            get { return Unwrap(ValueType); }
        }

        public override Type ContentType
        {
            get { return ValueContentType; }
        }

        private static Type Unwrap(Type t)
        {
            return Nullable.GetUnderlyingType(t) ?? t;
        }
    }
}
