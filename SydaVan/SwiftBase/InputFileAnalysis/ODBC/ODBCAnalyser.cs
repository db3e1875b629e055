/*
 * Checks whether a dBase or SQL ODBC source fits DBF limits. Analyse opens an ODBCreader, counts
 * the records and raises a status event that a subscriber can use to cancel. It then reads each
 * field's maximum length and name, and throws if there are more than 655 fields or any field is
 * longer than DbfMaxFieldSize. The constructors take an ODBCDefinition or derive one from an input
 * definition. Results are read from TotalRecords, MaximumFieldLengths, FieldNames and
 * RecordLength, and they are filled only after Analyse has run.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.Exceptions;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.InputFileAnalysis.StatusMessages;


namespace SydaVan.SwiftBase.InputFileAnalysis.ODBC
{
    public class OdbcAnalyser
    {
        /// <summary>
        /// This is the per-field limit used by Analyse; change it through DbfMaxFieldSize before
        /// calling Analyse.
        /// </summary>
        private int dbfMaxFieldSize = 255;
        private long totalRecords = 0;
        private KBFileFormat m_fileFormat = KBFileFormat.Odbc;
        private bool checkForUnicode = true;
        private ODBCDefinition v_odbcDefinition;
        public UnicodeFieldResult UnicodeDataExists { get; set; }

        public OdbcAnalyser(ODBCDefinition odbcDefinition)
        {
            v_odbcDefinition = odbcDefinition;
            var hr = new HeaderRecord();
            var ODBC = new ODBCreader(v_odbcDefinition, hr);
        }

        /// <summary>
        /// The definition is converted first. The reader opened here is closed at once, and Analyse
        /// opens its own.
        /// </summary>
        public OdbcAnalyser(AnalyserInputDefinition definition)
        {
            v_odbcDefinition = ODBCDefinitionDerivedFromObject(definition);
            var hr = new HeaderRecord();
            var ODBC = new ODBCreader(v_odbcDefinition, hr);
            ODBC.CloseReader();
        }

        /// <summary>
        /// Only dBase and SQL sources are measured; any other type leaves
        /// MaximumFieldLengths and FieldNames unset, so RecordLength would then fail on a null
        /// list.
        /// </summary>
        public void Analyse()
        {
            switch (v_odbcDefinition.DataSourceType)
            {
                case ODBCDataType.dBase:
                case ODBCDataType.SQL:
                    {
                        var hr = new HeaderRecord();
                        var ODBC = new ODBCreader(v_odbcDefinition, hr);
                        try
                        {
                            bool userCancelled = false;
                            this.TotalRecords = (long)ODBC.GetTotalRecords();

                            // This reports phase 2 with progress 0. If a handler sets
                            // userCancelled, an IOException is thrown before any field lengths are
                            // read, and the finally block still closes the reader.
                            this.OnStatusChangedEvent("Fields Identified", 2, 0, ref userCancelled);
                            if (userCancelled)
                            {
                                throw new System.IO.IOException("User Cancelled");
                            }

                            // The backing field is passed as out, so the reader overwrites the
                            // record count measured just above.
                            MaximumFieldLengths = ODBC.GetMaxFieldLengths(out this.totalRecords);
                            FieldNames = ODBC.GetFieldNames();
                            // The check is on the number of fields, not their combined length. For
                            // example, 656 fields throws, while 655 goes on to the per-field
                            // check.
                            if (MaximumFieldLengths.Count() > 655)
                            {
                                throw new TooManyFieldsException($"Maximum string length in a DBF file cannot exceed 65530\nCombined field lengths = {MaximumFieldLengths.Count()}");
                            }
                            else
                            {
                                for (var fieldIndex = 0; fieldIndex < MaximumFieldLengths.Count(); fieldIndex++)
                                {
                                    // The comparison is strictly greater, so the first field over
                                    // the limit stops the loop. With the default of 255, a field
                                    // of 255 passes and one of 300 throws.
                                    if (MaximumFieldLengths[fieldIndex] > DbfMaxFieldSize)
                                    {
                                        throw new MaximumFieldLengthExceededException($"FIELD >{ FieldNames[fieldIndex]}< exceeds the maximum of {MaximumFieldLengths[fieldIndex]} adjust the value from {DbfMaxFieldSize}");
                                    }
                                }
                            }
                        }
                        finally {
                            // The reader is closed even when a limit exception or cancellation
                            // is thrown.
                            ODBC.CloseReader();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        #region StatusMessage Eventing

        public event FileAnalysisStatusChangedEventHandler StatusChanged;
        protected virtual void OnStatusChangedEvent(FileAnalysisStatusChangedEventArgs e, ref bool userCancelled)
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call. With no subscriber, userCancelled is left as it was.
            var handler = StatusChanged;
            if (handler == null) return;
            handler(this, e, ref userCancelled);
        }
        private void OnStatusChangedEvent(string pName, int v1, int v2, ref bool userCancelled)
        {
            // The sort index and total records are sent as 0, not the count measured in Analyse,
            // and Cancelled carries the flag's value before the handlers run.
            var q = new FileAnalysisStatusChangedEventArgs(pName, v1, v2, 0, userCancelled, 0);
            this.OnStatusChangedEvent(q, ref userCancelled);
        }

        #endregion

        public long TotalRecords
        {
            get { return totalRecords; }
            set { totalRecords = value; }
        }

        public int DbfMaxFieldSize
        {
            get { return dbfMaxFieldSize; }
            set { dbfMaxFieldSize = value; }
        }

        public IList<int> MaximumFieldLengths { get; set; }

        public IList<string> FieldNames { get; set; }

        public KBFileFormat FileFormat
        {
            get { return m_fileFormat; }
            set { m_fileFormat = value; }
        }

        public int RecordLength
        {
            get
            {
                // The maximum field lengths are summed; for example, lengths 10, 20 and 5 give 35.
                var recordLength = 0;
                foreach (var fieldLength in this.MaximumFieldLengths)
                {
                    recordLength += fieldLength;
                }

                return recordLength;
            }
        }

        public bool CheckForUnicode { set => checkForUnicode = value; }

        private ODBCDefinition ODBCDefinitionDerivedFromObject(AnalyserInputDefinition definition)
        {
            var odbcDefn = new ODBCDefinition();
            odbcDefn.Filepath = definition.filepath;
            // Matching is by enum name ignoring case, so the definition's format name must exist
            // in ODBCDataType.
            odbcDefn.DataSourceType = (ODBCDataType)Enum.Parse(typeof(ODBCDataType), FileEnums.GetODBCType(definition), true);

            // The numeric extraction type is carried over by a cast, so a value with no matching
            // enum member is kept unchanged.
            odbcDefn.ExtractType = (ODBCExtractionType)definition.odbcExtractionType;

            return odbcDefn;
        }
    }
}
