using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Wraps an unexpected exception thrown by an entity's CRUD notification.
    /// </summary>
    public class CRUDActionNotifyFailedException : TELRARAException
    {
        public CRUDActionNotifyFailedException(Type entityType, string message, Exception innerException)
            : base(message, innerException)
        {
            EntityType = entityType;
        }

        /// <summary>
        /// The type of the entity whose notification failed.
        /// </summary>
        public Type EntityType { get; private set; }
    }
}
