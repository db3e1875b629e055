/*
 * Checks that each reader turns its source into the same rows of strings: CysalinDataReader on
 * delimited and fixed-width text, ODBCreader on XML, SQLite and MariaDB, and ChunkReaderFileList
 * on a job input read from SQLite. Each test writes its source into a folder from
 * TestFolder.Create (or into a database table), builds the definition that describes it, and
 * compares what the reader returns with People. ReadAll drains a reader's ReadDataRecord until it
 * gives null, so a test that uses it reads on from wherever the reader already stands.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.KBCSV;
using Xunit;

namespace SydaVan.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// The two rows that the text, XML and database sources all hold, in this order; whole
        /// outputs are compared with it, so a source must give Smith before Jones.
        /// </summary>
        private static readonly string[][] People = { new[] { "Smith", "Leeds" }, new[] { "Jones", "York" } };

        /// <summary>
        /// Builds a file definition whose fields keep the order given, which is the column order
        /// the reader splits into. Delimited formats pass a length of 0; fixed formats pass each
        /// field's width, e.g. 10 and 6 for a 16-character record.
        /// </summary>
        private static AnalyserInputDefinition Definition(string format, bool header, params (string Name, int Length)[] fields)
        {
            var definition = new AnalyserInputDefinition { format = format, header_rec = header };
            foreach (var field in fields)
            {
                definition.fields.Add(new FileDefinitionField { name = field.Name, len = field.Length });
            }
            return definition;
        }

        /// <summary>
        /// Calls read until it returns null and collects each record's values; it does not rewind
        /// the reader, so a row already taken, for instance by First, is not repeated.
        /// </summary>
        private static List<string[]> ReadAll(Func<DataRecord> read)
        {
            var rows = new List<string[]>();
            for (DataRecord record = read(); record != null; record = read())
            {
                // ToArray copies the values into a string[] so the list compares element by
                // element with the expected string[][].
                rows.Add(record.Values.ToArray());
            }
            return rows;
        }

        [Fact]
        public void DelimitedAndFixedWidthFilesGiveTheirRows()
        {
            string folder = TestFolder.Create();
            string csv = Path.Combine(folder, "people.csv");
            // The quoted field holds a comma and doubled quotes, so it must come back as one value
            // with the quotes undoubled, Smith, "Jo"; the last line has only one of the two
            // fields.
            File.WriteAllText(csv, "Name,Town\n\"Smith, \"\"Jo\"\"\",Leeds\nJones\n");
            var reader = new CysalinDataReader(csv, Definition("CSVDelimited", true, ("Name", 0), ("Town", 0)));

            // The header line comes first, for the caller to skip; short rows are padded.
            Assert.Equal(new[] { "Name", "Town" }, reader.First().Values);
            Assert.Equal(new[] { new[] { "Smith, \"Jo\"", "Leeds" }, new[] { "Jones", "" } }, ReadAll(reader.ReadDataRecord));
            reader.CloseReader();

            string flat = Path.Combine(folder, "people.txt");
            // Each line is 16 characters, ten for the name and six for the town, padded with
            // spaces that do not reach the values, e.g. "Smith     " gives Smith.
            File.WriteAllText(flat, "Smith     Leeds \nJones     York  \n");
            reader = new CysalinDataReader(flat, Definition("FlatFixed", false, ("Name", 10), ("Town", 6)));
            // With no header line, First is already the first data row, so it is kept and ReadAll
            // adds the rest.
            var rows = new List<string[]> { reader.First().Values.ToArray() };
            rows.AddRange(ReadAll(reader.ReadDataRecord));
            Assert.Equal(People, rows);
            reader.CloseReader();
        }

        [Fact]
        public void XmlFileGivesItsRecordElements()
        {
            string file = Path.Combine(TestFolder.Create(), "people.xml");
            File.WriteAllText(file, "<?xml version=\"1.0\"?>\n<people>\n  <person><name>Smith</name><town>Leeds</town></person>\n  <person><name>Jones</name><town>York</town></person>\n</people>\n");
            var definition = new ODBCDefinition { DataSourceType = ODBCDataType.Xml, Filepath = file };
            // Only the included table named person is read; its child elements become the fields,
            // in document order.
            definition.XmlTables.Add(new XmlTableDefinition { TableName = "person", Include = true });

            var reader = new ODBCreader(definition);
            Assert.Equal(new[] { "name", "town" }, reader.GetFieldNames());
            Assert.Equal(People, ReadAll(reader.ReadDataRecord));
        }

        [Fact]
        public void SqliteTableGivesItsRows()
        {
            string file = Path.Combine(TestFolder.Create(), "people.db");
            using (var connection = new SQLiteConnection($"Data Source={file}"))
            {
                connection.Open();
                new SQLiteCommand("CREATE TABLE people (name TEXT, town TEXT)", connection).ExecuteNonQuery();
                foreach (string[] person in People)
                {
                    var insert = new SQLiteCommand("INSERT INTO people VALUES (@name, @town)", connection);
                    insert.Parameters.AddWithValue("@name", person[0]);
                    insert.Parameters.AddWithValue("@town", person[1]);
                    insert.ExecuteNonQuery();
                }
            }

            // With a Table extraction the criteria is the table name.
            var reader = new ODBCreader(new ODBCDefinition { DataSourceType = ODBCDataType.SQLite, Filepath = file, ExtractType = ODBCExtractionType.Table, ExtractionCriteria = "people" });
            // Both inserted rows are counted before any is read.
            Assert.Equal(2, reader.GetTotalRecords());
            Assert.Equal(new[] { "name", "town" }, reader.GetFieldNames());
            // Reading to the end leaves the reader exhausted; ReadRecordNumber then repositions
            // it, counting from one, since number 1 gives Smith.
            Assert.Equal(People, ReadAll(reader.ReadDataRecord));
            // A record found by its number is followed by the next one.
            Assert.Equal(People[0], reader.ReadRecordNumber(1).Values);
            Assert.Equal(People[1], reader.ReadDataRecord().Values);
            // A preview of one row reads one row.
            Assert.Single(reader.GetAsDataTable(1).Rows);
        }

        [Fact]
        public void JobInputFromSqliteGivesEveryRecordWithItsNameAndAddress()
        {
            string folder = TestFolder.Create();
            using (var connection = new SQLiteConnection($"Data Source={Path.Combine(folder, "people.db")}"))
            {
                connection.Open();
                // One command both creates the table and inserts two customers; Address3 is empty
                // in each row.
                new SQLiteCommand("CREATE TABLE customers (Ref TEXT, Name TEXT, Address1 TEXT, Address2 TEXT, Address3 TEXT, Postcode TEXT); INSERT INTO customers VALUES ('A1', 'Albert Fictitious', '12 Acacia Avenue', 'Mockford', '', 'ZZ1 1AA'), ('A2', 'Jane Ordinary', '1 Real Street', 'Leeds', '', 'ZZ1 3CD')", connection).ExecuteNonQuery();
            }
            // The example's flag job, its input moved into an SQLite table.
            InputDataFileCleanse input = UserOptionsCleanse.FromXmlFile(Path.Combine(TestFolder.Root, "example", "batch", "jobs", "flag.xml")).Inputs[0];
            // The job's input is pointed at the SQLite file by folder and file name, and its
            // format, table and extraction type are set so the customers table is read whole, with
            // no header record.
            input.FileDetails.Path = folder;
            input.FileDetails.FileName = "people.db";
            input.Definition.format = "SQLite";
            input.Definition.header_rec = false;
            input.Definition.table = "customers";
            input.Definition.odbcExtractionType = (int)ODBCExtractionType.Table;

            // Chunks yields the records in groups; SelectMany flattens them so the assertions see
            // one list in table order.
            List<OutputRecord> records = new ChunkReaderFileList(new List<InputDataFileCleanse> { input }, null, 10).Chunks().SelectMany(chunk => chunk).ToList();

            Assert.Equal(new[] { "Albert Fictitious", "Jane Ordinary" }, records.Select(record => string.Join("|", record.OutputName)));
            // Address lines and postcode are joined with |, so the empty Address3 leaves two bars
            // together, e.g. Mockford||ZZ1 1AA.
            Assert.Equal(new[] { "12 Acacia Avenue|Mockford||ZZ1 1AA", "1 Real Street|Leeds||ZZ1 3CD" }, records.Select(record => string.Join("|", record.OutputAddress)));
        }

        /// <summary>
        /// Needs the MariaDB that .ci/run starts; SYDAVAN_MYSQL_HOST, _PORT, _DATABASE, _USER and
        /// _PASSWORD point it elsewhere.
        /// </summary>
        [Fact]
        public void MariaDbTableGivesItsRows()
        {
            // Each setting is read from SYDAVAN_MYSQL_ plus its name, e.g. SYDAVAN_MYSQL_PORT, and
            // falls back to the default given.
            string Setting(string name, string fallback) => Environment.GetEnvironmentVariable("SYDAVAN_MYSQL_" + name) ?? fallback;
            var definition = new ODBCDefinition
            {
                DataSourceType = ODBCDataType.MySQL,
                ServerName = $"{Setting("HOST", "127.0.0.1")};Port={Setting("PORT", "3306")}",
                DatabaseName = Setting("DATABASE", "sydavan_test"),
                Username = Setting("USER", "sydavan"),
                Password = Setting("PASSWORD", "sydavan"),
                ExtractType = ODBCExtractionType.Table,
                ExtractionCriteria = "people"
            };
            // Setup goes through the definition's own connection string, so the tables are made in
            // the database the reader will use.
            using (var connection = new MySqlConnection(definition.ConnectionString))
            {
                connection.Open();
                // Everything is dropped and made again first, so the test can run repeatedly
                // against the same database; counts holds 5 and 300 for the width check, and
                // people_in returns the people rows.
                new MySqlCommand("DROP TABLE IF EXISTS people; CREATE TABLE people (name VARCHAR(20), town VARCHAR(20)); DROP PROCEDURE IF EXISTS people_in; CREATE PROCEDURE people_in() SELECT name, town FROM people; DROP TABLE IF EXISTS counts; CREATE TABLE counts (n INT); INSERT INTO counts VALUES (5), (300)", connection).ExecuteNonQuery();
                foreach (string[] person in People)
                {
                    var insert = new MySqlCommand("INSERT INTO people VALUES (@name, @town)", connection);
                    insert.Parameters.AddWithValue("@name", person[0]);
                    insert.Parameters.AddWithValue("@town", person[1]);
                    insert.ExecuteNonQuery();
                }
            }

            var reader = new ODBCreader(definition);
            Assert.Equal(2, reader.GetTotalRecords());
            Assert.Equal(new[] { "name", "town" }, reader.GetFieldNames());
            Assert.Equal(People, ReadAll(reader.ReadDataRecord));
            reader.CloseReader();
            // After the Unicode check, reading starts at the first record.
            reader.CheckForUnicodeData();
            Assert.Equal(People, ReadAll(reader.ReadDataRecord));
            reader.CloseReader();
            // A query of its own gives its own columns.
            Assert.Equal("town", new CYSALINMySqlReader(definition).GetDataTable("SELECT town FROM people", 1).Columns.Cast<System.Data.DataColumn>().Single().ColumnName);
            // An INT column is as wide as the reader makes any INT, whatever its first value.
            definition.ExtractionCriteria = "counts";
            // The first value, 5, has one digit and the largest, 300, has three, yet the width
            // expected is 7.
            Assert.Equal(new[] { 7 }, new ODBCreader(definition).GetMaxFieldLengths(out long total));
            // The same rows through a stored procedure: its result's field names.
            definition.ExtractType = ODBCExtractionType.StoredProc;
            definition.ExtractionCriteria = "people_in";
            Assert.Equal(new[] { "name", "town" }, new ODBCreader(definition).GetFieldNames());
        }
    }
}
