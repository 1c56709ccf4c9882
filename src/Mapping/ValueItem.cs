using System;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// One member of a mapped class, built from its property and the property's attributes.
    /// </summary>
    public class ValueItem
    {
        private ValueItem _relatedProperty;
        private bool _relatedPropertyResolved;

        internal ValueItem(Class parent, PropertyInfo propertyInfo)
        {
            Parent = parent;
            PropertyInfo = propertyInfo;
        }

        public Class Parent { get; private set; }

        public PropertyInfo PropertyInfo { get; private set; }

        public string Name
        {
            get { return PropertyInfo.Name; }
        }

        /// <summary>
        /// The declared type of the property, e.g. IList&lt;OrderItem&gt; or DateTime?.
        /// </summary>
        public Type Type
        {
            get { return PropertyInfo.PropertyType; }
        }

        /// <summary>
        /// The type the value holds: the element type of a collection, the underlying type of a
        /// nullable, otherwise the property type.
        /// </summary>
        public virtual Type ContentType
        {
            get
            {
                Type t = Type;
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    return t.GetGenericArguments()[0];
                }
                return t;
            }
        }

        /// <summary>
        /// True when the property is declared on the mapped type itself rather than inherited.
        /// </summary>
        public bool IsDeclared
        {
            get { return PropertyInfo.DeclaringType == Parent.Type; }
        }

        public PersistedStateAttribute PersistInformation
        {
            get { return PropertyInfo.GetCustomAttributeInChain<PersistedStateAttribute>(); }
        }

        public virtual bool IsPersistent
        {
            get { return PersistInformation != null; }
        }

        /// <summary>
        /// The member on the other side of the relation: named by [RelatedProperty] or
        /// [InverseRelatedProperty] on this property, or else the member of the content type that
        /// names this property. Null when there is none.
        /// </summary>
        public ValueItem RelatedProperty
        {
            get
            {
                if (!_relatedPropertyResolved)
                {
                    _relatedProperty = FindRelatedProperty();
                    _relatedPropertyResolved = true;
                }
                return _relatedProperty;
            }
        }

        private ValueItem FindRelatedProperty()
        {
            if (ContentType.IsPrimary())
            {
                return null;
            }
            string name = GetRelatedName(PropertyInfo);
            Class other = ContentType.GetMapping();
            if (name != null)
            {
                return other.Navigate(name);
            }
            foreach (var p in ContentType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (GetRelatedName(p) == Name && Parent.Type.Inherits(p.PropertyType.GetContentType()))
                {
                    return other.Navigate(p.Name);
                }
            }
            return null;
        }

        private static string GetRelatedName(PropertyInfo p)
        {
            var related = p.GetCustomAttributeInChain<RelatedPropertyAttribute>();
            if (related != null)
            {
                return related.PropertyName;
            }
            var inverse = p.GetCustomAttributeInChain<InverseRelatedPropertyAttribute>();
            if (inverse != null)
            {
                return inverse.PropertyName;
            }
            return null;
        }

        public object GetValue(object instance)
        {
            return PropertyInfo.GetValue(instance, null);
        }

        public void SetValue(object instance, object value)
        {
            PropertyInfo.SetValue(instance, value, null);
        }

        public override string ToString()
        {
            return String.Format("{0}.{1}", Parent.Name, Name);
        }
    }
}
