/*
 * Tests the entity store end to end against a real database. Each test starts an application with
 * the store tests' own types and builds the schema, either through the NHibernate adapter or the
 * site's start. It then saves, flushes, loads and queries through EntityStore, checking the
 * listener's recorded events, the history rows and the database's own tables. StoreTestModule
 * registers the types and the listener, and the assembly attribute makes it a required module. The
 * listener keeps its events in static fields, so Implement and StartSite clear them, and Dispose
 * rolls back the thread's unit of work and drops the run's databases. The collection runs its
 * tests one at a time because they share the application, the thread's adapter and that static
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Adapter;
using CALRIBEX.TELRARA.Adapter.Hibernate;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security.Claim;
using MySqlConnector;
using Xunit;

// The test assembly is an application on the platform too: the start registers the store tests'
// own types beside the example's modules.
[assembly: RequiredModule(typeof(CALRIBEX.TELRARA.Tests.StoreTestModule))]

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// A stored entity of its own that StoreCustomer refers to, used for reference loading, history
    /// rows and the foreign key that blocks its delete.
    /// </summary>
    [PersistedEntity]
    public class StoreGroup : StorableObject
    {
        [PersistedState]
        public virtual string Name { get; set; }
    }

    [PersistedEntity]
    public class StoreCustomer : StorableObject
    {
        [PersistedState]
        public virtual string Name { get; set; }

        /// <summary>
        /// A component value held inside the customer, not an entity of its own; the save test
        /// reads it back and queries through Address.City.
        /// </summary>
        [PersistedState]
        public virtual TestAddress Address { get; set; }

        /// <summary>
        /// An entity reference: ValidateAndThrow skips members typed as an entity, so saving a
        /// customer neither reads nor validates the group through it.
        /// </summary>
        [PersistedState]
        public virtual StoreGroup Group { get; set; }

        /// <summary>
        /// One side of the order relation; RelatedProperty names StoreOrder.Customer, which marks
        /// this list with InverseRelatedProperty.
        /// </summary>
        [PersistedState]
        [RelatedProperty("Customer")]
        public virtual IList<StoreOrder> Orders { get; set; }

        /// <summary>
        /// A list of plain values; after a load the test compares it with Assert.Equal, so both the
        /// items and their order must come back.
        /// </summary>
        [PersistedState]
        public virtual IList<string> Tags { get; set; }

        /// <summary>
        /// The customer's only check: a null or empty name adds an error under Name, which
        /// AValidationErrorStopsTheSave relies on.
        /// </summary>
        protected override void ValidateInsert(ValidationContext context)
        {
            if (String.IsNullOrEmpty(Name)) context.Add("Name", "A customer needs a name.");
        }
    }

    [PersistedEntity]
    public class StoreOrder : StorableObject
    {
        [PersistedState]
        [InverseRelatedProperty("Orders")]
        public virtual StoreCustomer Customer { get; set; }

        [PersistedState]
        public virtual int Amount { get; set; }
    }

    /// <summary>
    /// Records what the store raises for customers so tests can assert on it; the fields are
    /// static, so they outlive each test unless cleared.
    /// </summary>
    public class StoreCustomerListener : EntityEventListener<StoreCustomer>
    {
        public static readonly List<string> Events = new List<string>();
        /// <summary>
        /// Only the last update's change context is kept; each OnUpdate overwrites it.
        /// </summary>
        public static UpdateChangeContext LastUpdate;

        protected override void OnInsert(StoreCustomer entity)
        {
            Events.Add("insert " + entity.Name);
        }

        protected override void OnUpdate(StoreCustomer entity, UpdateChangeContext context)
        {
            LastUpdate = context;
        }

        protected override void OnDelete(StoreCustomer entity)
        {
            Events.Add("delete " + entity.Name);
        }
    }

    public class StoreTestModule : CALRIBEX.TELRARA.Model.Module
    {
        protected override void Initialize()
        {
            RegisterType<StoreGroup>();
            RegisterType<StoreCustomer>();
            RegisterType<StoreOrder>();
            // Without this registration no listener exists for StoreCustomer, and the insert and
            // delete events the tests expect would never be recorded.
            RegisterEntityEventListener<StoreCustomerListener>();
        }
    }

    /// <summary>
    /// The store tests start their own application and mapping, so nothing runs beside them.
    /// </summary>
    [CollectionDefinition("EntityStore", DisableParallelization = true)]
    public class EntityStoreCollection
    {
    }

    /// <summary>
    /// The entity store on MariaDB through the NHibernate adapter (127.0.0.1, user telrara/telrara,
    /// created by .ci/run).
    /// </summary>
    [Collection("EntityStore")]
    public class EntityStoreTests : IDisposable
    {
        /// <summary>
        /// A database of this test run's own (other runs may use the server at the same time),
        /// dropped after each test.
        /// </summary>
        private static readonly string Database = "telrara_store_" + System.Diagnostics.Process.GetCurrentProcess().Id;
        /// <summary>
        /// Dispose swaps the database name in this string for information_schema, so it can drop
        /// the run's database without being connected to it.
        /// </summary>
        private static readonly string ConnectionString = "Server=127.0.0.1;Database=" + Database + ";User ID=telrara;Password=telrara";

        /// <summary>
        /// Rolls back first so no held changes of the thread's adapter outlive the test, then drops
        /// both the run's database and the _model one the schema test creates.
        /// </summary>
        public void Dispose()
        {
            EntityStore.Rollback();
            using (var connection = new MySqlConnection(ConnectionString.Replace(Database, "information_schema")))
            {
                connection.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS `" + Database + "`; DROP DATABASE IF EXISTS `" + Database + "_model`", connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Starts an application with the modules and implements its store in the database.
        /// </summary>
        private static void Implement(string connectionString, params Type[] modules)
        {
            // Implements the schema with a separate adapter that is disposed at once, then rolls
            // back the thread's adapter so the next store call starts a unit of work on the new
            // store.
            Initialize(modules);
            using (var adapter = new NHibernateStorageAdapter())
            {
                ((IImplementableAdapter)adapter).Implement(connectionString, true);
            }
            // The unit of work a previous test left on this thread belongs to the old store.
            EntityStore.Rollback();
            StoreCustomerListener.Events.Clear();
        }

        private static void Initialize(params Type[] modules)
        {
            var configuration = new ApplicationConfiguration();
            // A fresh working directory under the temp path for each start, so files of one test's
            // application don't reach the next.
            configuration.Environment.WorkingDirectoryPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-store-" + Guid.NewGuid());
            // EntityStore creates the thread's adapter from the configured type and throws a
            // ConfigurationException when none is set.
            configuration.EntityStore.Adapter.TypeName = typeof(NHibernateStorageAdapter).AssemblyQualifiedName;
            configuration.MappingStore = new MappingStoreConfiguration { Adapter = new MappingStoreAdapterConfiguration { ValueRetrieverType = typeof(MappingStoreValueRetriever) } };
            Application.Initialize(configuration, "");
            foreach (var module in modules)
            {
                Application.Current.Mapping.Modules.RegisterModule(module);
            }
        }

        /// <summary>
        /// Reads the first column of every row with raw SQL, bypassing the store and its unit of
        /// work; Convert.ToString turns each value into text.
        /// </summary>
        private static List<string> Query(string sql)
        {
            var result = new List<string>();
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                using (var reader = new MySqlCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read()) result.Add(Convert.ToString(reader.GetValue(0)));
                }
            }
            return result;
        }

        /// <summary>
        /// The application as the site starts it, with the store tests' types.
        /// </summary>
        private static void StartSite()
        {
            // The listener is cleared after the start so only this test's events are recorded.
            SiteStore.Start(Database);
            StoreCustomerListener.Events.Clear();
        }

        /// <summary>
        /// The start's store step (TELRARAHandler.ImplementStore).
        /// </summary>
        private static void StartStore()
        {
            // Calls the non-public start step by reflection, then rolls back so the test's next
            // store call begins a new unit of work.
            typeof(Boot.TELRARAHandler).GetMethod("ImplementStore", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            EntityStore.Rollback();
        }

        [Fact]
        public void TheStartImplementsTheStoreOnceAndUpgradesItForAnotherVersion()
        {
            Initialize(typeof(StoreTestModule));
            // Purge empties the database, so this first start finds no saved connection string and
            // leaves the application unconfigured, as asserted next.
            DBFormatter.Purge(ConnectionString);
            StartStore();
            Assert.False(Application.IsConfigured);

            // With a connection string saved, the same step configures the store and records the
            // application version in the storage configuration.
            Config.Configuration.Save(new StorageAdapterConfiguration { ConnectionString = ConnectionString });
            StartStore();
            Assert.True(Application.IsConfigured);
            Assert.Equal(Application.Version.ToString(), Config.Configuration.Load<StorageAdapterConfiguration>().Version);
            EntityHelper.Save(new StoreGroup { Name = "Retail" });
            EntityStore.Flush();

            // Another version: the schema is brought up to the mapping, the data stays.
            var storage = Config.Configuration.Load<StorageAdapterConfiguration>();
            // An older version makes the next start upgrade the schema; dropping the Name column
            // by hand shows the upgrade adds it back while the saved group row stays.
            storage.Version = "0.0.0.9";
            Config.Configuration.Save(storage);
            string columns = "SELECT COLUMN_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + Database + "' AND TABLE_NAME = 'StoreCustomer'";
            Assert.Contains("Name", Query(columns));
            Query("ALTER TABLE `StoreCustomer` DROP COLUMN `Name`");
            StartStore();
            Assert.Contains("Name", Query(columns));
            Assert.Equal("Retail", EntityStore.Query<StoreGroup>().Single().Name);
            Assert.Equal(Application.Version.ToString(), Config.Configuration.Load<StorageAdapterConfiguration>().Version);
        }

        [Fact]
        public void TheSchemaOfEveryRegisteredTypeIsCreated()
        {
            // A database of its own, so the whole platform schema doesn't mix with the tables of
            // the other tests; Dispose drops it too.
            string connectionString = ConnectionString.Replace(Database, Database + "_model");
            // Every concrete Module of the platform assembly, so the schema covers all of its
            // registered types, not only the store tests'.
            var modules = typeof(Application).Assembly.GetTypes()
                .Where(t => typeof(CALRIBEX.TELRARA.Model.Module).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            Implement(connectionString, modules);

            // The provider is reached by name through reflection; its BuildConfiguration lists the
            // tables the mapping expects.
            var provider = typeof(Application).Assembly.GetType("CALRIBEX.TELRARA.Adapter.Hibernate.NHibernateConfigurationProvider");
            var cfg = (NHibernate.Cfg.Configuration)provider.GetMethod("BuildConfiguration", Type.EmptyTypes).Invoke(null, null);
            // Backquotes are trimmed so quoted mapping names compare with information_schema
            // names; the check below also ignores case.
            var mapped = cfg.ClassMappings.Select(c => c.Table.Name.Trim('`')).Distinct().ToList();

            var tables = new List<string>();
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                using (var reader = new MySqlCommand("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + Database + "_model'", connection).ExecuteReader())
                {
                    while (reader.Read()) tables.Add(reader.GetString(0));
                }
            }
            // Guards against a near-empty mapping, for which the Except below would pass
            // trivially; on failure the message lists the mapped names.
            Assert.True(mapped.Count > modules.Length, String.Join(",", mapped));
            // Every mapped table must exist in the database; extra tables are allowed.
            Assert.Empty(mapped.Except(tables, StringComparer.OrdinalIgnoreCase));
            Assert.True(new NHibernateStorageAdapter().IsConfigured);
        }

        [Fact]
        public void AnEntityIsSavedLoadedQueriedUpdatedAndDeleted()
        {
            StartSite();

            // A customer with each kind of member at once: a plain value, a component, an entity
            // reference, a related list and a list of strings.
            var customer = new StoreCustomer
            {
                Name = "Jansen",
                Address = new TestAddress { City = "Delft" },
                Group = new StoreGroup { Name = "Retail" },
                Orders = new List<StoreOrder>(),
                Tags = new List<string> { "a", "b" }
            };
            // The order points back at the customer and also sits in its list, so both sides of
            // the relation agree before the save.
            customer.Orders.Add(new StoreOrder { Customer = customer, Amount = 3 });
            EntityHelper.Save(customer.Group);
            customer.Save();
            // Exactly one insert event is expected: the listener is only for StoreCustomer, so the
            // saved group and order add none.
            EntityStore.Flush();
            Assert.Equal(new[] { "insert Jansen" }, StoreCustomerListener.Events);

            // A second flush of an adapter whose unit of work has ended has nothing to write.
            using (var adapter = new NHibernateStorageAdapter())
            {
                // A separate adapter is a unit of work apart from the thread's; its second flush
                // must simply have nothing to write.
                adapter.Save(new StoreGroup { Name = "Wholesale" });
                adapter.Flush();
                adapter.Flush();
            }

            // A new unit of work: nothing comes from the one that saved.
            var loaded = EntityStore.Load<StoreCustomer>(customer.ID);
            Assert.NotSame(customer, loaded);
            Assert.Equal("Delft", loaded.Address.City);
            Assert.Equal("Retail", loaded.Group.Name);
            Assert.Equal(3, loaded.Orders.Single().Amount);
            Assert.Equal(new[] { "a", "b" }, loaded.Tags);
            // The id-only Load tries each root type in turn and must return the instance this unit
            // of work already holds.
            Assert.Same(loaded, EntityStore.Load(customer.ID));
            // A loaded reference may be a proxy; GetStoreType must still give the mapped entity
            // type.
            Assert.Equal(typeof(StoreGroup), EntityStore.GetStoreType(loaded.Group));
            Assert.Equal(customer.ID, EntityStore.Query<StoreCustomer>().Single(c => c.Address.City == "Delft").ID);
            // StoreOrder is a root type of its own, so the id-only Load finds it without being
            // told the type.
            Assert.IsType<StoreOrder>(EntityStore.Load(loaded.Orders[0].ID));

            loaded.Name = "Jansen BV";
            EntityHelper.Save(loaded);
            EntityStore.Flush();
            // The listener's update context must hold the Name change with its value before and
            // after the save.
            var change = StoreCustomerListener.LastUpdate.Changes.Single(c => c.PropertyName == "Name");
            Assert.Equal("Jansen", change.OldValue);
            Assert.Equal("Jansen BV", change.NewValue);
            Assert.NotNull(EntityStore.Load<StoreCustomer>(customer.ID).LastSavedDate);

            EntityHelper.Delete(EntityStore.Load<StoreCustomer>(customer.ID));
            EntityStore.Flush();
            Assert.Contains("delete Jansen BV", StoreCustomerListener.Events);
            // Exists queries by id and finds nothing; the untyped Load runs out of root types and
            // throws ObjectNotFoundException.
            Assert.False(EntityStore.Exists<StoreCustomer>(customer.ID));
            Assert.Throws<ObjectNotFoundException>(() => EntityStore.Load(customer.ID));
        }

        [Fact]
        public void CreateChangeAndDeleteLeaveHistoryRowsWhoseDeleteValuesTheClaimHides()
        {
            StartSite();
            var group = new StoreGroup { Name = "Retail" };
            EntityHelper.Save(group);
            EntityStore.Flush();
            var loaded = EntityStore.Load<StoreGroup>(group.ID);
            loaded.Name = "Wholesale";
            EntityHelper.Save(loaded);
            EntityStore.Flush();
            EntityHelper.Delete(EntityStore.Load<StoreGroup>(group.ID));
            EntityStore.Flush();

            var rows = EntityHistory.GetChanges(group).ToList();
            // Ordering by type makes the joined list independent of the order the rows come back
            // in.
            Assert.Equal("Create,Change,Delete", String.Join(",", rows.OrderBy(r => r.Type).Select(r => r.Type)));
            var change = EntityHistory.GetChanges(group, i => i.Name).Single();
            Assert.Equal("Retail", change.OldValue);
            Assert.Equal("Wholesale", change.NewValue);
            var historyIds = EntityStore.Query<EntityHistory>().Select(r => r.ID).ToList();
            // History rows are entities themselves, yet no row may point at another history row:
            // writing history must not log history of its own.
            Assert.Empty(EntityStore.Query<EntityHistory>().ToList().Where(r => historyIds.Contains(r.Identifier)));

            // A delete row's old values are hidden from reading but its account name is not, and a
            // change row's new value stays readable.
            IClaim claim = new EntityHistoryClaim();
            var permission = new Security.EnvironmentPermission();
            claim.Apply(ContentPointer.Parse("EntityHistory/" + rows.Single(r => r.Type == EntityHistoryType.Delete).ID), permission);
            Assert.True(permission.IsDenied("OldValue", Security.AuthorizationLevel.Select));
            Assert.False(permission.IsDenied("AccountName", Security.AuthorizationLevel.Select));
            permission = new Security.EnvironmentPermission();
            claim.Apply(ContentPointer.Parse("EntityHistory/" + change.ID), permission);
            Assert.False(permission.IsDenied("NewValue", Security.AuthorizationLevel.Select));
        }

        [Fact]
        public void QuickSearchFiltersOnTheSearchableMembersInTheStore()
        {
            StartSite();
            // Each search word is in one item's title and in the other item's question, so the
            // results show which members the search covers.
            EntityHelper.Save(new Model.CMS.FAQItem { Title = "Shipping costs", Question = "Returns?", Answer = "-" });
            EntityHelper.Save(new Model.CMS.FAQItem { Title = "Returns", Question = "Shipping?", Answer = "-" });
            EntityStore.Flush();

            // Both items have a member starting with Ship, yet Single expects one match: only the
            // title starting with Ship may count.
            Assert.Equal("Shipping costs", EntityStore.Query<Model.CMS.FAQItem>().QuickSearch("Ship", QuickSearchMode.StartsWith).Single().Title);
            // The same search through the untyped Query(Type); ToArrayList yields plain objects,
            // so the first result is cast back.
            Assert.Equal("Returns", ((Model.CMS.FAQItem)EntityStore.Query(typeof(Model.CMS.FAQItem)).QuickSearch("turn", QuickSearchMode.Contains).ToArrayList()[0]).Title);
        }

        [Fact]
        public void AValidationErrorStopsTheSave()
        {
            StartSite();

            // The unnamed customer fails its insert check and the error comes out of Save itself,
            // before any flush.
            var error = Assert.Throws<ValidationErrorsException>(() => EntityHelper.Save(new StoreCustomer()));
            Assert.True(error.Result.Errors.ContainsKey("Name"));
            EntityStore.Rollback();

            // The exception came before the create hook and listeners ran, so no insert event was
            // recorded and no row written.
            Assert.Empty(StoreCustomerListener.Events);
            Assert.Empty(EntityStore.Query<StoreCustomer>().ToList());
        }

        [Fact]
        public void DeletingAReferencedEntityIsAForeignKeyViolation()
        {
            StartSite();
            var group = new StoreGroup { Name = "Retail" };
            EntityHelper.Save(group);
            // The customer refers to the group, so the group row can't be deleted while the
            // customer row remains.
            EntityHelper.Save(new StoreCustomer { Name = "Jansen", Group = group });
            EntityStore.Flush();

            EntityHelper.Delete(EntityStore.Load<StoreGroup>(group.ID));
            // The delete is held until the flush, so the violation surfaces there, as the store's
            // own exception type.
            Assert.Throws<ForeignKeyContraintException>(() => EntityStore.Flush());
            EntityStore.Rollback();

            // After the rollback the group is still stored.
            Assert.True(EntityStore.Exists<StoreGroup>(group.ID));
        }
    }
}
