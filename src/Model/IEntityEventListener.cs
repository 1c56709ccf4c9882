/*
 * Receives insert, update and delete events for the entities of the type given by EntityType, with
 * a before-delete hook and the change context on update.
 */
using CALRIBEX.TELRARA.Model;
using System;

namespace CALRIBEX.TELRARA.Model {
    public interface IEntityEventListener {
        Type            EntityType { get; }
        void            OnInsert(object entity);
        void            OnUpdate(object entity, UpdateChangeContext context);
        void            OnBeforeDelete(object entity);
        void            OnDelete(object entity);
    }
}
