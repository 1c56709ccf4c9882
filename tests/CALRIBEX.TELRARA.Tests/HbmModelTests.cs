using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using CALRIBEX.TELRARA.Adapter.Hibernate;
using CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel.V1;
using CALRIBEX.TELRARA.Model;
using MySqlConnector;
using NHibernate.Tool.hbm2ddl;
using Xunit;
using Configuration = NHibernate.Cfg.Configuration;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// These plain classes carry no attributes and are mapped only by the document BuildMapping
    /// writes by hand.
    /// </summary>
    public class HbmCustomer
    {
        public virtual Guid ID { get; set; }
        public virtual DateTime Changed { get; set; }
        public virtual string Name { get; set; }
        public virtual decimal? Credit { get; set; }
        public virtual HbmAddress Address { get; set; }
        public virtual IList<HbmOrder> Orders { get; set; }
    }

    public class HbmAddress
    {
        public virtual HbmCustomer Owner { get; set; }
        public virtual string City { get; set; }
    }

    public class HbmOrder
    {
        public virtual Guid ID { get; set; }
        public virtual HbmCustomer Customer { get; set; }
    }

    public class HbmRushOrder : HbmOrder
    {
        public virtual int Hours { get; set; }
    }

    /// <summary>
    /// MariaDB on 127.0.0.1 with the user telrara/telrara (.ci/run creates it).
    /// </summary>
    public class HbmModelTests
    {
        internal const string ConnectionString = "Server=127.0.0.1;Database=telrara_hbm;User ID=telrara;Password=telrara";

        private static string Name(Type t)
        {
            // Type name without version or culture, as the class attributes of the document take
            // it: full name, a comma, then the simple assembly name.
            return t.FullName + ", " + t.Assembly.GetName().Name;
        }

        private static hibernatemapping BuildMapping()
        {
            // Backquotes make NHibernate quote the identifier, so MariaDB gets `Customer` exactly.
            // The id column below shares the table's name.
            var customer = new @class { name = Name(typeof(HbmCustomer)), table = "`Customer`", CacheSettings = new cacheType { usage = cacheTypeUsage.readwrite } };
            // Item1 holds the identifier and Item2 the version; Changed is the timestamp version.
            customer.Item1 = new id { name = "ID", generator = new generator { @class = "guid" }, column = new List<column> { new column { name = "`Customer`", index = "IDX_Customer$ID" } } };
            customer.Item2 = new timestamp { name = "Changed" };
            customer.Items.Add(new property { name = "Name", column1 = "`Name`", type1 = typeof(string).AssemblyQualifiedName, notnull = true, index = "IDX_Customer$Name" });
            // XmlSerializer writes insert only when insertSpecified is true. With insert = false,
            // Credit is left out of INSERTs, so 1.25 is never stored and the column stays NULL.
            var credit = new property { name = "Credit", type1 = typeof(decimal).AssemblyQualifiedName, insert = false, insertSpecified = true };
            // A column element, not column1, is needed to give the SQL type.
            credit.column.Add(new column { name = "`Credit`", sqltype = "decimal(18,2)" });
            customer.Items.Add(credit);
            // The parent element makes NHibernate set Address.Owner to the customer on load, which
            // the test checks with Assert.Same.
            var address = new component { name = "Address", parent = new parent { name = "Owner" } };
            address.Items.Add(new property { name = "City", column1 = "`Address_City`", type1 = typeof(string).AssemblyQualifiedName });
            customer.Items.Add(address);
            // The index column keeps each order's position in the list. Cascade All saves the
            // orders with their customer.
            customer.Items.Add(new list
            {
                name = "Orders", cascade = Cascade.All, cascadeSpecified = true, lazy = true, lazySpecified = true,
                key = new key { column1 = "`Customer`", foreignkey = "FK_Order$Customer" },
                index = new index { column1 = "`OrderIndex`" },
                Item1 = new onetomany { @class = Name(typeof(HbmOrder)), notfound = notFoundMode.ignore, notfoundSpecified = true },
            });

            var order = new @class { name = Name(typeof(HbmOrder)), table = "`Order`" };
            order.Item1 = new id { name = "ID", generator = new generator { @class = "guid" }, column = new List<column> { new column { name = "`Order`" } } };
            // Uses the same `Customer` column as the list's key, so both sides of the relation
            // share one column.
            order.Items.Add(new manytoone { name = "Customer", column1 = "`Customer`", @class = Name(typeof(HbmCustomer)), lazy = laziness.proxy, lazySpecified = true, fetch = fetchMode.select, fetchSpecified = true, cascade = Cascade.SaveUpdate, cascadeSpecified = true, foreignkey = "FK_Many2One_Order$Customer" });

            // Rush orders keep Hours in their own table, joined to `Order` through the `RushOrder`
            // key column.
            var rush = new joinedsubclass { name = Name(typeof(HbmRushOrder)), table = "`RushOrder`", extends = order.name };
            rush.key = new key { foreignkey = "FK_JoinedSubclass_Order_RushOrder", column = new List<column> { new column { name = "`RushOrder`" } } };
            rush.Items.Add(new property { name = "Hours", column1 = "`Hours`", type1 = typeof(int).AssemblyQualifiedName });

            // Without auto-import, classes have no short names in queries; HbmAddress is imported
            // by hand.
            var mapping = new hibernatemapping { autoimport = false };
            mapping.import.Add(new import { @class = Name(typeof(HbmAddress)) });
            mapping.Items.Add(customer);
            mapping.Items.Add(order);
            mapping.Items.Add(rush);
            var script = new databaseobject();
            // Runs after the tables exist. It adds an auto-increment Number that starts at 10000,
            // so the one customer stored gets 10000.
            script.create.AddCommand("ALTER TABLE `Customer` ADD `Number` INT NOT NULL AUTO_INCREMENT, ADD UNIQUE INDEX `IDX_Customer$Number` (`Number`), AUTO_INCREMENT = 10000;");
            mapping.databaseobject.Add(script);
            return mapping;
        }

        /// <summary>
        /// The adapter's embedded configuration (MariaDB dialect and driver) with the serialized
        /// document added the way HbmClassWriter.Write adds it.
        /// </summary>
        internal static Configuration Configure(hibernatemapping mapping, string connectionString = ConnectionString)
        {
            var cfg = new Configuration();
            // The embedded file sets the dialect and driver; its connection string is replaced
            // below.
            using (var s = typeof(DBFormatter).Assembly.GetEmbeddedResource("Adapter/NHibernate/configuration.xml"))
            using (var r = XmlReader.Create(s))
            {
                cfg.Configure(r);
            }
            cfg.SetProperty("connection.connection_string", connectionString);
            using (var ms = new MemoryStream())
            {
                new XmlSerializer(typeof(hibernatemapping)).Serialize(ms, mapping);
                // Rewind after serializing, or AddInputStream would read from the end of the
                // stream.
                ms.Position = 0;
                cfg.AddInputStream(ms);
            }
            return cfg;
        }

        [Fact]
        public void SerializedMappingCreatesTheSchemaInMariaDbAndStoresEntities()
        {
            DBFormatter.Purge(ConnectionString);
            var cfg = Configure(BuildMapping());
            new SchemaExport(cfg).Create(false, true);

            using (var factory = cfg.BuildSessionFactory())
            {
                var id = Guid.Empty;
                using (var session = factory.OpenSession())
                {
                    var customer = new HbmCustomer { Name = "Jansen", Credit = 1.25m, Address = new HbmAddress { City = "Delft" }, Orders = new List<HbmOrder>() };
                    customer.Orders.Add(new HbmRushOrder { Customer = customer, Hours = 4 });
                    id = (Guid)session.Save(customer);
                    session.Flush();
                }
                using (var session = factory.OpenSession())
                {
                    var customer = session.Get<HbmCustomer>(id);
                    Assert.Equal("Delft", customer.Address.City);
                    Assert.Same(customer, customer.Address.Owner);
                    Assert.Equal(4, Assert.IsType<HbmRushOrder>(customer.Orders.Single()).Hours);
                }
            }
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                var command = new MySqlCommand("SELECT `Number`, `Credit` FROM `Customer`", connection);
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(10000, reader.GetInt32(0));
                    // NULL, because the mapping keeps Credit out of the INSERT.
                    Assert.True(reader.IsDBNull(1));
                }
            }
        }

        [Fact]
        public void PurgeEmptiesTheDatabaseAndDatabaseExistsSeesIt()
        {
            DBFormatter.Purge(ConnectionString);
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                new MySqlCommand("CREATE TABLE `Left` (ID INT)", connection).ExecuteNonQuery();
            }
            DBFormatter.Purge(ConnectionString);

            Assert.True(DBFormatter.DatabaseExists(ConnectionString));
            // A database that was never created must not be reported as existing.
            Assert.False(DBFormatter.DatabaseExists(ConnectionString.Replace("telrara_hbm", "telrara_none")));
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                // COUNT(*) comes back as a long, so the expected value must be 0L to compare
                // equal.
                Assert.Equal(0L, new MySqlCommand("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = 'telrara_hbm'", connection).ExecuteScalar());
            }
        }
    }
}
