using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using CALRIBEX.TELRARA.Adapter;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Resources;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The entity store: queries and loads entities through the configured storage adapter
    /// (Application.Configuration.EntityStore.Adapter.Type) and raises the CRUD notifications,
    /// validation and entity event listeners the adapter reports.
    /// </summary>
    /// <remarks>
    /// One adapter is one unit of work (its session): there is one per HTTP request, else one per
    /// thread. Saves are held until Flush (the end of the request, Channel.Flush,
    /// StateSynchronizer.Apply); Rollback drops them. Eager saves flush at once.
    /// </remarks>
    public static class EntityStore
    {
        [ThreadStatic]
        static IAdapter _threadAdapter;

        /// <summary>
        /// The adapter of the current request (or thread), created on first use.
        /// </summary>
        internal static IAdapter Adapter
        {
            get { return GetAdapter(true); }
        }

        private static IAdapter GetAdapter(bool create)
        {
            var context = HttpContext.Current;
            IAdapter adapter = context != null ? (IAdapter)context.Items[typeof(IAdapter)] : _threadAdapter;
            if (adapter == null && create)
            {
                Type type = Application.Configuration.EntityStore.Adapter.Type;
                if (type == null)
                {
                    throw new ConfigurationException(ExceptionMessage.StorageAdapterTypeNotConfigured);
                }
                adapter = CreateAdapter();
                if (context != null) context.Items[typeof(IAdapter)] = adapter;
                else _threadAdapter = adapter;
            }
            return adapter;
        }

        /// <summary>
        /// Ends the unit of work of the request, if it used the store: flushes it when the request
        /// succeeded, else rolls it back.
        /// </summary>
        internal static void EndUnitOfWork(bool flush)
        {
            var adapter = GetAdapter(false);
            if (adapter == null) return;
            if (flush) Flush();
            else Rollback();
        }

        public static IQueryable<T> Query<T>()
        {
            return (IQueryable<T>)Adapter.Query(typeof(T), false);
        }

        /// <summary>
        /// All stored entities of the type (or interface); the items are IEntity.
        /// </summary>
        public static IQueryable Query(Type type)
        {
            return Adapter.Query(type, false);
        }

        /// <summary>
        /// Like Query, but the results go through the store's query cache when it is enabled.
        /// </summary>
        public static IQueryable<T> CachedQuery<T>()
        {
            return (IQueryable<T>)Adapter.Query(typeof(T), true);
        }

        /// <summary>
        /// Loads the stored entity with the id, whatever its type.
        /// </summary>
        /// <remarks>
        /// One load per stored class hierarchy: a load through IEntity would join every entity
        /// table, more than MariaDB joins in one query (61).
        /// </remarks>
        /// <exception cref="ObjectNotFoundException">No entity has the id.</exception>
        public static IEntity Load(object id)
        {
            Guid guid = ToGuid(id);
            foreach (Type type in GetRootTypes())
            {
                IEntity result = Adapter.Load(type, guid);
                if (result != null)
                {
                    return result;
                }
            }
            throw new ObjectNotFoundException(id);
        }

        /// <summary>
        /// The persisted entity types that are stored below no other persisted type.
        /// </summary>
        private static IEnumerable<Type> GetRootTypes()
        {
            return MappingStore.GetModel().Mappings
                .Where(m => m.IsPersistent && !m.IsStatic)
                .Select(m => m.ContentType)
                .Where(t => IsRootType(t))
                .Distinct();
        }

        /// <summary>
        /// True for a persisted type that is stored as a class of its own or below IEntity, not
        /// below another persisted type (as the adapter maps it: the explicit Extends, else the
        /// nearest persisted base type).
        /// </summary>
        private static bool IsRootType(Type type)
        {
            var entity = type.GetCustomAttribute<PersistedEntityAttribute>(false);
            if (entity == null) return false;
            if (entity.PersistMode == PersistMode.SuperClass) return true;

            Type extends = entity.Extends;
            for (Type t = type.BaseType; extends == null && t != null; t = t.BaseType)
            {
                if (t.IsDefined(typeof(PersistedEntityAttribute), false)) extends = t;
            }
            return extends == null || extends == typeof(IEntity);
        }

        /// <exception cref="ObjectNotFoundException">No entity of type T has the id.</exception>
        public static T Load<T>(Guid id) where T : IEntity
        {
            return (T)Load(typeof(T), id);
        }

        /// <summary>
        /// Loads the stored entity of the type (or a type below it) with the id; the type need not
        /// be registered by a module, only stored.
        /// </summary>
        /// <exception cref="ObjectNotFoundException">No entity of the type has the id.</exception>
        public static IEntity Load(Type type, object id)
        {
            IEntity result = Adapter.Load(type, ToGuid(id));
            if (result == null)
            {
                throw new ObjectNotFoundException(id);
            }
            return result;
        }

        public static bool Exists<T>(object id) where T : IEntity
        {
            Guid guid = ToGuid(id);
            return Query<T>().Any(i => i.ID == guid);
        }

        /// <summary>
        /// True when the store holds entities of type T.
        /// </summary>
        public static bool IsPersistent<T>()
        {
            return Adapter.IsPersistent(typeof(T));
        }

        /// <summary>
        /// The entity type an instance is stored as (a proxy gives the type it stands for).
        /// </summary>
        public static Type GetStoreType(object entity)
        {
            return GetStoreType(entity.GetType());
        }

        public static Type GetStoreType(Type type)
        {
            return Adapter.GetStoreType(type);
        }

        /// <summary>
        /// Begins a unit of work on the current adapter: saves are held until Flush or Rollback.
        /// </summary>
        public static void BeginTransaction()
        {
            Adapter.IsEager = false;
        }

        /// <summary>
        /// Writes the held changes of the current unit of work to the store and ends it.
        /// </summary>
        public static void Flush()
        {
            Adapter.Flush();
        }

        /// <summary>
        /// Drops the held changes of the current unit of work and ends it.
        /// </summary>
        public static void Rollback()
        {
            Adapter.Rollback();
        }

        /// <summary>
        /// Runs the entity's IValidatable checks for the mode and, unless disabled, those of the
        /// components it holds (values that are IValidatable but no entity of their own).
        /// </summary>
        /// <exception cref="ValidationErrorsException">A check added an error.</exception>
        public static void ValidateAndThrow(object entity, ValidationMode mode, EntityStoreValidationMode validationMode)
        {
            var context = new ValidationContext();
            var validatable = entity as IValidatable;
            if (validatable != null)
            {
                validatable.Validate(mode, context);
            }
            if (validationMode != EntityStoreValidationMode.DisableGlobalChildValidation)
            {
                // A member typed as an entity holds no component, so it is not read (which could load it).
                foreach (var property in entity.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !typeof(IEntity).IsAssignableFrom(p.PropertyType)))
                {
                    var child = property.GetValue(entity, null) as IValidatable;
                    if (child != null && !(child is IEntity))
                    {
                        child.Validate(mode, context);
                    }
                }
            }
            if (context.HasErrors)
            {
                throw new ValidationErrorsException(context);
            }
        }

        /// <summary>
        /// Called by the adapter when a new entity is saved: before-create hook, insert
        /// validation, create hook, the OnInsert of the entity event listeners, then the history row.
        /// </summary>
        public static void RaiseOnCreate(object entity)
        {
            Notify(() =>
            {
                var notify = entity as ICRUDCreateOperationNotify;
                if (notify != null) notify.NotifyBeforeCreate();

                ValidateAndThrow(entity, ValidationMode.Insert, EntityStoreValidationMode.Default);

                if (notify != null) notify.NotifyCreate();

                foreach (var listener in ModelStore.GetEventListeners(GetStoreType(entity)))
                {
                    listener.OnInsert(entity);
                }
                EntityHistory.LogCreate(entity as IEntity);
            });
        }

        /// <summary>
        /// Called by the adapter when a changed entity is written: before-update hook, update
        /// validation, update hook, the OnUpdate of the entity event listeners, then a history row
        /// per changed property.
        /// </summary>
        public static void RaiseOnUpdate(object entity, UpdateChangeContext context)
        {
            Notify(() =>
            {
                var notify = entity as ICRUDUpdateOperationNotify;
                if (notify != null) notify.NotifyBeforeUpdate();

                ValidateAndThrow(entity, ValidationMode.Update, EntityStoreValidationMode.Default);

                if (notify != null) notify.NotifyUpdate(context);

                foreach (var listener in ModelStore.GetEventListeners(GetStoreType(entity)))
                {
                    listener.OnUpdate(entity, context);
                }
                foreach (var change in context.Changes)
                {
                    EntityHistory.LogChange(entity as IEntity, change.PropertyName, change.OldValue, change.NewValue);
                }
            });
        }

        /// <summary>
        /// Called by the adapter when an entity is deleted (after its delete validation):
        /// before-delete hooks of the entity and the listeners, the delete hooks, then the history row.
        /// </summary>
        public static void RaiseOnDelete(object entity)
        {
            Notify(() =>
            {
                var notify = entity as ICRUDDeleteOperationNotify;
                var listeners = ModelStore.GetEventListeners(GetStoreType(entity)).ToList();

                if (notify != null) notify.NotifyBeforeDelete();
                foreach (var listener in listeners)
                {
                    listener.OnBeforeDelete(entity);
                }

                if (notify != null) notify.NotifyDelete();
                foreach (var listener in listeners)
                {
                    listener.OnDelete(entity);
                }
                EntityHistory.LogDelete(entity as IEntity);
            });
        }

        [ThreadStatic]
        static int _notifying;

        /// <summary>
        /// True while the adapter runs the notifications of one of its operations (RaiseOnCreate,
        /// RaiseOnUpdate, RaiseOnDelete): the unit of work is being written and can't be flushed.
        /// </summary>
        internal static bool IsNotifying
        {
            get { return _notifying > 0; }
        }

        private static void Notify(Action raise)
        {
            _notifying++;
            try
            {
                raise();
            }
            finally
            {
                _notifying--;
            }
        }

        /// <summary>
        /// A new adapter of the configured type: a unit of work apart from the request's.
        /// </summary>
        internal static IAdapter CreateAdapter()
        {
            return (IAdapter)Activator.CreateInstance(Application.Configuration.EntityStore.Adapter.Type);
        }

        private static Guid ToGuid(object id)
        {
            if (id is Guid) return (Guid)id;
            if (id == null) throw new ObjectNotFoundException(id);
            return new Guid(id.ToString());
        }
    }
}
