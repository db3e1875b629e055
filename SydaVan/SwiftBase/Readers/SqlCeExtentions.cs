/*
 * Checks whether a table exists on an open SQL Server connection: a name that may be bracketed and
 * schema-qualified is cut down to its last bracketed part, which is then looked up in sys.tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SydaVan.SwiftBase.Readers
{
	public static class SqlCeExtentions
	{
		/// <summary>
		/// Example: "[dbo].[Orders]" gives "Orders"; a name not ending in ']' is returned
		/// unchanged.
		/// </summary>
		public static string StripSchema(string tableName)
		{
			int num;
			string result;
			if (tableName.Length == 0)
			{
				result = "";
			}
			else if (tableName.Substring(tableName.Length - 1, 1) != "]")
			{
				result = tableName;
			}
			else
			{
				for (num = tableName.Length - 2; num > 0; num--)
				{
					if (tableName[num] == '[')
					{
						return tableName.Substring(num + 1, tableName.Length - num - 2);
					}
				}
				// Covers a '[' at index 0, as in "[Orders]"; for a lone "]" num is -1 and the name
				// is returned as is.
				result = ((num >= 0 && tableName[num] == '[') ? tableName.Substring(num + 1, tableName.Length - num - 2) : tableName);
			}
			return result;
		}

		public static bool TableExists(this SqlConnection connection, string tableName)
		{
			if (tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}
			if (tableName == "")
			{
				throw new ArgumentException("tableName");
			}
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			if (connection.State != ConnectionState.Open)
			{
				throw new ApplicationException("connection state is not open but " + connection.State.ToString());
			}
			string text = StripSchema(tableName);
			using (SqlCommand sqlCommand = connection.CreateCommand())
			{
				sqlCommand.CommandType = CommandType.Text;
				sqlCommand.CommandText = "select object_id from sys.tables where [name] = @tableName";
				sqlCommand.Parameters.AddWithValue("tableName", text);
				object obj = sqlCommand.ExecuteScalar();
				// ExecuteScalar yields null when no row matches, so any returned object_id means
				// the table exists.
				return obj != null;
			}
		}
	}
}
