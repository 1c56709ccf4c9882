using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using NHibernate.Type;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    /// <summary>
    /// Session interceptor
    /// </summary>
    class NHibernateSessionInterceptor : global::NHibernate.IInterceptor
    {
        internal NHibernateSessionInterceptor()
        {
        }

        #region IDatastoreSessionInterceptor Members

        private List<Object> _validated = new List<object>();

        #endregion

        #region IInterceptor Members

        public void AfterTransactionBegin(global::NHibernate.ITransaction tx)
        {
        }

        public void AfterTransactionCompletion(global::NHibernate.ITransaction tx)
        {
        }

        public void BeforeTransactionCompletion(global::NHibernate.ITransaction tx)
        {
            //We cannot do transaction completion for domain neutral NHibernate
        }

        public int[] FindDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, global::NHibernate.Type.IType[] types)
        {
            return null;
        }

        public object Instantiate(Type type, object id)
        {
            return null;
        }

        public object IsUnsaved(object entity)
        {
            return null;
        }
        
        public void OnDelete(object entity, object id, object[] state, string[] propertyNames, global::NHibernate.Type.IType[] types)
        {
            // Validation runs before the delete notification, so a validation failure stops the
            // delete before listeners hear about it.
            EntityStore.ValidateAndThrow(entity, ValidationMode.Delete, EntityStoreValidationMode.DisableGlobalChildValidation);

            EntityStore.RaiseOnDelete(entity);
        }

        public bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, global::NHibernate.Type.IType[] types)
        {
            // The change list is built only for entities that want update notifications; other
            // entities skip to refreshing the state.
            if ( entity is ICRUDUpdateOperationNotify )
            {
                var chgCtx = new UpdateChangeContext();
                chgCtx.Changes = new List<UpdateChangeContext.Operation>();

                for ( int i = 0; i < propertyNames.Length; i++ )
                {
                    var propName = propertyNames[i];
                    object prevVal = null;
                    // The previous state may be null for a detached entity, in which case every
                    // non-null value counts as changed.
                    if ( previousState != null ) prevVal = previousState[i];
                    object curVal = currentState[i];
                    if ( !( curVal is IEntity ) )
                    {
                        if ( !Object.Equals( prevVal, curVal ) )
                        {
                            var op = new UpdateChangeContext.Operation();
                            op.PropertyName = propertyNames[i];
                            op.OldValue = prevVal;
                            op.NewValue = curVal;
                            chgCtx.Changes.Add( op );
                        }
                    }
                    else
                    {
                        var entityMapping = MappingStore.GetMapping( entity.GetType() );
                        var m = entityMapping.NavigateTo( propName );
                        // Entity references are reported only when the mapping resolves them to a
                        // Property; other relation kinds are skipped.
                        if ( m is Property )
                        {
                            var isEntityReferenceChanged = !Object.Equals( prevVal, curVal );
                            if (isEntityReferenceChanged == true)
                            {
                                var op = new UpdateChangeContext.Operation();
                                op.PropertyName = propertyNames[i];
                                op.OldValue = prevVal;
                                op.NewValue = curVal;
                                chgCtx.Changes.Add( op );
                            }
                        }
                    }
                }
                EntityStore.RaiseOnUpdate( entity, chgCtx );
            }
            // Copies current property values back into NHibernate's state array so changes made by
            // listeners are written out; returning true tells NHibernate the state was modified.
            updateState(entity, propertyNames, ref currentState, types);
            return true;
        }
        
        public bool OnLoad(object entity, object id, object[] state, string[] propertyNames, global::NHibernate.Type.IType[] types)
        {
            return true;
        }

        void loadState( object entity, string[] propertyNames, ref object[] state )
        {
            Type type = entity.GetType();
            int i = 0;
            foreach ( string key in propertyNames )
            {
                var pInfo = type.GetProperty(key, true);
                if ( pInfo != null )
                {
                    object val = state[i];
                    pInfo.SetValue( entity, val, new object[] { } );
                }
                ++i;
            }
        }

        void updateState( object entity, string[] propertyNames, ref object[] state, global::NHibernate.Type.IType[] types )
        {
            Type type = entity.GetType();
            int i = 0;
            foreach ( string key in propertyNames )
            {
                global::NHibernate.Type.IType t = types[i];
                var pInfo = type.GetProperty( key, true );
                if ( pInfo != null )
                {
                    // Collection slots are skipped because NHibernate tracks collections itself
                    // and replacing them would break that tracking.
                    if ( t.IsCollectionType )
                    {
                        //collection values are left untouched
                    }
                    else
                    {
                        object val = pInfo.GetValue( entity, new object[] { } );
                        state[i] = val;
                    }
                }
                ++i;
            }
        }

        public bool OnSave(object entity, object id, object[] state, string[] propertyNames, global::NHibernate.Type.IType[] types)
        {
            // The create notification runs before the state is copied back, so values set by
            // handlers are included in the insert.
            EntityStore.RaiseOnCreate( entity );
            updateState( entity, propertyNames, ref state, types );
            return true;
        }

        public void PostFlush(System.Collections.ICollection entities)
        {
            if ( entities.Count == 0 ) return;

            // The entities are copied first so that notification handlers cannot change the
            // collection while it is being iterated.
            ArrayList entitiesCopy = new ArrayList( entities );

            //Perform CRUD Notification and on Commited for custom handling of instance
            foreach ( object current in entitiesCopy )
            {
                //Notification on commit
                if ( current is ICRUDOperationsNotify )
                {
                    this.TraceDebug( TraceMessage.InvokingNotifyCommitted, current.GetType(), current );

                    ICRUDOperationsNotify currentObj = current as ICRUDOperationsNotify;
                    currentObj.NotifyCommitted();
                }
            }

            //Empty validated entities
            lock ( _validated )
            {
                _validated.Clear();
            }
        }

        public void PreFlush(System.Collections.ICollection entities)
        {
        }

        #region Unused

        public void SetSession(global::NHibernate.ISession session)
        {
        }

        public object GetEntity(string entityName, object id)
        {
            return null;
        }

        public string GetEntityName(object entity)
        {
            if ( entity == null ) return null;

            // Proxies report their underlying entity name so that NHibernate resolves the right
            // mapping.
            return NHibernateStorageAdapter.GetCorrectType( entity.GetType() ).FullName;
        }

        public object Instantiate(string entityName, object id)
        {
            return null;
        }

        public bool? IsTransient(object entity)
        {
            return null;
        }

        public void OnCollectionRecreate(object collection, object key)
        {
        }

        public void OnCollectionRemove(object collection, object key)
        {
        }

        public void OnCollectionUpdate(object collection, object key)
        {
        }

        public global::NHibernate.SqlCommand.SqlString OnPrepareStatement(global::NHibernate.SqlCommand.SqlString sql)
        {
            return sql;
        }
        #endregion

        #endregion
    }
}
