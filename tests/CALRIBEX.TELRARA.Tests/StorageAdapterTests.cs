using System;
using CALRIBEX.TELRARA.Adapter;
using CALRIBEX.TELRARA.Adapter.Hibernate;
using CALRIBEX.TELRARA.Config;
using MySqlConnector;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    [Collection("MappingStore")]
    public class StorageAdapterTests
    {
        private const string ConnectionString = "Server=127.0.0.1;Database=telrara_upgrade;User ID=telrara;Password=telrara";

        private static bool TableExists(string table)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                // Filtering on TABLE_SCHEMA stops a table of the same name in another database the
                // user can see from counting.
                var command = new MySqlCommand("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = 'telrara_upgrade' AND TABLE_NAME = @table", connection);
                command.Parameters.AddWithValue("@table", table);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        [Fact]
        public void UpdateAddsTheTablesOfNewTypesAndRecordsTheVersion()
        {
            var configuration = new ApplicationConfiguration();
            configuration.Environment.WorkingDirectoryPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-upgrade-" + Guid.NewGuid());
            configuration.EntityStore.Adapter.TypeName = typeof(NHibernateStorageAdapter).AssemblyQualifiedName;
            Application.Initialize(configuration, "");
            Application.Current.Mapping.RegisterType(typeof(TestOrder));
            Application.Current.Mapping.RegisterType(typeof(TestOrderLine));
            IImplementableAdapter adapter = new NHibernateStorageAdapter();
            adapter.Implement(ConnectionString, true);

            var information = adapter.GetStoreInformation();
            Assert.Equal("127.0.0.1", information.Server);
            Assert.Equal("telrara_upgrade", information.StoreName);
            Assert.Equal(Application.Version, information.Version);
            Assert.Equal("MariaDB", Config.Configuration.Load<StorageAdapterConfiguration>().Database);
            // HbmTicket is not yet registered, so Implement must not have created its table.
            Assert.False(TableExists("HbmTicket"));

            // A table of that name in another database the user sees must not count.
            string other = ConnectionString.Replace("telrara_upgrade", "telrara_upgrade_other");
            DBFormatter.Purge(other);
            using (var connection = new MySqlConnection(other))
            {
                connection.Open();
                new MySqlCommand("CREATE TABLE `HbmTicket` (ID INT)", connection).ExecuteNonQuery();
            }
            var stored = Config.Configuration.Load<StorageAdapterConfiguration>();
            // An older stored version makes the store out of date, so Update adds the tables of
            // types registered since Implement.
            stored.Version = "0.0.0.1";
            Config.Configuration.Save(stored);
            Application.Current.Mapping.RegisterType(typeof(HbmTicket));
            adapter.Update();

            Assert.True(TableExists("HbmTicket"));
            // The table created by Implement must survive the update.
            Assert.True(TableExists("TestOrder"));
            // After Update, the recorded version is the application's version again.
            Assert.Equal(Application.Version, adapter.GetStoreInformation().Version);
        }
    }
}
