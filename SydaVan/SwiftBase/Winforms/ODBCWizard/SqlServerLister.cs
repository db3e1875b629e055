using System.Collections.Generic;
using System.Data;
using System.Data.Sql;

namespace SydaVan.SwiftBase.Winforms.ODBCWizard
{
    /// <summary>
    /// Finds the SQL Server instances that answer on the network.
    /// </summary>
    public static class SqlServerLister
    {
        /// <summary>
        /// One name per instance, "server" for a default instance and "server\instance" for a
        /// named one.
        /// </summary>
        public static string[] ListSqlServers()
        {
            List<string> servers = new List<string>();
            foreach (DataRow row in SqlDataSourceEnumerator.Instance.GetDataSources().Rows)
            {
                string instance = row["InstanceName"] as string;
                servers.Add(string.IsNullOrEmpty(instance) ? (string)row["ServerName"] : row["ServerName"] + "\\" + instance);
            }
            return servers.ToArray();
        }
    }
}
