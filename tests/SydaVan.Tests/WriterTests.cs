/*
 * Checks that rows written by two writers come back unchanged when read: a delimited file from
 * CysalinOutputWriter is read with CsvReader, and an SQLite table from SQLiteWriter is read with
 * TSBSQLiteReader. Both tests write each row the same way: one AppendFieldValue per field in field
 * order, then Write, then Close after the last row.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.Writers;
using Xunit;

namespace SydaVan.Tests
{
    public class WriterTests
    {
        /// <summary>
        /// Both tests expect the first town back as a single value, even though it contains a
        /// comma.
        /// </summary>
        private static readonly string[][] People = { new[] { "Smith", "Leeds, West Yorkshire" }, new[] { "Jones", "York" } };

        [Fact]
        public void DelimitedOutputReadsBackWithItsHeader()
        {
            string file = Path.Combine(TestFolder.Create(), "out.csv");
            var options = new DataFileOptions { Format = OutputFileFormat.Delimited, FieldDelimiter = ",", IncludeFieldHeaderRow = true, EncloseField = false };
            options.OutputFields.Add(new OutputField("Name", 10, ""));
            options.OutputFields.Add(new OutputField("Town", 6, ""));

            var writer = new CysalinOutputWriter(options);
            writer.Open(file);
            foreach (string[] person in People)
            {
                writer.AppendFieldValue(person[0]);
                writer.AppendFieldValue(person[1]);
                writer.Write();
            }
            writer.Close();

            using (var reader = new CsvReader(file, Encoding.UTF8))
            {
                Assert.Equal(new[] { "Name", "Town" }, reader.ReadHeaderRecord().Values);
                // Each record becomes a string array, so both the count and the order of rows must
                // match People exactly.
                Assert.Equal(People, reader.ReadDataRecords(10).Select(r => r.Values.ToArray()));
            }
        }

        [Fact]
        public void SqliteTableReadsBack()
        {
            string file = Path.Combine(TestFolder.Create(), "out.db");
            var writer = new SQLiteWriter(file) { TableName = "people" };
            writer.AppendField("Name");
            writer.AppendField("Town");
            // WriteStart is called after every field is named and before any value is appended.
            writer.WriteStart();
            foreach (string[] person in People)
            {
                writer.AppendFieldValue(person[0]);
                writer.AppendFieldValue(person[1]);
                writer.Write();
            }
            writer.Close();

            // The reader reads the same file, and ExtractionCriteria names the table given in
            // TableName.
            var reader = new TSBSQLiteReader(new ODBCDefinition { DataSourceType = ODBCDataType.SQLite, Filepath = file, ExtractType = ODBCExtractionType.Table, ExtractionCriteria = "people" });
            // The record from First() is added before the loop. Since rows must equal People, that
            // record has to be the first data row and not a header.
            var rows = new List<string[]> { reader.First().Values.ToArray() };
            for (DataRecord record = reader.ReadDataRecord(); record != null; record = reader.ReadDataRecord())
            {
                rows.Add(record.Values.ToArray());
            }
            Assert.Equal(People, rows);
        }
    }
}
