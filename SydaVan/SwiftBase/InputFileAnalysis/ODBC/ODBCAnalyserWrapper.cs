/*
 * Runs an OdbcAnalyser over a stored ODBC definition and hands the outcome to FinishedProc
 * subscribers as one SomeStruct. Go builds the analyser, calls Analyse, then packs the field
 * lengths, format, record count, record length and a header made from the field names. Limit
 * violations, I/O failures and Unicode errors become failure results that carry the exception
 * message.
 */
using System;
using System.Data.Odbc;
using System.IO;
using System.Windows.Forms;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.InputFileAnalysis.File;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.Readers.Exceptions;


namespace SydaVan.SwiftBase.InputFileAnalysis.ODBC
{
    public class OdbcAnalyserWrapper
    {
        private bool checkForUnicode = true;
        private ODBCDefinition v_odbcDefinition;
        public bool CheckForUnicode { set => checkForUnicode = value; }

        public Guid ID { get; set; }
        /// <summary>
        /// The id is copied into every result, so a listener handling several wrappers can tell
        /// which request finished.
        /// </summary>
        public OdbcAnalyserWrapper(Guid id, ODBCDefinition odbcDefinition)
        {
            this.ID = id;
            v_odbcDefinition = odbcDefinition;
        }

        public delegate void FinishedHandler(SomeStruct s);
        public event FinishedHandler FinishedProc = null;

        /// <summary>
        /// Always raises FinishedProc once, with either a full result or a failure reason;
        /// exceptions of other types escape before it is raised.
        /// </summary>
        public void Go()
        {
            // Each path that reaches the invocation below assigns q, so the default value is never
            // delivered.
            SomeStruct q = default;
            try
            {
                var encoding = CsvReader.defaultEncoding;
                // A fixed value of 1 is passed in the result's float slot.
                float KB_FloatCancelled = 1.0f;

                var analyser = new OdbcAnalyser(v_odbcDefinition);
                analyser.Analyse();
                // The header is built only after Analyse, because FieldNames is filled during
                // analysis.
                var hr = new HeaderRecord(analyser.FieldNames);

                q = new SomeStruct(
                    ID,
                    analyser.MaximumFieldLengths, analyser.FileFormat, analyser.TotalRecords,
                    ' ', false, ' ', analyser.RecordLength,
                    hr, encoding, KB_FloatCancelled, false
                    );
            }
            catch (MaximumFieldLengthExceededException e)
            {
                q = new SomeStruct(ID, FileAnalysisResult.FieldOverMaxLength, e.Message);
            }
            catch (TooManyFieldsException tm)
            {
                // Catch order doesn't matter here, since each handler maps its own exception type
                // to a distinct result.
                q = new SomeStruct(ID, FileAnalysisResult.TooManyFields, tm.Message);
            }
            catch (IOException ioe)
            {
                // IOException covers both file errors and user cancellation from the analyser.
                q = new SomeStruct(ID, ioe.Message);
            }
            catch (UnicodeDataException uni)
            {
                q = new SomeStruct(ID, FileAnalysisResult.UnicodeData, uni.Message);
            }

            // With no subscriber the result is dropped, but analysis still ran and the reader was
            // already closed.
            this.FinishedProc?.Invoke(q);
        }
    }
}
