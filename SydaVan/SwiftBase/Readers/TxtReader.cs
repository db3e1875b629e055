/*
 * Reads delimited or fixed-width text files through a CsvReader. The file is set up either from a
 * path and format or from an AnalyserInputDefinition that supplies column names, lengths, format
 * and header flag. OpenReader creates or recreates the shared CsvReader and reads the header into
 * fHeaderRecord, and the record methods then pull from it in order. First, and ReadRecordNumber
 * when going backwards, reopen it, while ReadDataRecord and Last continue from the current
 * position. TotalRecords and GetMaxFieldLengths reopen the file, turn off record expansion and
 * skip one leading record when a header is declared.
 */
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.Readers.KBCSV;

using System;
using System.Collections.Generic;
using System.Data;

namespace SydaVan.SwiftBase.Readers
{
    public class TxtReader
    {
        #region Private members
        /// <summary>
        /// Created by OpenReader; ReadDataRecord, Last, ReadRecordNumber and CloseReader need it to
        /// exist already.
        /// </summary>
        private CsvReader fFileReader;
        private string fFileFullPath;
        private AnalyserInputDefinition fFileDefinition;
        private HeaderRecord fHeaderRecord;
        private KBFileFormat fKBFormat;
        /// <summary>
        /// True only for FlatFixed definitions; GetMaxFieldLengths then returns the defined lengths
        /// without reading the file.
        /// </summary>
        private bool fImportedFromFile = false;
        /// <summary>
        /// Defaults to a comma; the path-and-format constructor never changes it, but the property
        /// can.
        /// </summary>
        private char fSeperator = ',';
        private bool fHeaderRecordDefined = false;
        #endregion Private members

        /// <summary>
        /// Initializes a new instance of the <see cref="TxtReader" /> class.
        /// </summary>
        public TxtReader()
        {
        }
        #region Properties
        public KBFileFormat KbFormat
        {
            get { return fKBFormat; }
            set { fKBFormat = value; }
        }

        public bool HeaderRecordDefined
        {
            get { return fHeaderRecordDefined; }
            set { fHeaderRecordDefined = value; }
        }

        public char Seperator
        {
            get
            {
                return fSeperator;
            }
            set { fSeperator = value; }
        }
        
        /// <summary>
        /// Maps the definition's format string to a field separator; any format not listed here
        /// throws.
        /// </summary>
        private void InitSeperator()
        {
            // Determine the seperator between fields
            if ((string)fFileDefinition.format.ToString() == FileEnums.Format.CSVDelimited.ToString())
            {
                fSeperator = ',';
            }
            else
            {
                if ((string)fFileDefinition.format.ToString() == FileEnums.Format.PipeDelimited.ToString())
                {
                    fSeperator = '|';
                }
                else
                {
                    if ((string)fFileDefinition.format.ToString() == FileEnums.Format.TabDelimited.ToString())
                    {
                        // Character code 9 is the tab character.
                        fSeperator = (char)009;
                    }
                    else
                    {
                        if ((string)fFileDefinition.format.ToString() == FileEnums.Format.Delimited.ToString())
                        {
                            // A custom separator must be exactly one character; an empty or longer
                            // string throws.
                            if (fFileDefinition.seperator.Length == 1)
                            {
                                fSeperator = fFileDefinition.seperator.Substring(0, 1)[0];
                            }
                            else
                            {
                                throw new Exception("Seperator for Delimited file should be a single character and has been defined as " + fFileDefinition.seperator);
                            }
                        }
                        else
                        {
                            if ((string)fFileDefinition.format.ToString() == FileEnums.Format.SQL.ToString())
                            {
                                fSeperator = '!';
                            }
                            else
                            {
                                throw new Exception("InitSeperator(): Don't recognise file type " + fFileDefinition.format);
                            }
                        }
                    }
                } // Pipe
            } // CSV
        } // method

        /// <summary>
        /// Gets the header record.
        /// </summary>
        /// <value>The header record.</value>
        public HeaderRecord HeaderRecord
        {
            get
            {
                return fHeaderRecord;
            }
        }
        #endregion Properties

        #region Public methods

        #region File Open methods
        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <returns>Header Record</returns>
        public HeaderRecord OpenReader()
        {
            // The old reader is disposed so reopening always starts at the first line.
            if (fFileReader != null)
            {
                fFileReader.Dispose();
            }
            if (fKBFormat == KBFileFormat.Fxd)
            {
                fFileReader = new CsvReader(fFileFullPath, fFileDefinition?.Encoding, KBFileFormat.Fxd);
            }
            else
            {
                if (fKBFormat == KBFileFormat.Xsv)
                {
                    fFileReader = new CsvReader(fFileFullPath, fFileDefinition?.Encoding, KBFileFormat.Xsv);
                    // Only delimited files get the separator; fixed-width files do not use it.
                    fFileReader.ValueSeparator = fSeperator;
                }
            }

            fFileReader.SkipEmptyRecords = true;
            fFileReader.ExpandOutputRecords = true;
            fFileReader.ReadHeaderRecord(fHeaderRecord);

            return fHeaderRecord;
        }


        public void CloseReader()
        {
            fFileReader.Dispose();
        }
        #endregion File Open methods
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TxtReader" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="format">The format.</param>
        public TxtReader(string filePath, KBFileFormat format)
        {
            // No definition here, so a null encoding is passed to CsvReader and the header starts
            // empty.
            fFileFullPath = filePath;
            fFileDefinition = null;
            fKBFormat = format;
            fImportedFromFile = false;
            fHeaderRecord = new HeaderRecord();
        }
         
        /// <summary>
        /// Initializes a new instance of the <see cref="TxtReader" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="fileDefinition">The file definition.</param>
        public TxtReader(string filePath, AnalyserInputDefinition fileDefinition)
        {
            fFileFullPath = filePath;
            fFileDefinition = fileDefinition;
            fHeaderRecord = new HeaderRecord();
            // Header names and lengths follow the definition's field order.
            foreach (FileDefinitionField field in fFileDefinition.fields)
            {
                fHeaderRecord.Values.Add(field.name);
                fHeaderRecord.Lengths.Add(field.len);
            }

            // Only FlatFixed is fixed width; every other format is read as delimited and must be
            // known to InitSeperator, or construction throws.
            if (fFileDefinition.format == FileEnums.Format.FlatFixed.ToString())
            {
                fKBFormat = KBFileFormat.Fxd;
                fImportedFromFile = true;
            } 
            else
            {
                fKBFormat = KBFileFormat.Xsv;
                InitSeperator();
                fImportedFromFile = false;
            }
            fHeaderRecordDefined = fileDefinition.header_rec;
        }

        public DataRecord First()
        {
            // Reopens, so this always returns the first record from the top of the file.
            OpenReader();
            DataRecord retRecord = fFileReader.ReadDataRecord();
            return retRecord;
        }

        public DataRecord ReadDataRecord()
        {
            DataRecord retRecord = fFileReader.ReadDataRecord();
            return retRecord;
        }

        /// <summary>
        /// Reads forward from the current position to the end and returns the last record found; if
        /// no records remain it returns null, and the reader is left at end of file.
        /// </summary>
        public DataRecord Last()
        {
            DataRecord retRecord = fFileReader.ReadDataRecord();
            DataRecord retRecordLast = retRecord;
            while (retRecord != null)
            {
                retRecordLast = retRecord;
                retRecord = fFileReader.ReadDataRecord();
            }          

            return retRecordLast;
        }

        public DataRecord ReadRecordNumber(long recordNumber)
        {
            // Reopens only when the target is at or before the reader's current position;
            // otherwise it keeps reading forward from where it is.
            if (recordNumber <= fFileReader.Current)
            {
                OpenReader();
            }
            DataRecord retRecord = null;
            // Returns null when the file ends first, or when the loop never runs because the
            // target is already reached.
            while (fFileReader.Current < recordNumber)
            {
                retRecord = fFileReader.ReadDataRecord();
                if (retRecord == null)
                {
                    break;
                }
            }
            return retRecord;
        }

        /// <summary>
        /// Writes field i into column i of one new row; the caller makes sure there are no more
        /// fields than columns.
        /// </summary>
        private void fill_tblFieldHeader(DataTable fieldHeader, IList<string> fields)
        {
            DataRow row = fieldHeader.NewRow();
            for (int i = 0; i < fields.Count; i++)
            {
                row[i] = fields[i].ToString();
            }
            fieldHeader.Rows.Add(row);
        }


        /// <summary>
        /// Processes the file to return the maximum lengths of the fields in the file.
        /// </summary>
        /// <returns></returns>
        public IList<int> GetMaxFieldLengths()
        {
            IList<int> retVal = null;
            if (fImportedFromFile)
            {
                retVal = fHeaderRecord.Lengths;
            }
            else
            {
                if (fKBFormat == KBFileFormat.Xsv)
                {
                    Boolean seekHeader = fHeaderRecordDefined;
                    for (int i = 0; i < fHeaderRecord.Lengths.Count; i++)
                    {
                        // Lengths live in the shared header record, so they are zeroed first and
                        // then overwritten by the scan.
                        fHeaderRecord.Lengths[i] = 0;
                    }
                    OpenReader();
                    fFileReader.ExpandOutputRecords = false;
                    // When a header line is declared, the first record read is discarded as that
                    // header.
                    DataRecord aRecord = ReadDataRecord();
                    if ((aRecord != null) && seekHeader)
                    {
                        aRecord = ReadDataRecord();
                    }
                    while (aRecord != null)
                    {
                        // Grows the list when a record has more fields than known, e.g. three
                        // lengths and a five-field record adds two zeros.
                        if (aRecord.Values.Count > fHeaderRecord.Lengths.Count)
                        {
                            while (aRecord.Values.Count > fHeaderRecord.Lengths.Count)
                            {
                                fHeaderRecord.Lengths.Add(0);
                            }
                        }
                        for (int i = 0; i < aRecord.Values.Count; i++)
                        {
                            int fieldlength = aRecord.Values[i].Length;
                            if (fieldlength > fHeaderRecord.Lengths[i])
                            {
                                fHeaderRecord.Lengths[i] = fieldlength;
                            }
                        }
                        // The reader is left open at end of file with expansion off until the next
                        // OpenReader.
                        aRecord = fFileReader.ReadDataRecord();
                    }
                    retVal = fHeaderRecord.Lengths;
                }
                else
                {
                    throw new Exception("GetMaxFieldLengths not defined for file type " + fKBFormat);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns up to the given number of records as a data table with the header fields as columns.
        /// </summary>
        /// <param name="n">The maximum number of records.</param>
        /// <returns></returns>
        public DataTable GetAsDataTable(int n)
        {
            // Opens only when there is no reader yet; otherwise it continues from the current
            // position, so repeated calls return successive batches.
            if (fFileReader == null)
            {
                OpenReader();
            }
            DataTable retdt = new DataTable();
            for (int i = 0; i < fHeaderRecord.Values.Count; i++)
            {
                retdt.Columns.Add(fHeaderRecord.Values[i]);
            }
            ICollection<DataRecord> records = fFileReader.ReadDataRecords(n);
            foreach (DataRecord record in records)
            {
                // More fields than header columns throws; fewer fields leave the trailing columns
                // DBNull.
                if (record.Values.Count > retdt.Columns.Count)
                {
                    throw new InvalidOperationException(string.Format("Record has {0} fields but only {1} columns are defined", record.Values.Count, retdt.Columns.Count));
                }
                fill_tblFieldHeader(retdt, record.Values);
            }
            return retdt;
        }

        public long Current()
        {
            if (fFileReader == null)
            {
                // -1 means no reader has been opened yet.
                return -1;
            }
            return fFileReader.Current;
        }

        /// <summary>
        /// Returns the number of data records in the file.
        /// </summary>
        /// <returns></returns>
        public long TotalRecords()
        {
            // Reopening loses any earlier read position; the header is skipped only when a first
            // record exists.
            if (fKBFormat == KBFileFormat.Xsv || fKBFormat == KBFileFormat.Fxd)
            {
                Boolean seekHeader = fHeaderRecordDefined;
                OpenReader();
                fFileReader.ExpandOutputRecords = false;
                DataRecord aRecord = ReadDataRecord();
                if ((aRecord != null) && seekHeader)
                {
                    aRecord = ReadDataRecord();
                }
                int totalrecords = 0;
                while (aRecord != null)
                {
                    totalrecords++;
                    aRecord = fFileReader.ReadDataRecord();
                }
                return totalrecords;
            }
            else
            {
                throw new Exception("TotalRecords not defined for file type " + fKBFormat);
            }
        }
        #endregion Public methods

    }
}
