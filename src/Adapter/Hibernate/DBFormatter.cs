using System;
using MySqlConnector;

namespace CALRIBEX.TELRARA.Adapter.Hibernate
{
    /// <summary>
    /// Works on the MariaDB database a connection string names: empties it, tells whether it
    /// exists, and reads its server and name.
    /// </summary>
    public static class DBFormatter
    {
        /// <summary>
        /// Drops the database with everything in it and creates it again, empty.
        /// </summary>
        public static void Purge(string connectionString)
        {
            string database = Quote(GetDatabaseName(connectionString));
            Execute(connectionString, String.Format("DROP DATABASE IF EXISTS {0}; CREATE DATABASE {0}", database));
        }

        public static bool DatabaseExists(string connectionString)
        {
            return Convert.ToInt32(Execute(connectionString, "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @name", GetDatabaseName(connectionString))) > 0;
        }

        public static string GetServer(string connectionString)
        {
            return new MySqlConnectionStringBuilder(connectionString).Server;
        }

        public static string GetDatabaseName(string connectionString)
        {
            return new MySqlConnectionStringBuilder(connectionString).Database;
        }

        /// <summary>
        /// Runs the SQL on the server without selecting the database, which may not exist, and
        /// returns the first value it gives.
        /// </summary>
        private static object Execute(string connectionString, string sql, string name = null)
        {
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(connectionString);
            builder.Database = String.Empty;
            using (MySqlConnection connection = new MySqlConnection(builder.ConnectionString))
            {
                connection.Open();
                using (MySqlCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@name", name);
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// A database name cannot be a parameter, so it is quoted as an identifier.
        /// </summary>
        private static string Quote(string name)
        {
            return String.Format("`{0}`", name.Replace("`", "``"));
        }
    }
}
