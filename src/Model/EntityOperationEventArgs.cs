using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Handler of the Saving, Deleting and Loaded events of an entity.
    /// </summary>
    public delegate void EntityOperationEventHandler(object sender, EntityOperationEventArgs e);

    /// <summary>
    /// Carries the entity an operation runs on.
    /// </summary>
    public class EntityOperationEventArgs : EventArgs
    {
        public EntityOperationEventArgs(IEntity entity)
        {
            Entity = entity;
        }

        public IEntity Entity { get; private set; }
    }
}
