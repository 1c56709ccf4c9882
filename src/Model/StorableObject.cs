using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Resources;
using CALRIBEX.TELRARA.Security;
using System;
using System.Data.Linq;
using System.Runtime.Serialization;

namespace CALRIBEX.TELRARA.Model {
    /// <summary>
    /// Represent the base class for all entities.
    /// </summary>
    /// <remarks>
    /// An entity must inherit from this class, provide a unique identifier and support various CRUD operations.
    /// </remarks>
    [Serializable, DataContract( Namespace = "http://schemas.example/telrara" )]
    [KnownEntity( typeof( IEntity ) ), ModelContextImport]
    public abstract class StorableObject : IEntity,
        INavigatable, IValidatable, IComparable,
        ICRUDOperationsNotify,
        ICRUDDeleteOperationNotify, ICRUDLoadOperationNotify,
        ICRUDUpdateOperationNotify, ICRUDCreateOperationNotify {
        /// <summary>
        /// Every instance starts stamped with the UTC time of construction until CreatedDate is
        /// assigned.
        /// </summary>
        private DateTime _createdDate = DateTime.UtcNow;

        /// <summary>
        /// Initializes a new instance of the <see cref="StorableObject" /> class.
        /// </summary>
        protected StorableObject() { }

        /// <summary>
        /// Will set the default invariance for the entity instance.
        /// </summary>
        /// <remarks>
        /// The following SHOULD be set; StatusObject, Title, Order.<br/>
        /// The following should be set if available; LastSavedDate, PostedDate.
        /// </remarks>
        public virtual void SetDefaultValues() { }

        /// <summary>
        /// Gets the id for this instance to be used when building parameters for navigation.
        /// </summary>
        /// <returns>
        /// Returns the id of the instance.
        /// </returns>
        public virtual Guid GetNavigateID() {
            // Navigation uses ID unless a subclass overrides this, so an unsaved instance yields
            // Guid.Empty.
            return ID;
        }

        /// <summary>
        /// Determines if there is an entity that exists mapping to the id provided.
        /// </summary>
        /// <param name="id">The id of the entity to look for.</param>
        /// <returns>
        /// Returns <c>true</c> if there is an entity that exists mapping to the id; otherwise <c>false</c>.
        /// </returns>
        public static bool Exists( object id ) {
            // This always queries with StorableObject as the type argument, whichever subclass
            // name it is called through.
            return EntityStore.Exists<StorableObject>( id );
        }

        /// <summary>
        /// Gets or sets the unique identifier for this instance.
        /// </summary>
        public virtual Guid ID {
            get;
            set;
        }

        /// <summary>
        /// Gets the date this instance was last saved.
        /// </summary>
        /// <remarks>
        /// This property will not save data, but rather provide it in a read-only fashion to be <br />
        /// displayed to users. It indicates when it was last changed as saved to the data store.
        /// </remarks>
        [AvailablePermission( AuthorizationLevel.Select | AuthorizationLevel.Query )]
        [NonSerializable, PropertyContext( "DateTime" )]
        public virtual DateTime? LastSavedDate {
            get;
            set;
        }

        /// <summary>
        /// Gets the date this instance was created.
        /// </summary>
        /// <remarks>
        /// This property will not save data, but rather provide it in a read-only fashion to be <br />
        /// displayed to users. It indicates when it was created.
        /// </remarks>
        [AvailablePermission( AuthorizationLevel.Select | AuthorizationLevel.Query )]
        [NonSerializable, PropertyContext( "DateTime" )]
        public virtual DateTime CreatedDate {
            get {
                return _createdDate;
            }
            set {
                _createdDate = value;
            }
        }

        /// <summary>
        /// Only Insert, Delete and Update are routed to a hook. Any other mode value does nothing,
        /// so no validation runs for it.
        /// </summary>
        void IValidatable.Validate( ValidationMode action, ValidationContext context ) {
            switch( action ) {
                case ValidationMode.Insert:
                    ValidateInsert( context );
                    break;
                case ValidationMode.Delete:
                    ValidateDelete( context );
                    break;
                case ValidationMode.Update:
                    ValidateUpdate( context );
                    break;
            }
        }

        /// <summary>
        /// Validates the insert process.
        /// </summary>
        /// <param name="context">The context.</param>
        protected virtual void ValidateInsert( ValidationContext context ) {

        }

        /// <summary>
        /// Validates the update process.
        /// </summary>
        /// <param name="context">The context.</param>
        protected virtual void ValidateUpdate( ValidationContext context ) {

        }

        /// <summary>
        /// Validates the delete process.
        /// </summary>
        /// <param name="context">The context.</param>
        protected virtual void ValidateDelete( ValidationContext context ) {

        }

        /// <summary>
        /// Gets a value that indicates whether the instance id has been assigned or not.
        /// </summary>
        /// <remarks>
        /// This property is calculated based on the value that is assigned to the instance identifier.<br />
        /// If the identifier is assigned a value of <see cref="Guid.Empty" />, then the value of this <br />
        /// <br />property result in <c>false</c>; otherwise the property will result in <c>true</c>.
        /// </remarks>
        [NonSerializable]
        protected bool IsSaved {
            get {
                // Guid.Empty counts as "not yet assigned". Any other ID, even one set by hand
                // before a save, makes this true.
                if( ( ID == Guid.Empty ) ) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Serves as a hash function for this instance. The method uses the complete compound values of the instance.
        /// </summary>
        /// <returns>
        /// A hash value as an integer for this instance, calculated from this instance compound values.
        /// </returns>
        public override int GetHashCode() {
            // The hash covers ID and CreatedDate. LastSavedDate is left out because NotifyUpdate
            // resets it on every save.
            string buffer = String.Format( "{0}${1}", ID, CreatedDate );
            return buffer.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to test against.</param>
        /// <returns>
        /// <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals( object obj ) {
            // Equality is decided only by the hashes of the formatted strings. Two instances with
            // the same ID but different CreatedDate values are therefore unequal.
            StorableObject so = obj as StorableObject;

            if( so == null ) {
                return false;
            }

            int hash1 = this.GetHashCode();
            int hash2 = so.GetHashCode();

            return object.Equals( hash1, hash2 );
        }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="obj">An instance to compare to.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared.
        /// The method will utilize the CreatedDate to return the proper value.
        /// </returns>
        public virtual int CompareTo( object obj ) {
            // Ordering is by CreatedDate alone. A null or a non-StorableObject argument always
            // yields -1.
            if( obj is StorableObject ) {
                StorableObject so = obj as StorableObject;
                return this.CreatedDate.CompareTo( so.CreatedDate );
            } else {
                return -1;
            }
        }

        /// <summary>
        /// Unlike the other notifications, exceptions from OnCreating propagate here without being
        /// wrapped.
        /// </summary>
        void ICRUDCreateOperationNotify.NotifyCreate() {
            OnCreating();
        }

        /// <summary>
        /// Called when the entity is being saved for update.
        /// </summary>
        /// <param name="context">The context.</param>
        protected virtual void OnSaving( UpdateChangeContext context ) { }

        /// <summary>
        /// Called when the entity has been loaded from the data store and SHOULD be called to notify the entity after database load.
        /// </summary>
        /// <remarks>
        /// The purpose of this method is to allow the entity to perform any post activation of the data <br/>
        /// customers have requested such as performing data caching, mathematical calculations, etc.
        /// </remarks>
        protected virtual void OnLoaded() { }

        /// <summary>
        /// Called when the entity is being created and SHOULD be called to notify the entity about create.
        /// </summary>
        public virtual void OnCreating() { }

        /// <summary>
        /// Called when the entity is being deleted.
        /// </summary>
        protected virtual void OnDeleting() { }

        private EntityOperationEventArgs CreateEventArgs() {
            // A fresh argument object is built for each raise, so handlers never share one
            // instance across operations.
            return new EntityOperationEventArgs( this );
        }

        /// <summary>
        /// Occurs when the instance is being updated.
        /// </summary>
        public virtual event EntityOperationEventHandler Saving;

        /// <summary>
        /// Occurs when the instance is being deleted.
        /// </summary>
        public virtual event EntityOperationEventHandler Deleting;

        /// <summary>
        /// Occurs when the instance has been loaded.
        /// </summary>
        public virtual event EntityOperationEventHandler Loaded;

        void ICRUDDeleteOperationNotify.NotifyBeforeDelete() {
            // A ModelException passes through unchanged. Any other exception is wrapped in
            // CRUDActionNotifyFailedException with the entity type, so callers see one failure
            // type. The other notify methods below follow the same pattern.
            try {
                OnBeforeDelete();
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionDeleteFailed, GetType().Name ), x );
            }
        }

        void ICRUDUpdateOperationNotify.NotifyBeforeUpdate() {
            try {
                OnBeforeUpdate();
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionBeforeSaveFailed, GetType().Name ), x );
            }
        }

        void ICRUDCreateOperationNotify.NotifyBeforeCreate() {
            try {
                OnBeforeCreate();
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionBeforeInsertFailed, GetType().Name ), x );
            }
        }

        /// <summary>
        /// This method is called by the persistance layer before attempting to delete the instance.
        /// </summary>
        protected virtual void OnBeforeDelete() { }

        /// <summary>
        /// This method is called by the persistance layer before attempting to create a new instance.
        /// </summary>
        protected virtual void OnBeforeCreate() { }

        /// <summary>
        /// This method is called by the persistance layer before attempting to save changes to the instance.
        /// </summary>
        protected virtual void OnBeforeUpdate() { }

        void ICRUDDeleteOperationNotify.NotifyDelete() {
            try {
                // The OnDeleting override runs before the Deleting handlers. If it throws, the
                // handlers are not raised. This uses the same delete message as
                // NotifyBeforeDelete.
                OnDeleting();

                EntityOperationEventArgs args = CreateEventArgs();
                if( Deleting != null ) { Deleting( this, args ); }
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionDeleteFailed, GetType().Name ), x );
            }
        }

        void ICRUDLoadOperationNotify.NotifyLoad() {
            try {
                // The OnLoaded override runs first. Loaded handlers are raised only if it returns
                // without throwing.
                OnLoaded();

                EntityOperationEventArgs args = CreateEventArgs();
                if( Loaded != null ) { Loaded( this, args ); }
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionLoadFailed, GetType().Name ), x );
            }
        }

        void ICRUDUpdateOperationNotify.NotifyUpdate( UpdateChangeContext context ) {
            try {
                // Steps run in this order: override, then handlers, then the timestamp. A failure
                // in either of the first two leaves LastSavedDate unchanged.
                this.OnSaving( context );

                EntityOperationEventArgs args = CreateEventArgs();
                if( Saving != null ) { Saving( this, args ); }

                // This stamps local time, while CreatedDate starts from UtcNow.
                LastSavedDate = DateTime.Now;
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionSaveFailed, GetType().Name ), x );
            }
        }

        /// <summary>
        /// The boolean returned by OnCommitted is discarded here.
        /// </summary>
        void ICRUDOperationsNotify.NotifyCommitted() {
            try {
                OnCommitted();
            } catch( ModelException e ) {
                throw e;
            } catch( Exception x ) {
                throw new CRUDActionNotifyFailedException( GetType(), String.Format( ExceptionMessage.CRUDActionCommitFailed, GetType().Name ), x );
            }
        }

        /// <summary>
        /// This method is called by the persistance layer after the instance was saved.
        /// </summary>
        protected virtual bool OnCommitted() {
            return false;
        }

        /// <summary>
        /// This method is called by the persistance layer after the instance properol was opened.
        /// </summary>
        protected virtual void OnOpened() { }

        /// <summary>
        /// No wrapping here, so exceptions from OnOpened reach the caller as thrown.
        /// </summary>
        void ICRUDOperationsNotify.NotifyOpened() {
            this.OnOpened();
        }

        /// <summary>
        /// Gets or sets the order in which this instance will be displayed.
        /// </summary>
        /// <remarks>
        /// This property is used automatically to sort results by natural order when <br/>
        /// a custom sort critera is not applied to the data store query. Since this is <br/>
        /// not a visible property, it can be used to heirarchally order instances.
        /// </remarks>
        [AvailablePermission( AuthorizationLevel.None )]
        public virtual Int64 Index {
            // This is a 64-bit signed value used for natural ordering when no sort is given.
            // Nothing here checks it for uniqueness.
            get;
            set;
        }
    }
}
