using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Adapter.NHibernate.Linq;
using NHibernate;
using NHibernate.Cache;
using NHibernate.Cfg;
using NHibernate.Cfg.Loquacious;
using NHibernate.Dialect;
using NHibernate.Dialect.Function;
using NHibernate.Mapping;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    class NHibernateConfigurationProvider
    {
        /// <summary>
        /// Builds a configuration for an explicit connection string, used before that string has
        /// been stored.
        /// </summary>
        public static Configuration BuildConfiguration(string connectionString)
        {
            var configuration = Application.Configuration;
            var cfg = BuildDefaultConfig( configuration, connectionString );

            if ( cfg == null ) return null;

            //Appends the mapping files embedded in the mapping store's assemblies
            AppendAssemblyMappings( cfg, configuration );

            //Appends mapping files from assemblies declared as persistent
            AppendDeclarativeConfiguration( cfg, configuration );

            return cfg;
        }

        /// <summary>
        /// Builds the configuration for the default site.
        /// </summary>
        /// <returns></returns>
        public static Configuration BuildConfiguration()
        {
            var configuration = Application.Configuration;
            var cfg = BuildDefaultConfig(configuration);

            if (cfg == null) return null;

            //Appends the mapping files embedded in the mapping store's assemblies
            AppendAssemblyMappings( cfg, configuration );

            //Appends mapping files from assemblies declared as persistent
            AppendDeclarativeConfiguration( cfg, configuration );

            return cfg;
        }


        private static Configuration BuildDefaultConfig(Config.ApplicationConfiguration configuration)
        {
            if ( Config.Configuration.Exists<Config.StorageAdapterConfiguration>() )
            {
                var def = Config.Configuration.Load<Config.StorageAdapterConfiguration>();

                if (!String.IsNullOrEmpty(def.ConnectionString))
                {
                    return BuildDefaultConfig(configuration, def.ConnectionString);
                }
            }
            return null;
        }

        

        private static Configuration BuildDefaultConfig( Config.ApplicationConfiguration configuration, string connectionString)
        {
            var cfg = new Configuration();

            //Use Datastore interceptor in order to get support
            //notify on pre delete and committed operations            
            cfg.Interceptor = new NHibernateSessionInterceptor();

            //Use extended linq2hql generators registry
            cfg.LinqToHqlGeneratorsRegistry<ExtendedLinqToHqlGeneratorsRegistry>();

            // The cache provider, the query cache and the expiry are all set from the same adapter
            // settings, so caching is either fully on or fully off.
            if ( Application.Configuration.EntityStore.Adapter.Cache )
            {
                cfg.Cache( i => i.Provider<HashtableCacheProvider>() );
                cfg.Cache( i => i.UseQueryCache = true );
                cfg.SessionFactory().Caching
                    .WithDefaultExpiration( Application.Configuration.EntityStore.Adapter.CacheTimeout );

                cfg.SessionFactory().Caching.Through<HashtableCacheProvider>()
                    .WithDefaultExpiration( Application.Configuration.EntityStore.Adapter
                                                .CacheTimeout );
            }

            // An application's own hibernate-configuration section takes precedence over the
            // embedded default configuration.
            var section = System.Configuration.ConfigurationManager.GetSection("hibernate-configuration");
            if (section != null)
            {
                cfg.Configure();
            }
            else
            {
                using (var s = MemberInfoExtensionHelper.GetEmbeddedResource(typeof(NHibernateStorageAdapter).Assembly,
                         "Adapter/NHibernate/configuration.xml"))
                {
                    using (var r = XmlReader.Create(s))
                        cfg.Configure(r);
                }
            }

            // The dialects register rand without arguments, but the Random generator passes a seed.
            cfg.AddSqlFunction("rand", new StandardSQLFunction("rand", NHibernateUtil.Double));

            // Use provided connection configuration
            cfg.SetProperty("connection.provider", "NHibernate.Connection.DriverConnectionProvider");
            cfg.Properties["connection.connection_string"] = connectionString;

            if ( Application.Configuration.EntityStore.Adapter.Debug )
            {
                cfg.SetProperty( "show_sql", bool.TrueString );
            } else {
                cfg.SetProperty( "show_sql", bool.FalseString );
            }

            return cfg;
        }

        /// <summary>
        /// Persistent classes are identified by attribute-based marking.
        /// </summary>
        private static IPersistentPattern GetPersistPattern()
        {
            return new PersistStateAttributePattern();
        }


        private static void AppendDeclarativeConfiguration(Configuration hibernateConfiguration,
                                                               Config.ApplicationConfiguration configuration)
        {
            IPersistentPattern persistentPattern = GetPersistPattern();
            var cw = new HbmClassWriter( hibernateConfiguration, persistentPattern );
            cw.AddMappingStore();
            cw.Write();
        }

        /// <summary>
        /// Append mapping stores
        /// </summary>
        /// <param name="hibernateConfiguration"></param>
        /// <param name="configuration"></param>
        private static void AppendAssemblyMappings(Configuration hibernateConfiguration, Config.ApplicationConfiguration configuration)
        {
            // Adds the mappings embedded in every assembly registered with the mapping store, and
            // in the adapter's own, which holds the IEntity root that every entity extends.
            foreach(var asm in MappingStore.GetAssemblies().Union(new[] { typeof(NHibernateStorageAdapter).Assembly }))
            {
                hibernateConfiguration.AddAssembly( asm );
            }
        }
    }
}
