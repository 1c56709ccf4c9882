using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CALRIBEX.TELRARA.Adapter.Hibernate.HbmModel.V1;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Mapping;
using CALRIBEX.TELRARA.Model.Attribute;
using NHibernate.Linq;
using NHibernate.Tool.hbm2ddl;
using Xunit;
using Configuration = NHibernate.Cfg.Configuration;

namespace CALRIBEX.TELRARA.Tests
{
    [PersistedEntity]
    public class HbmTicket : TestEntity
    {
        /// <summary>
        /// StartIndex 10000 makes the first stored ticket get number 10000, which the test asserts.
        /// </summary>
        [PersistedGeneratedIdentifier(StartIndex = 10000, Seed = 1)]
        public virtual int Number { get; set; }

        // Its foreign key name is longer than the 64 characters MariaDB takes.
        [PersistedState]
        public virtual TestOrderLine LineTheTicketWasWrittenForWithAVeryLongName { get; set; }

        [PersistedProperty(Length = 20, Unique = true)]
        public virtual string Code { get; set; }
    }

    /// <summary>
    /// Tests in one xUnit collection never run in parallel; registering types changes the static
    /// MappingStore that other tests read.
    /// </summary>
    [Collection("MappingStore")]
    public class HbmClassWriterTests
    {
        /// <summary>
        /// The process ID in the database name gives every concurrent test run on the machine its
        /// own database, which Purge empties before each use.
        /// </summary>
        private static readonly string ConnectionString = "Server=127.0.0.1;Database=telrara_writer_" + System.Diagnostics.Process.GetCurrentProcess().Id + ";User ID=telrara;Password=telrara";

        /// <summary>
        /// Maps the registered types the way NHibernateConfigurationProvider does: the platform's
        /// embedded mappings (the IEntity root), then HbmClassWriter's document.
        /// </summary>
        private static Configuration Configure(params Type[] types)
        {
            // Initialize runs only when no earlier test has set up the application, so an existing
            // configuration is kept.
            if (Application.Configuration == null)
            {
                Application.Initialize(new ApplicationConfiguration(), "");
            }
            // Register is static and non-public. Each type goes into the MappingStore that
            // AddMappingStore reads below, so registration must come first.
            var register = typeof(MappingStore).GetMethod("Register", BindingFlags.Static | BindingFlags.NonPublic);
            foreach (var t in types)
            {
                register.Invoke(null, new object[] { t });
            }
            var cfg = HbmModelTests.Configure(new hibernatemapping(), ConnectionString);
            cfg.AddAssembly(typeof(Application).Assembly);
            var writerType = typeof(Application).Assembly.GetType("CALRIBEX.TELRARA.Adapter.Hibernate.HbmClassWriter");
            // HbmClassWriter is not public, so its constructor is bound with non-public flags. It
            // takes the configuration to add to and the pattern that picks the persisted members.
            var writer = Activator.CreateInstance(writerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { cfg, new PersistStateAttributePattern() }, null);
            writerType.GetMethod("AddMappingStore").Invoke(writer, null);
            writerType.GetMethod("Write", Type.EmptyTypes).Invoke(writer, null);
            return cfg;
        }

        [Fact]
        public void ModelTypesAreStoredInTheSchemaTheWriterCreates()
        {
            Adapter.Hibernate.DBFormatter.Purge(ConnectionString);
            var cfg = Configure(typeof(TestOrder), typeof(TestSpecialOrder), typeof(TestOrderLine), typeof(HbmTicket));
            // Create(false, true) runs the DDL against the database without printing the script.
            new SchemaExport(cfg).Create(false, true);

            using (var factory = cfg.BuildSessionFactory())
            {
                Guid id;
                using (var session = factory.OpenSession())
                {
                    // Local times, as the model stamps them.
                    var order = new TestSpecialOrder { Number = "A1", Urgent = true, CreatedDate = DateTime.Now, Delivery = new TestAddress { City = "Delft" }, Lines = new List<TestOrderLine>(), Tags = new List<string> { "x", "y" } };
                    order.Lines.Add(new TestOrderLine { Order = order, Amount = 3, CreatedDate = DateTime.Now, LastSavedDate = DateTime.Now });
                    var ticket = new HbmTicket { LineTheTicketWasWrittenForWithAVeryLongName = order.Lines[0], CreatedDate = DateTime.Now, Code = "T1" };
                    id = (Guid)session.Save(order);
                    session.Save(ticket);
                    session.Flush();
                    Assert.Equal(10000, ticket.Number);
                    // Every entity gets a positive Index, and the three must differ even though
                    // they are of different types.
                    Assert.Equal(3, new[] { order.Index, order.Lines[0].Index, ticket.Index }.Distinct().Count(i => i > 0));
                }
                using (var session = factory.OpenSession())
                {
                    var order = Assert.IsType<TestSpecialOrder>(session.Get<TestOrder>(id));
                    Assert.Equal("Delft", order.Delivery.City);
                    Assert.Equal(new[] { "x", "y" }, order.Tags);
                    Assert.Equal(3, order.Lines.Single().Amount);
                    // The dates were stamped with DateTime.Now before this query. A count of one
                    // holds only if the stored value reads back without a time zone shift past
                    // now.
                    Assert.Equal(1, session.Query<TestOrderLine>().Count(l => l.CreatedDate < DateTime.Now));
                }
                using (var session = factory.OpenSession())
                {
                    // Same Code as the first ticket. Unique = true makes the flush fail in the
                    // database.
                    session.Save(new HbmTicket { CreatedDate = DateTime.Now, Code = "T1" });
                    Assert.ThrowsAny<NHibernate.ADOException>(() => session.Flush());
                }
            }
        }
    }
}
