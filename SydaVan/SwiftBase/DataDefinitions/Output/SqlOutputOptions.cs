/*
 * Holds the SQL Server target for output: server, database, table, credentials and a character
 * setting. DataFileOptions lists these when its Format is SqlServer, and shows UserId only when
 * both UserId and Password are non-empty.
 */
using System.ComponentModel;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;

namespace SydaVan.SwiftBase.DataDefinitions.Output
{
    [TypeConverter(typeof(DataFileOptions))]
    [Category("Output"), Description("Expand to change the output default settings for the application."), Browsable(true)]
    public class SqlOutputOptions : ExpandableObjectConverter
    {
        public string Server { get; set; }
        public string Database { get; set; }
        public string Table { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public SqlServerChar Char { get; set; }

        /// <summary>
        /// Copies each member one by one, so the new object can be changed without changing this
        /// one.
        /// </summary>
        public SqlOutputOptions Clone()
        {
            SqlOutputOptions retItem = new SqlOutputOptions();
            retItem.Server = Server;
            retItem.Database = Database;
            retItem.Table = Table;
            retItem.UserId = UserId;
            retItem.Password = Password;
            retItem.Char = Char;
            return retItem;
        }
    }
}
