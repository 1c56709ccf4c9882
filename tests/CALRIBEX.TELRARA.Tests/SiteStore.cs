using System;
using System.IO;
using CALRIBEX.TELRARA.Boot;
using CALRIBEX.TELRARA.Config;
using CALRIBEX.TELRARA.Model;
using MySqlConnector;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The application as site/start starts it (TELRARAHandler.Start on site/telrara.config: the
    /// example's required modules, the security clients, entity history), its store implemented
    /// in a database of the test run's own (other runs may use the server at the same time) and
    /// its working directory in a temporary folder; no socket server.
    /// </summary>
    internal static class SiteStore
    {
        internal static string ConnectionString(string database)
        {
            return "Server=127.0.0.1;Database=" + database + ";User ID=telrara;Password=telrara";
        }

        /// <summary>
        /// With a socket port, the start opens the socket server there.
        /// </summary>
        internal static ApplicationConfiguration Start(string database, int socketPort = 0)
        {
            Drop(database);
            using (var connection = new MySqlConnection(ConnectionString("information_schema")))
            {
                connection.Open();
                new MySqlCommand("CREATE DATABASE `" + database + "`", connection).ExecuteNonQuery();
            }
            var configuration = LoadConfiguration();
            if (socketPort > 0) configuration.Socket = new SocketConfiguration { Port = socketPort };
            Application.Initialize(configuration, configuration.ListenPath);
            Config.Configuration.Save(new StorageAdapterConfiguration { ConnectionString = ConnectionString(database) });
            EntityStore.Rollback();
            TELRARAHandler.Start(configuration);
            EntityStore.Rollback();
            return configuration;
        }

        /// <summary>
        /// site/telrara.config with the working directory in a temporary folder and no socket.
        /// </summary>
        internal static ApplicationConfiguration LoadConfiguration()
        {
            var configuration = ApplicationConfiguration.Load(System.IO.Path.Combine(SiteDirectory, TELRARAHandler.ConfigurationFileName));
            configuration.Environment.WorkingDirectoryPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telrara-site-" + Guid.NewGuid());
            configuration.Socket = null;
            // The mail templates, as site/start copies them into the working directory.
            Directory.CreateDirectory(configuration.Environment.WorkingDirectoryPath);
            System.Diagnostics.Process.Start("/bin/cp", "-r " + System.IO.Path.Combine(SiteDirectory, "Templates") + " " + configuration.Environment.WorkingDirectoryPath).WaitForExit();
            // The example application is one of the assemblies the start looks in for required modules.
            GC.KeepAlive(typeof(Example.ExampleModule));
            return configuration;
        }

        internal static void Drop(string database)
        {
            try { EntityStore.Rollback(); } catch (Exception) { }
            using (var connection = new MySqlConnection(ConnectionString("information_schema")))
            {
                connection.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS `" + database + "`; DROP DATABASE IF EXISTS `" + database + "_model`", connection).ExecuteNonQuery();
            }
        }

        internal static readonly string SiteDirectory = FindSiteDirectory();

        private static string FindSiteDirectory()
        {
            for (var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); directory != null; directory = directory.Parent)
            {
                string site = System.IO.Path.Combine(directory.FullName, "site");
                if (File.Exists(System.IO.Path.Combine(site, TELRARAHandler.ConfigurationFileName))) return site;
            }
            throw new DirectoryNotFoundException("site/");
        }
    }
}

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// The site's application with its store, started once for the tests of a class.
    /// </summary>
    public class SiteStoreFixture : IDisposable
    {
        internal static readonly string Database = "telrara_site_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        public SiteStoreFixture() : this(0)
        {
        }

        protected SiteStoreFixture(int socketPort)
        {
            SocketPort = socketPort;
            SiteStore.Start(Database, socketPort);
        }

        /// <summary>
        /// The port of the socket server; 0 when the start opened none.
        /// </summary>
        public int SocketPort { get; private set; }

        public void Dispose()
        {
            SiteStore.Drop(Database);
        }
    }
}
