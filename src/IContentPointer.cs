using System;

namespace CALRIBEX.TELRARA
{
    /// <summary>
    /// Points at the content a request addresses: one stored entity, a new (unsaved) one, or a
    /// collection.
    /// </summary>
    public interface IContentPointer
    {
        /// <summary>
        /// True when the pointer addresses content that already exists in the store.
        /// </summary>
        bool IsStored { get; }

        bool IsCollectionPointer { get; }

        /// <summary>
        /// The id of the addressed entity; only meaningful when IsStored is true.
        /// </summary>
        Guid Identifier { get; }

        /// <summary>
        /// The addressed instance (for a new pointer, the instance being built).
        /// </summary>
        object GetWorkingObject();
    }
}
