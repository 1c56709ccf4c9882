using System;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Base of the entity event listeners a module registers (RegisterEntityEventListener): hears
    /// about the stored entities of type T (a class or an interface) and their subtypes.
    /// </summary>
    public abstract class EntityEventListener<T> : IEntityEventListener
    {
        public Type EntityType
        {
            get { return typeof(T); }
        }

        void IEntityEventListener.OnInsert(object entity)
        {
            OnInsert((T)entity);
        }

        void IEntityEventListener.OnUpdate(object entity, UpdateChangeContext context)
        {
            OnUpdate((T)entity, context);
        }

        void IEntityEventListener.OnBeforeDelete(object entity)
        {
            OnBeforeDelete((T)entity);
        }

        void IEntityEventListener.OnDelete(object entity)
        {
            OnDelete((T)entity);
        }

        protected virtual void OnInsert(T entity) { }

        protected virtual void OnUpdate(T entity, UpdateChangeContext context) { }

        protected virtual void OnBeforeDelete(T entity) { }

        protected virtual void OnDelete(T entity) { }
    }
}
