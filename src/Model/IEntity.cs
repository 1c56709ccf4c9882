using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The contract every stored entity meets; StorableObject is its implementation. The
    /// persistence layer maps these members once, on the root of all entity tables.
    /// </summary>
    public interface IEntity
    {
        [Attribute.Identifier]
        Guid ID { get; set; }

        DateTime CreatedDate { get; set; }

        /// <summary>
        /// Null until the entity has been saved once.
        /// </summary>
        DateTime? LastSavedDate { get; set; }

        /// <summary>
        /// Natural order used when a query gives no sort.
        /// </summary>
        Int64 Index { get; set; }
    }
}
