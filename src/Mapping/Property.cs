using System.Reflection;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Mapping
{
    /// <summary>
    /// A single value: a primary value, or (through Relation) a reference to one object.
    /// </summary>
    public class Property : ValueItem
    {
        internal Property(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }

        /// <summary>
        /// No attribute declares a formula, so the column is always read as stored.
        /// </summary>
        public string Formula
        {
            get { return null; }
        }

        public bool IsSearchable
        {
            get { return PropertyInfo.IsDefinedInChain<SearchableAttribute>(); }
        }

        public bool IsDefaultSortValue
        {
            get { return PropertyInfo.IsDefinedInChain<DefaultSortValueAttribute>(); }
        }
    }

    /// <summary>
    /// The property marked [Identifier] (IEntity.ID).
    /// </summary>
    public class IdentifierProperty : Property
    {
        internal IdentifierProperty(Class parent, PropertyInfo propertyInfo)
            : base(parent, propertyInfo)
        {
        }
    }
}
