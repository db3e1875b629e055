using MySql.Data.MySqlClient;

namespace SydaVan.SwiftBase.Readers
{
    public static class MySqlConnectionHelper
    {
        /// <summary>
        /// A new connection, not yet open.
        /// </summary>
        public static MySqlConnection GetMySqlConnection(string connectionString)
        {
            return new MySqlConnection(connectionString);
        }
    }
}
