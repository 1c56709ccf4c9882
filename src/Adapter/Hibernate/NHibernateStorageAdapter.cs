using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using MySqlConnector;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Diagnostics;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Adapter.NHibernate.Linq;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Cfg.Loquacious;
using NHibernate.Collection;
using NHibernate.Collection.Generic;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Engine;
using NHibernate.Linq;
using NHibernate.Proxy;
using NHibernate.Stat;
using NHibernate.Tool.hbm2ddl;
using IInterceptor=NHibernate.IInterceptor;
using Configuration=NHibernate.Cfg.Configuration;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    /// <summary>
    /// Represents a storage adapter for NHibernate
    /// </summary>
    public class NHibernateStorageAdapter : IAdapter, IDisposable, IImplementableAdapter
    {
        /// <summary>
        /// One session factory is shared by every adapter instance in the process; it stays null
        /// until a configuration with a non-empty connection string has been built.
        /// </summary>
        static ISessionFactory _sessionFactory = null;
        
        /// <summary>
        /// Types registered as imports of the last built configuration; Load rejects any type not
        /// in this list.
        /// </summary>
        static List<Type> _knownTypes=new List<Type>();
        /// <summary>
        /// Each adapter owns at most one open session at a time; GetSession opens a new one once
        /// this one is closed.
        /// </summary>
        ISession _session;
        
        static Object _syncLock = new Object();

        /// <summary>
        /// Destructor
        /// </summary>
        ~NHibernateStorageAdapter()
        {
            // Runs on the finalizer thread, so Dispose swallows and traces its own failures rather
            // than throwing there.
            Dispose();
        }

        public bool IsEager { get; set; }

        #region IStorageAdapter Members

        /// <summary>
        /// Locks the Entity
        /// </summary>
        /// <param name="entity"></param>
        public void Lock( IEntity entity )
        {
            ISession session = GetSession();
            // LockMode.None reattaches the detached entity to the session without a database round
            // trip or version check.
            session.Lock( entity, LockMode.None );
        }

        #endregion

        /// <summary>
        /// Initializes the nhiberate framework with persistent types
        /// </summary>
        internal static void Initialize()
        {
            try
            {
                var configuration = NHibernateConfigurationProvider.BuildConfiguration();

                // A null configuration means no connection string is stored yet; the known types
                // and the factory are left untouched.
                if (configuration == null) return;

                // The list is rebuilt from scratch so that types dropped from the mapping are no
                // longer loadable after reinitialization.
                _knownTypes.Clear();

                //For the first configuration there will be just the base types registered. The imports
                //should be defining assemblies
                foreach ( var t in configuration.Imports.Values )
                {
                    // The second argument makes an import that does not resolve to a loaded type
                    // throw instead of adding null.
                    var type = Type.GetType( t.ToString(), true );
                    if ( !_knownTypes.Contains( type ) ) _knownTypes.Add( type );
                }

                if ( Config.Configuration.Exists<StorageAdapterConfiguration>() )
                {
                    var storageConfig = Config.Configuration.Load<StorageAdapterConfiguration>();

                    if (!String.IsNullOrEmpty( storageConfig.ConnectionString ))
                    {
                        // The factory is only replaced when a connection string exists, so a
                        // previously built factory survives an empty setting.
                        _sessionFactory = configuration.BuildSessionFactory();
                    }
                }
            } 
            catch (InstantiationException iex)
            {
                // NHibernate wraps constructor failures twice when they come through reflection;
                // the innermost exception is rethrown so callers see the real cause.
                if (iex.InnerException is System.Reflection.TargetInvocationException)
                {
                    throw iex.InnerException.InnerException;
                }
                throw iex.InnerException;
            } 
        }

        /// <summary>
        /// Gets the shared SessionFactory
        /// </summary>
        public static ISessionFactory SessionFactory
        {
            get
            {
                // Double-checked initialization: the outer test avoids taking the lock on every
                // call, and the inner test stops a second thread from building the factory again.
                if ( _sessionFactory == null )
                lock( _syncLock )
                if ( _sessionFactory == null )
                    Initialize();

                // Can still be null after Initialize when no connection string is configured;
                // GetSession turns that into a ConfigurationException.
                return _sessionFactory;
            }
        }

        #region IImplementableAdapter Members

        void IImplementableAdapter.Implement( string connectionString, bool purge )
        {
            if (purge)
            {
                // Purging happens before schema creation so that the created tables start from an
                // empty database.
                DBFormatter.Purge( connectionString );
            }

            // The configuration is built from the passed connection string rather than the stored
            // one, because the stored setting is only written afterwards.
            var cfg = NHibernateConfigurationProvider.BuildConfiguration(connectionString);
            CreateDatabase( cfg, true );

            var storageConfig = Config.Configuration.Load<StorageAdapterConfiguration>();
            storageConfig.ConnectionString = connectionString;
            storageConfig.Database = Dialect.GetDialect( cfg.Properties ) is MySQLDialect ? "MariaDB" : "SQL2008";
            // The stored version marks which application version the schema was created for;
            // GetStoreInformation parses it back with Version.Parse.
            storageConfig.Version = Application.Version.ToString();
            Config.Configuration.Save( storageConfig );

            //Reinitialize framework as the database has changed.
            _sessionFactory = null;
        }

        /// <summary>
        /// Brings an existing schema up to the current mappings without dropping data, then records
        /// the current application version.
        /// </summary>
        void IImplementableAdapter.Update()
        {
            if ( Config.Configuration.Exists<StorageAdapterConfiguration>() )
            {
                var storageConfig = Config.Configuration.Load<StorageAdapterConfiguration>();
                var connectionString = storageConfig.ConnectionString;

                if (!String.IsNullOrEmpty( storageConfig.ConnectionString ))
                {
                    var cfg = NHibernateConfigurationProvider.BuildConfiguration( connectionString );
                    // MariaDB reports a table of that name in any database on the server; the
                    // update reads the configured database only.
                    if (Dialect.GetDialect( cfg.Properties ) is MySQLDialect)
                        cfg.SetProperty( global::NHibernate.Cfg.Environment.DefaultSchema, DBFormatter.GetDatabaseName( connectionString ) );
                    UpdateDatabase( cfg, true );
                    storageConfig.Version = Application.Version.ToString();
                    Config.Configuration.Save( storageConfig );
                }
                else
                {
                    throw new ConfigurationException( "Connectionstring is not configured" );
                }
            }
            else
            {
                throw new ConfigurationException( "Connectionstring is not configured" );
            }
        }

        private static void CreateDatabase(Configuration cfg, bool attemptRetryOnFail)
        {
            // An empty import list would produce an empty schema, so the export is refused
            // instead.
            if (cfg.Imports.Count == 0) throw new AdapterException( "The current configuration does not contain any entity classes. Format aborted. Please check your assembly settings." );
            try
            {
                var se = new SchemaExport(cfg);
                if ( Application.Configuration.EntityStore.Adapter.Debug )
                {
                    se.SetOutputFile( System.IO.Path.Combine( Application.Configuration.Environment.WorkingDirectory.FullName,
                        String.Format( "nhibernate-schema-{0}.sql", Application.Version ) ) );
                }
                // First argument echoes the script to the console only in debug mode; the second
                // executes it against the database.
                se.Create( Application.Configuration.EntityStore.Adapter.Debug, true );
            }
            catch (HibernateException hex)
            {
                // The retry flag is passed as false, so there is at most one second attempt and no
                // unbounded recursion.
                if (attemptRetryOnFail)
                {
                    //2nd attempt, failures might occurr due to nhibernates create or replace table order...so just one retry
                    CreateDatabase( cfg, false );
                }
                else
                {
                    throw new AdapterException( String.Empty, hex );
                }
            }
        }

        /// <summary>
        /// Same retry rule as CreateDatabase: at most one second attempt, then the failure is
        /// wrapped in an AdapterException.
        /// </summary>
        private static void UpdateDatabase( Configuration cfg, bool attemptRetryOnFail )
        {
            if ( cfg.Imports.Count == 0 ) throw new AdapterException( "The current configuration does not contain any entity classes. Format aborted. Please check your assembly settings." );
            // MariaDB's metadata lists the tables of every database the user can see; naming the
            // database keeps SchemaUpdate to the configured one.
            if ( Dialect.GetDialect( cfg.Properties ) is MySQLDialect )
                cfg.SetProperty( "default_schema", DBFormatter.GetDatabaseName( cfg.GetProperty( "connection.connection_string" ) ) );
            try
            {
                var se = new SchemaUpdate( cfg );
                // Executes the update directly against the database without echoing the script to
                // the console.
                se.Execute( false, true );
            }
            catch ( HibernateException hex )
            {
                if ( attemptRetryOnFail )
                {
                    //2nd attempt, failures might occurr due to nhibernates create or replace table order...so just one retry
                    UpdateDatabase( cfg, false );
                }
                else
                {
                    throw new AdapterException( String.Empty, hex );
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the correct type by evaluating if the type is a proxy
        /// and return the unproxied base type
        /// </summary>
        /// <param name="t">Type to extract</param>
        /// <returns>Unproxied type</returns>
        internal static Type GetCorrectType(Type t)
        {
            var unproxiedType = t;
            if ( typeof( INHibernateProxy ).IsAssignableFrom( t ) )
            {
                // A proxy class derives directly from the mapped entity class, so its base type is
                // the real entity type.
                unproxiedType = t.BaseType;
            }
            return unproxiedType;
        }

        /// <summary>
        /// Gets the active ISession
        /// </summary>
        /// <returns></returns>
        protected ISession GetSession()
        {
            // A closed or never-opened session is replaced, so a new unit of work starts after
            // Flush, Rollback or Dispose.
            if ( ! IsActive )
            {
                if ( SessionFactory == null )
                    throw new ConfigurationException(
                        "Nhibernate storage adapter is not yet configured, please configure NHibernate first." );

                _session = SessionFactory.OpenSession();
                // FlushMode.Never means nothing is written until Flush is called explicitly, or
                // automatically in eager mode.
                _session.FlushMode = FlushMode.Never;
            }

            return _session;
        }


        /// <summary>
        /// Gets a value indicating, if the actual storage adapter instance
        /// is already in use 
        /// </summary>
        /// <remarks>in use means, that a target store was already accessed an a data container was opened on the store
        /// a data container must not be opened twice on same storage adapter</remarks>
        public bool IsActive
        {
            get
            {
                if ( _session == null ) return false;
                return _session.IsOpen;
            }
        }

        #region IStorageAdapter Members

        /// <summary>
        /// Disposingring method for safely closing underlying
        /// data container
        /// </summary>
        public void Dispose()
        {
            try
            {
                if ( _session != null )
                {
                    if (_session.IsOpen)
                    {
                        // An open session is closed before being disposed; any failure is only
                        // traced so that the finalizer path cannot throw.
                        _session.Close();
                    }
                    _session.Dispose();
                }
            }
            catch (Exception ex)
            {
                this.TraceWarning(ex.Message);
            }
        }

        /// <summary>
        /// Maps SQL Server and MariaDB error numbers to framework exceptions; non-SQL ADO failures
        /// are reported by their inner exception.
        /// </summary>
        private static Exception GetFoundationDBException( ADOException ex )
        {
            if ( ex.InnerException is SqlException || ex.InnerException is MySqlException )
            {
                var number = ex.InnerException is SqlException ? ((SqlException)ex.InnerException).Number : ((MySqlException)ex.InnerException).Number;
                switch ((SqlExceptionTypes)number)
                {
                        //contraint violation
                    case (SqlExceptionTypes.ForeignKeyContraintViolation):
                    case (SqlExceptionTypes.MariaDbForeignKeyParentViolation):
                    case (SqlExceptionTypes.MariaDbForeignKeyChildViolation):
                        return new ForeignKeyContraintException( ex.InnerException );

                        //create_or_replace violation
                        //this may happen due to table dependencies. Just retry it as this happens mostly
                        //when creating database
                    case (SqlExceptionTypes.ObjectCreationViolation):
                    case (SqlExceptionTypes.MariaDbObjectCreationViolation):
                        return new DataStoreOutdatedException( SqlExceptionTypes.ObjectCreationViolation,
                                                                  ex.InnerException );
                        //table not found failure
                    case (SqlExceptionTypes.TableNotFoundViolation):
                    case (SqlExceptionTypes.MariaDbTableNotFoundViolation):
                        return new DataStoreOutdatedException( SqlExceptionTypes.TableNotFoundViolation,
                                                                  ex.InnerException );

                    default:
                        // Unrecognized SQL errors are returned as the original ADOException,
                        // keeping the wrapped SqlException as its inner exception.
                        return ex;
                }
            }
            return ex.InnerException;
        }


        /// <summary>
        /// Returns the implementing type withwhich the actual type of the parameter is stored 
        /// </summary>
        /// <param name="entityType">
        /// Type of the entitiy for reading mappings from
        /// </param>
        /// <returns>
        /// type with which the parameter entity is stored
        /// </returns>
        public Type GetStoreType(Type entityType)
        {
            if ( entityType == null ) throw new ArgumentNullException( "entityType" );

            // Query results enumerated lazily by NHibernate are reported as plain IEnumerable
            // instead of their internal type.
            if (entityType.Equals(typeof(global::NHibernate.Impl.EnumerableImpl)))
                return typeof(IEnumerable);

            return GetCorrectType(entityType);
        }

        /// <summary>
        /// Discards the active session
        /// </summary>
        public void Rollback()
        {
            Rollback( _session );
        }


        private void Rollback( ISession session )
        {
            if ( IsActive )
            {
                // Clearing first drops all pending changes, so nothing reaches the database when
                // the session is disposed.
                _session.Clear();
                _session.Dispose();
            }
        }

        /// <summary>
        /// Commits the currently active transaction
        /// </summary>
        public void Flush()
        {
            Flush( _session );
        }

        /// <summary>
        /// Ends the unit of work: writes pending changes, then closes the session so the next
        /// GetSession opens a fresh one. A session already closed (by a Flush, Rollback or Dispose)
        /// has nothing left to write.
        /// </summary>
        private void Flush( ISession session )
        {
            if ( session == null || ! session.IsOpen ) return;
            try
            {
                // One database transaction: a flush that fails leaves nothing of the unit of work.
                using ( var transaction = session.BeginTransaction() )
                {
                    // Detached entities saved in this unit (directly or by cascade) have no loaded state;
                    // NHibernate doesn't reattach the unloaded proxies in their <any> references, so they
                    // are tied to this session here, where the flush (and history) reads them.
                    var context = session.GetSessionImplementation().PersistenceContext;
                    foreach ( DictionaryEntry pair in context.EntityEntries )
                    {
                        var entry = (EntityEntry) pair.Value;
                        if ( entry.LoadedState != null ) continue;
                        foreach ( var proxy in entry.Persister.GetPropertyValues( pair.Key ).OfType<INHibernateProxy>() )
                            context.ReassociateIfUninitializedProxy( proxy );
                    }
                    session.Flush();
                    transaction.Commit();
                }
            }
            catch ( ADOException hex )
            {
                // The session never flushes by itself, so constraint violations surface here.
                throw GetFoundationDBException( hex );
            }
            session.Close();
            session.Dispose();
        }

        /// <summary>
        /// Workaround for NHibernate when persisting NEW ILists, since NH always seems to cast the type to an NH collection.
        /// Replaces non persistent collections with persistent generic lists.
        /// </summary>
        /// <param name="item"></param>
        private void FixIListOnNewObjects( IEntity item )
        {
            // Converts plain collections on a new entity into PersistentGenericList bound to this
            // session; inverse and non-persistent relations are skipped.
            var sessionImplementor = GetSession().GetSessionImplementation();
            var mapping = item.GetType().GetMapping();
            foreach ( Relation r in mapping.Relations )
            {
                if ( r is RelatedCollection && r.IsPersistent && !( r.IsInverse ) )
                {
                    var coll = r.GetValue( item ) as IEnumerable;
                    if ( !( coll is IPersistentCollection ) )
                    {
                        var listtype =
                            typeof( PersistentGenericList<> ).MakeGenericType( r.ContentType );
                        var persistentList = Activator.CreateInstance( listtype, sessionImplementor ) as IList;

                        // Items are copied in their original order; a null collection would throw
                        // here.
                        foreach ( var act in coll )
                            persistentList.Add( act );

                        r.SetValue( item, persistentList );
                    }
                }
            }
        }

        /// <summary>
        /// Persists the parameter object
        /// </summary>
        /// <param name="Object">Object to persist</param>
        /// <returns>An identifier for persited instance</returns>
        public Object Save( IEntity Object )
        {
            ISession s = null;
            try
            {
                s = GetSession();

                // SaveOrUpdate inserts transient entities and updates detached ones; the returned
                // ID is read from the entity after saving.
                s.SaveOrUpdate( Object );

                return Object.ID;
            }
            catch ( ADOException hex )
            {
                throw GetFoundationDBException( hex );
            }
            finally
            {
                // In eager mode every call is its own unit of work and the session is flushed and
                // closed even when the call failed.
                FlushIfEager( s );
            }
        }

        private void FlushIfEager( ISession session )
        {
            if ( IsEager )  Flush( session );
        }

/// <summary>
        /// Inserts the parameter object
        /// </summary>
        /// <param name="Object">Object to persist</param>
        /// <returns>An identifier for persited instance</returns>
        public Object Insert( IEntity Object )
        {
            ISession s = GetSession();
            try
            {
                // Save always schedules an insert, unlike SaveOrUpdate; the entity's ID is
                // returned rather than the identifier NHibernate hands back.
                s.Save( Object );
                return Object.ID;
            }
            catch ( ADOException hex )
            {
                throw GetFoundationDBException( hex );
            }
            finally
            {
                FlushIfEager( s );
            }
        }

        public void Refresh( IEntity instance )
        {
            ISession s = null;
            try
            {
                s = GetSession();
                s.Refresh( instance );

                // In eager mode a proxy is replaced by the real object before the session is
                // closed, so lazy access does not fail afterwards.
                if ( IsEager ) Initialize( instance );
            }
            catch ( ADOException hex )
            {
                throw GetFoundationDBException( hex );
            }
            finally
            {
                FlushIfEager( s );
            }
        }

        /// <summary>
        /// Deletes the passed object instance
        /// </summary>
        /// <param name="entity">Object instance to delete</param>
        /// <returns></returns>
        public int Delete( IEntity entity )
        {
            ISession session = GetSession();
            try
            {
                session.Delete( entity );
                // Always reports one affected row because the delete is only scheduled here; it
                // reaches the database when the session is flushed.
                return 1;
            }
            catch ( ADOException hex )
            {
                throw GetFoundationDBException( hex );
            }
            finally
            {
                FlushIfEager( session );
            }
        }

        public object Initialize( object entity )
        {
            if ( entity is INHibernateProxy )
            {
                // Replaces a proxy with the underlying loaded object and attaches it to the
                // current session; anything other than a proxy is returned unchanged.
                return GetSession().GetSessionImplementation().PersistenceContext.UnproxyAndReassociate( entity );
            }

            return entity;
        }

        /// <summary>
        /// Loads a instance of object with the passed identifier from the store
        /// </summary>
        /// <typeparam name="T">Type of entity</typeparam>
        /// <param name="Identifier">Identifier for finding the object</param>
        /// <returns>
        /// Object identified with the parameter identifier
        /// </returns>
        /// <remarks>uses only identifying property</remarks>
        public T Load<T>( Object Identifier ) where T:IEntity
        {
            var type = typeof(T);
            return (T)Load(type, Identifier);
        }

        private bool IsKnownType(Type t)
        {
            return _knownTypes.Contains(t);
        }


        public bool IsPersistent(Type t)
        {
            // The known types are read when the session factory is built; without one (no
            // connection string) nothing is persistent.
            return SessionFactory != null && IsKnownType(t);
        } 

        /// <summary>
        /// Loads a instance of object with the passed identifier from the store
        /// </summary>
        /// <param name="returnType">Type to return</param>
        /// <param name="Identifier">Identifier(aka for NHIbernate this is the ID) for finding the object</param>
        /// <returns>
        /// Object identified with the parameter identifier
        /// </returns>
        /// <remarks>uses only identifying property</remarks>
        public IEntity Load( Type returnType, Object Identifier )
        {
            IEntity returnValue = null;
            ISession s = GetSession();
            try
            {
                // Checked before querying so that an unmapped type fails with a clear message
                // instead of an NHibernate mapping error.
                if ( !IsKnownType(returnType) )
                {
                    throw new AdapterException( string.Format( "Type '{0}' is not known. Cannot load entity.", returnType ) );
                }
                // Get returns null when no row matches the identifier, and that null is passed
                // back to the caller.
                returnValue = (IEntity)s.Get( returnType, Identifier );

                if ( IsEager )
                    returnValue = Initialize( returnValue) as IEntity;

                return returnValue;
            }
            catch ( ADOException hex )
            {
                throw GetFoundationDBException( hex );
            }
            finally
            {
                FlushIfEager( s );
            }
        }

        /// <summary>
        /// Queries the store and returns all items of the parameter type
        /// </summary>
        /// <param name="t">Type of the root entity to query</param>
        /// <returns>
        /// A queryable for further refinement or enumeration
        /// </returns>
        public IQueryable Query( Type t, bool cacheable )
        {
            // The queryable is bound to this adapter's session, so it must be enumerated before
            // the session is flushed or closed.
            var queryType = typeof ( NhQueryable<> ).MakeGenericType( t );

            ISession s = GetSession();
            var query = (IQueryable)Activator.CreateInstance( queryType, s );

            //Makes query to be processed by Nhibernates 2nd level cache
            if ( cacheable )
            {
                // Cacheable takes effect only when the query cache is enabled in the
                // configuration.
                var cacheQueryMethodDef = typeof ( LinqExtensionMethods ).GetMethod( "Cacheable" ).MakeGenericMethod( t );
                query = (IQueryable)cacheQueryMethodDef.Invoke( null, new object[] {query} );
            }

            return query;
        }

        /// <summary>
        /// Gets a value indicating if the store is configured
        /// so a connection can be established
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                if(Config.Configuration.Exists<StorageAdapterConfiguration>() == false)
                    return false;
                
                var s = Config.Configuration.Load<StorageAdapterConfiguration>();
                // Requires both a stored connection string and an existing database on the server.
                return !String.IsNullOrEmpty(s.ConnectionString) && DBFormatter.DatabaseExists(s.ConnectionString);
            }
        }

        /// <summary>
        /// Gets information about the underlying store
        /// such as server, database name, provider specific version etc
        /// </summary>
        public StoreInformation GetStoreInformation()
        {
            StoreInformation information = new StoreInformation();
            if(Config.Configuration.Exists<StorageAdapterConfiguration>())
            {
                var s = Config.Configuration.Load<StorageAdapterConfiguration>();
                information.Server = DBFormatter.GetServer(s.ConnectionString);
                information.StoreName = DBFormatter.GetDatabaseName(s.ConnectionString);
                // Version.Parse throws if the stored version is empty or malformed.
                information.Version = Version.Parse(s.Version);
            }
            return information;
        }
        #endregion

    }
}
