using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.Readers.KBCSV;

using System;
using System.Collections.Generic;
using System.Data;

namespace SydaVan.SwiftBase.Readers
{
    /// <summary>
    /// Wraps CsvReader for delimited (Xsv) and fixed-width (Fxd) text files. Field names and
    /// lengths come from the input definition when one is given.
    /// </summary>
    public class TxtReader
    {
        #region Private members
        private CsvReader fFileReader;
        private string fFileFullPath;
        private AnalyserInputDefinition fFileDefinition;
        private HeaderRecord fHeaderRecord;
        private KBFileFormat fKBFormat;
        private bool fImportedFromFile = false;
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
        /// Maps the definition's format to a single separator character. Tab is char code 9. A
        /// custom Delimited separator must be exactly one character, or this throws.
        /// </summary>
        private void InitSeperator()
        {
            // Determine the seperator between fields
            if ((string)fFileDefinition.FileType.Format.ToString() == FileEnums.Format.CSVDelimited.ToString())
            {
                fSeperator = ',';
            }
            else
            {
                if ((string)fFileDefinition.FileType.Format.ToString() == FileEnums.Format.PipeDelimited.ToString())
                {
                    fSeperator = '|';
                }
                else
                {
                    if ((string)fFileDefinition.FileType.Format.ToString() == FileEnums.Format.TabDelimited.ToString())
                    {
                        fSeperator = (char)009;
                    }
                    else
                    {
                        if ((string)fFileDefinition.FileType.Format.ToString() == FileEnums.Format.Delimited.ToString())
                        {
                            if (fFileDefinition.FileType.Seperator.Length == 1)
                            {
                                fSeperator = fFileDefinition.FileType.Seperator.Substring(0, 1)[0];
                            }
                            else
                            {
                                throw new Exception("Seperator for Delimited file should be a single character and has been defined as " + fFileDefinition.FileType.Seperator);
                            }
                        }
                        else
                        {
                            if ((string)fFileDefinition.FileType.Format.ToString() == FileEnums.Format.SQL.ToString())
                            {
                                fSeperator = '!';
                            }
                            else
                            {
                                throw new Exception("InitSeperator(): Don't recognise file type " + fFileDefinition.FileType.Format);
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
            if (fKBFormat == KBFileFormat.Fxd)
            {
                fFileReader = new CsvReader(fFileFullPath, fFileDefinition.FileType.MetaSuffix, KBFileFormat.Fxd);
            }
            else
            {
                if (fKBFormat == KBFileFormat.Xsv)
                {
                    fFileReader = new CsvReader(fFileFullPath, fFileDefinition.FileType.MetaSuffix, KBFileFormat.Xsv);
                    fFileReader.Seperator = fSeperator;
                    fFileReader.HasHeaderRecord = fFileDefinition.FileType.HasHeaderRecord;
                    if (fFileDefinition.FileType.HasHeaderRecord)
                    {
                        // Only the first configured header record number is used.
                        fFileReader.HeaderRecordNumber = fFileDefinition.FileType.HeaderRecordNumber[0];
                    }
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
            foreach (FileDefinitionField field in fFileDefinition.FieldDefinitions)
            {
                fHeaderRecord.FieldNames.Add(field.StructureName);
                fHeaderRecord.FieldLengths.Add(field.Length);
            }

            if (fFileDefinition.FileType.Format.ToString() == "fixed_fld")
            {
                fKBFormat = KBFileFormat.Fxd;
                // For fixed-width files the lengths come from the definition, and the file is
                // never scanned for them.
                fImportedFromFile = true;
            } 
            else
            {
                fKBFormat = KBFileFormat.Xsv;
                InitSeperator();
                fImportedFromFile = false;
            }
            fHeaderRecordDefined = fileDefinition.FileType.HasHeaderRecord;
        }

        public DataRecord First()
        {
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
        /// Reads on from the current position to EOF. The reader must already be open. If nothing
        /// is left to read, it returns null.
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

        /// <summary>
        /// Goes back by reopening only when the target is before the current position. It returns
        /// null when the file ends first.
        /// </summary>
        public DataRecord ReadRecordNumber(long recordNumber)
        {
            if (recordNumber < fFileReader.Current)
            {
                OpenReader();
            }
            DataRecord retRecord = null;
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
                retVal = fHeaderRecord.FieldLengths;
            }
            else
            {
                if (fKBFormat == KBFileFormat.Xsv)
                {
                    Boolean seekHeader = fHeaderRecordDefined;
                    for (int i = 0; i < fHeaderRecord.FieldLengths.Count; i++)
                    {
                        fHeaderRecord.FieldLengths[i] = 0;
                    }
                    OpenReader();
                    // Turns off record expansion so each row's real field count and raw lengths
                    // are measured. This stays set after the method ends.
                    fFileReader.ExpandOutputRecords = false;
                    DataRecord aRecord = ReadDataRecord();
                    if ((aRecord != null) && seekHeader)
                    {
                        aRecord = ReadDataRecord();
                    }
                    while (aRecord != null)
                    {
                        if (aRecord.Fields.Count > fHeaderRecord.FieldLengths.Count)
                        {
                            while (aRecord.Fields.Count > fHeaderRecord.FieldLengths.Count)
                            {
                                fHeaderRecord.FieldLengths.Add(0);
                            }
                        }
                        for (int i = 0; i < aRecord.Fields.Count; i++)
                        {
                            int fieldlength = aRecord.Fields[i].Length;
                            if (fieldlength > fHeaderRecord.FieldLengths[i])
                            {
                                fHeaderRecord.FieldLengths[i] = fieldlength;
                            }
                        }
                        aRecord = fFileReader.ReadDataRecord();
                    }
                    retVal = fHeaderRecord.FieldLengths;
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
            if (fFileReader == null)
            {
                OpenReader();
            }
            DataTable retdt = new DataTable();
            for (int i = 0; i < fHeaderRecord.FieldNames.Count; i++)
            {
                retdt.Columns.Add(fHeaderRecord.FieldNames[i]);
            }
            ICollection<DataRecord> records = fFileReader.ReadDataRecords(n);
            foreach (DataRecord record in records)
            {
                if (record.Fields.Count > retdt.Columns.Count)
                {
                    throw new InvalidOperationException(string.Format("Record has {0} fields but only {1} columns are defined", record.Fields.Count, retdt.Columns.Count));
                }
                fill_tblFieldHeader(retdt, record.Fields);
            }
            return retdt;
        }

        /// <summary>
        /// Returns -1 until a reader has been opened.
        /// </summary>
        public long Current()
        {
            if (fFileReader == null)
            {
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
