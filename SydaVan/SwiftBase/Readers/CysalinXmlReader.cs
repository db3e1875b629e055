/*
 * Reads an XML file described by an ODBC definition as a flat table of records. The definition's
 * tables are split into included record elements and the rest. GetFieldNames scans the whole file
 * once to build column names. ReadFile then walks the shared forward-only reader and fills a
 * reused list of XmlDataField values until the end tag of the first included table.
 * GetAsDataTable, GetTotalRecords, GetMaxFieldLengths and UnicodeDataExists each create a fresh
 * reader, loop on ReadFile and close it again. First and ReadDataRecord keep the reader open
 * between calls so records can be pulled one at a time, and Current is reset to 0 whenever a
 * reader is created.
 */
using SydaVan.SwiftBase.DataDefinitions.ODBC;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.Readers.KBCSV;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace SydaVan.SwiftBase.Readers
{
    public class CysalinXmlReader
    {
        #region Private members
        /// <summary>
        /// Supplies the file path and the list of XML table definitions used by every scan.
        /// </summary>
        private ODBCDefinition _odbcDefinition;
        private HeaderRecord _headerRecord;
        /// <summary>
        /// Counts records handed out by ReadDataRecord since the current reader was created.
        /// </summary>
        private long fCurrent = 0;
        /// <summary>
        /// Shared reader advanced by ReadFile; CloseReader sets it to null, and ReadDataRecord
        /// reopens it from the start when it finds null.
        /// </summary>
        private XmlTextReader fXmlReader;
        private bool fXmlReaderOpen;
        /// <summary>
        /// Tables marked Include, in definition order; the end tag of the entry at index 0 ends a
        /// record in ReadFile.
        /// </summary>
        private List<string> fRecordElement;
        private List<string> fParentRecordElements;
        /// <summary>
        /// Every table name; an element with one of these names is treated as a table container
        /// rather than as a field.
        /// </summary>
        private List<string> fAllRecordElements;
        /// <summary>
        /// One entry per column from GetFieldNames, in the same order; built once by ClearValues
        /// and then reused, with values blanked before each record.
        /// </summary>
        private List<XmlDataField> fFieldValues;
        #endregion Private members

        #region Public properties
        public long Current
        {
            get { return fCurrent; }
            set { fCurrent = value; }
        }

        public List<string> TableNames
        {
            // Infers a schema from the whole file on every read of this property; nothing is
            // cached.
            get { return GetSchemaFieldNamesFromTableStructures(); }
        }

        #endregion

        #region Public methods
        #region Constructors
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="odbcDefinition">The odbc definition for this XML file.</param>
        public CysalinXmlReader(ODBCDefinition odbcDefinition)
        {
            _odbcDefinition = odbcDefinition;
            // The element lists must exist before any scan, since GetFieldNames and ReadFile
            // consult them.
            FindRecordElements();
        }

        /// <summary>
        /// The header record is attached to every DataRecord returned; the other constructor leaves
        /// it null.
        /// </summary>
        public CysalinXmlReader(ODBCDefinition odbcDefinition, HeaderRecord headerRecord)
        {
            _odbcDefinition = odbcDefinition;
            _headerRecord = headerRecord;
            FindRecordElements();
        }

        /// <summary>
        /// Keeps definition order, so the first included table ends up at index 0 of
        /// fRecordElement.
        /// </summary>
        private void FindRecordElements()
        {
            fRecordElement = new List<string>();
            fParentRecordElements = new List<string>();
            fAllRecordElements = new List<string>();
            foreach (XmlTableDefinition tableDefinition in _odbcDefinition.XmlTables)
            {
                fAllRecordElements.Add(tableDefinition.TableName);
                if (tableDefinition.Include)
                {
                    fRecordElement.Add(tableDefinition.TableName);
                }
                else
                {
                    fParentRecordElements.Add(tableDefinition.TableName);
                }
            }
        }
        #endregion Constructors
        #region Table methods

        /// <summary>
        /// Columns come from the same GetFieldNames list that builds fFieldValues, so
        /// GetAsDataTable can assign every field by name.
        /// </summary>
        private DataTable WriteFieldNamesAsDataTable()
        {
            DataTable dataTable = new DataTable();

            List<string> fieldNames = GetFieldNames();
            foreach (string fieldname in fieldNames)
            {
                dataTable.Columns.Add(fieldname);
            }

            return dataTable;
        }

        /// <summary>
        /// Returns a list of all the fields in the xml
        /// Uses the fields found in the first records of thye xml (element depth + element name)
        /// </summary>
        /// <returns></returns>
        public List<string> GetFieldNames()
        {
            // Despite its name, fieldnames works as a stack of the table elements currently open;
            // tmpFields holds the result.
            List<string> fieldnames = new List<string>();
            // While store is true, the first non-table element seen before any table element (for
            // example a wrapping root) is skipped; store is cleared by that skip or by any table
            // element.
            bool store = true;
            // Starts true so that elements met before any table element still count as fields.
            bool isrecord = true;
            List<string> tmpFields = new List<string>();
            // Uses its own reader rather than fXmlReader, so it can run while fXmlReader is open
            // (ClearValues calls it from ReadFile).
            XmlTextReader xmlReader = new XmlTextReader(_odbcDefinition.Filepath);
            xmlReader.DtdProcessing = DtdProcessing.Parse;
            // With a null resolver, external DTDs and entities are not fetched.
            xmlReader.XmlResolver = null;
            while (xmlReader.Read())
            {
                XmlNodeType aType = xmlReader.NodeType;
                switch (aType)
                {
                    case XmlNodeType.Element:    // Element start
                        // A table element is pushed onto the stack; only included tables
                        // contribute their attributes as fields.
                        if (fAllRecordElements.Contains(xmlReader.Name))
                        {
                            store = false;
                            fieldnames.Add(xmlReader.Name);
                            isrecord = fRecordElement.Contains(xmlReader.Name);
                            if (isrecord)
                            {
                                if (xmlReader.AttributeCount > 0)
                                {
                                    while (xmlReader.MoveToNextAttribute())
                                    {
                                        // Attributes are named table_attribute, e.g. <Order
                                        // id="5"> gives Order_id.
                                        string name = fieldnames[fieldnames.Count - 1] + '_' + xmlReader.Name;
                                        // Duplicates are dropped, so each name appears once, in
                                        // order of first occurrence anywhere in the file.
                                        if (!tmpFields.Contains(name))
                                        {
                                            tmpFields.Add(name);
                                        }

                                    }
                                }
                            }
                        }
                        else
                        {
                            if (isrecord)
                            {
                                if (store)
                                {
                                    store = false;
                                }
                                else
                                {
                                    string name = "";
                                    // With more than one included table, names get the innermost
                                    // open table as prefix (Line plus Qty gives Line_Qty); with
                                    // one, or with no table open, the bare element name is used.
                                    if (fRecordElement.Count > 1 && fieldnames.Count > 0)
                                    {
                                        name = fieldnames[fieldnames.Count - 1] + '_' + xmlReader.Name;
                                    }
                                    else
                                    {
                                        name = xmlReader.Name;
                                    }
                                    if (!tmpFields.Contains(name))
                                    {
                                        tmpFields.Add(name);
                                    }
                                }

                            }
                        }
                        break;
                    case XmlNodeType.EndElement: //Display End Element
                        // Pops only when the end tag matches the top and at least two entries
                        // remain, so the outermost table stays; isrecord then follows the new top.
                        if (fieldnames.Count > 1 && fieldnames[fieldnames.Count - 1] == xmlReader.Name)
                        {
                            fieldnames.Remove(xmlReader.Name);
                            isrecord = fRecordElement.Contains(fieldnames[fieldnames.Count - 1]);
                        }
                        break;
                }

            }
            xmlReader.Close();
            return tmpFields;
        }

        /// <summary>
        /// Returns element values either as individual records or by combining 
        /// nested elements
        /// </summary>
        /// <param name="numrows"></param>
        /// <returns></returns>
        public DataTable GetAsDataTable(int numrows)
        {
            DataTable dataTable = WriteFieldNamesAsDataTable();
            // A fresh reader means rows always start at the first record, whatever ReadDataRecord
            // had reached.
            OpenFullReader();
            int rowcount = 0;
            // Stops after numrows rows or when ReadFile finds no more; zero or a negative count
            // yields the empty table with its columns.
            while (rowcount < numrows)
            {
                if (ReadFile())
                {
                    DataRow dataRow = dataTable.NewRow();
                    foreach (XmlDataField fieldValue in fFieldValues)
                    {
                        dataRow[fieldValue.Name] = fieldValue.Value;
                    }
                    dataTable.Rows.Add(dataRow);
                }
                else
                {
                    break;
                }
                rowcount++;
            }
            // The reader is left null, so a later ReadDataRecord restarts from the first record.
            CloseReader();

            return dataTable;
        }

        /// <summary>
        /// Blanks values but keeps the list, so a field absent from the next record reads as ""
        /// instead of keeping the previous value.
        /// </summary>
        private void ClearFieldValues()
        {
            foreach (XmlDataField fieldValue in fFieldValues)
            {
                fieldValue.Value = "";
            }
        }

        /// <summary>
        /// Used by GetAsDataTable to loop through and retrieve the raw field values from an XML file
        /// </summary>
        /// <returns></returns>
        private bool ReadFile()
        {
            // The table stack starts empty on each call, so nothing opened by the previous record
            // carries over.
            List<string> fieldnames = new List<string>();
            bool found = false;
            // Unlike GetFieldNames, isrecord starts false here, so elements before the first table
            // element of this call are ignored.
            bool isrecord = false;
            bool ended = false;
            string readingfor = "";

            // The first call builds the field list with a full scan of the file; later calls only
            // blank the values.
            if (fFieldValues == null)
            {
                ClearValues();
            }
            else
            {
                ClearFieldValues();
            }

            // Ends at end of file or right after the closing tag of the first included table; the
            // reader stays there for the next call.
            while (!fXmlReader.EOF && !ended && fXmlReader.Read())
            {
                XmlNodeType aType = fXmlReader.NodeType;
                switch (aType)
                {
                    case XmlNodeType.Element:    // Element start
                        if (fAllRecordElements.Contains(fXmlReader.Name))
                        {
                            fieldnames.Add(fXmlReader.Name);
                            isrecord = fRecordElement.Contains(fXmlReader.Name);
                            if (isrecord)
                            {
                                if (fXmlReader.AttributeCount > 0)
                                {
                                    while (fXmlReader.MoveToNextAttribute())
                                    {
                                        // Uses the same table_attribute naming as GetFieldNames so
                                        // the names match fFieldValues.
                                        string readfor = fieldnames[fieldnames.Count - 1] + '_' + fXmlReader.Name;
                                        foreach (XmlDataField fieldValue in fFieldValues)
                                        {
                                            if (fieldValue.Name.Equals(readfor))
                                            {
                                                fieldValue.Value = fXmlReader.Value;
                                                found = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same naming rule as GetFieldNames; the name is kept in readingfor so
                            // the following Text node is stored under it.
                            if (fRecordElement.Count > 1 && fieldnames.Count > 0)
                            {
                                readingfor = fieldnames[fieldnames.Count - 1] + '_' + fXmlReader.Name;
                            }
                            else
                            {
                                readingfor = fXmlReader.Name;
                            }
                            if (isrecord)
                            {
                                foreach (XmlDataField fieldValue in fFieldValues)
                                {
                                    if (fieldValue.Name.Equals(readingfor))
                                    {
                                        fieldValue.Value = fXmlReader.Value;
                                        found = true;
                                        break;
                                    }
                                }
                            }

                        }
                        break;
                    // Text goes to the field named by the last readingfor; names not in
                    // fFieldValues are ignored, and only element or attribute matches set found.
                    case XmlNodeType.Text: //Display Text
                        if (isrecord)
                        {
                            foreach (XmlDataField fieldValue in fFieldValues)
                            {
                                if (fieldValue.Name.Equals(readingfor))
                                {
                                    fieldValue.Value = fXmlReader.Value;
                                    break;
                                }
                            }
                        }
                        break;
                    case XmlNodeType.EndElement: //Display End Element
                        // Needs at least one included table; with none, this indexing throws on
                        // the first end tag.
                        if (fRecordElement[0].Equals(fXmlReader.Name))
                        {
                            ended = true;
                        }
                        else
                        {
                            if (fieldnames.Count > 1 && fieldnames[fieldnames.Count - 1] == fXmlReader.Name)
                            {
                                fieldnames.Remove(fXmlReader.Name);
                                isrecord = fRecordElement.Contains(fieldnames[fieldnames.Count - 1]);
                            }
                        }
                        break;
                }

            }
            // True only when some field or attribute name matched and the reader has not hit end
            // of file.
            return found && !fXmlReader.EOF;
        }

        /// <summary>
        /// Besides building the reader, resets Current to 0 and builds the field list if none
        /// exists yet, so callers can use fFieldValues right after opening.
        /// </summary>
        private XmlTextReader CreateUnopenedReader()
        {
            XmlTextReader tmpReader = new XmlTextReader(_odbcDefinition.Filepath);
            tmpReader.DtdProcessing = DtdProcessing.Parse;
            tmpReader.XmlResolver = null;
            fXmlReaderOpen = false;
            Current = 0;

            if (fFieldValues == null)
            {
                ClearValues();
            }
            return tmpReader;
        }

        private void OpenFullReader()
        {
            fXmlReader = CreateUnopenedReader();
        }

        /// <summary>
        /// Replaces the list with fresh fields, each starting with an empty value.
        /// </summary>
        private void ClearValues()
        {
            fFieldValues = new List<XmlDataField>();
            List<string> globalfields = GetFieldNames();
            foreach (string fieldname in globalfields)
            {
                XmlDataField tmpfield = new XmlDataField(fieldname);
                fFieldValues.Add(tmpfield);
            }
        }

        /// <summary>
        /// Returns the number of records in the xml file - ie. element records of a type
        /// </summary>
        /// <returns></returns>
        public long GetTotalRecords()
        {
            // Counts successful ReadFile calls over a fresh reader; any ReadDataRecord position is
            // lost and Current is reset.
            long totalrecords = 0;
            OpenFullReader();
            while (ReadFile())
            {
                totalrecords = totalrecords + 1;
            }
            CloseReader();

            return totalrecords;
        }

        /// <summary>
        /// Reopens the file, so this returns the first record (or null when none) and leaves
        /// Current at 1 after a hit.
        /// </summary>
        public DataRecord First()
        {
            OpenFullReader();
            DataRecord retRecord = ReadDataRecord();
            return retRecord;
        }

        public DataRecord Last()
        {
            // After a run of ReadDataRecord calls, Current is the number of the last record
            // returned, which is read again from the start.
            long positiontext = Current;
            DataRecord retRecord = ReadRecordNumber(positiontext);
            return retRecord;
        }
        /// <summary>
        /// Reads the next available xml record.
        /// </summary>
        /// <returns>Record</returns>
        public DataRecord ReadDataRecord()
        {
            // Stays true unless a record is read; the return turns true into null.
            bool found = true;
            DataRecord retRecord = new DataRecord(_headerRecord);
            try
            {
                if (fXmlReader == null) { OpenFullReader(); }
                if (ReadFile())
                {
                    List<string> retFields = new List<string>();
                    foreach (XmlDataField fieldValue in fFieldValues)
                    {
                        // Values are copied in fFieldValues order, which matches GetFieldNames and
                        // the data table columns.
                        retFields.Add(fieldValue.Value);
                    }
                    retRecord = new DataRecord(_headerRecord, retFields);
                    found = false;
                    Current++;
                }
            }
            catch (Exception e)
            {
                // The reader is closed before rethrowing, and only the original message is kept in
                // the new exception.
                CloseReader();
                throw new Exception("Error reading XML - Error Message: " + e.Message);
            }
            return found ? null : retRecord;
        }

        /// <summary>
        /// Uses a 1-based position and always reads again from the start. A record number at or
        /// below zero leaves the empty record. A number past the end returns null.
        /// </summary>
        public DataRecord ReadRecordNumber(long recordNumber)
        {
            DataRecord retRecord = new DataRecord(_headerRecord);
            try
            {
                OpenFullReader();
                // Each successful ReadDataRecord raises Current by one, so asking for 3 reads
                // three records and returns the third; null if the file ends first.
                while (Current < recordNumber)
                {
                    retRecord = ReadDataRecord();
                    if (retRecord == null)
                    {
                        break;
                    }
                }
                // The reader is closed after each lookup, so the next ReadDataRecord restarts at
                // record 1.
                CloseReader();
            }
            catch (Exception e)
            {
                CloseReader();
                throw new Exception("Error reading XML file - Error Message: " + e.Message);
            }
            return retRecord;
        }

        /// <summary>
        /// Needs an open reader: calling it when fXmlReader is null throws.
        /// </summary>
        public void CloseReader()
        {
            fXmlReader.Close();
            fXmlReader = null;
        }

        public List<int> GetMaxFieldLengths(out long totalrecords)
        {
            totalrecords = 0;
            List<int> maxfieldlengths = new List<int>();
            OpenFullReader();
            // fFieldValues is filled at this point because OpenFullReader builds it on first use.
            for (int i = 0; i < fFieldValues.Count; i++)
            {
                maxfieldlengths.Add(0);
            }
            while (ReadFile())
            {
                totalrecords = totalrecords + 1;
                for (int i = 0; i < fFieldValues.Count; i++)
                {
                    // Lengths are measured after trimming, so "  abc " counts as 3.
                    int fieldlength = fFieldValues[i].Value.Trim().Length;
                    if (fieldlength > maxfieldlengths[i])
                    {
                        maxfieldlengths[i] = fieldlength;
                    }
                }
            }
            CloseReader();

            return maxfieldlengths;
        }
        #endregion Table methods

        #region XML Schema (XSD) processing
        /// <summary>
        /// Infers an XSD from the file, then loads each inferred schema into a DataSet to get the
        /// table names a DataSet would create.
        /// </summary>
        private List<string> GetSchemaFieldNamesFromTableStructures()
        {
            List<string> retval = new List<string>();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.XmlResolver = null;
                settings.DtdProcessing = DtdProcessing.Parse;
                XmlReader reader = XmlReader.Create(_odbcDefinition.Filepath, settings);
                XmlSchemaSet Schemas = new XmlSchemaSet();
                XmlSchemaInference inference = new XmlSchemaInference();
                // Inference reads the whole file through the first reader.
                Schemas = inference.InferSchema(reader);
                foreach (XmlSchema schema in Schemas.Schemas())
                {
                    MemoryStream ms = new MemoryStream();
                    XmlWriter writer = XmlWriter.Create(ms);
                    schema.Write(writer);
                    // Rewinds the stream so the second reader parses the schema just written from
                    // its start.
                    ms.Position = 0;

                    XmlReader reader2 = XmlReader.Create(ms);
                    DataSet ds = new DataSet();
                    ds.ReadXmlSchema(reader2);
                    foreach (DataTable dt in ds.Tables)
                    {
                        retval.Add(dt.TableName);
                    }
                    writer.Flush();
                    writer.Close();
                    reader.Close();
                    reader2.Close();
                }

            }
            catch (Exception e)
            {
                // Wraps any failure with the file path and the original message.
                throw new Exception("An error has occurred processing the XML Schema defined by: " + _odbcDefinition.Filepath + "\n" + e.Message);
            }
            return retval;
        }
        #endregion XML Schema (XSD) processing

        #region Batch conversion methods
        /// <summary>
        /// Stops at the first field with any character above 255. The data type in the result is
        /// always empty.
        /// </summary>
        public UnicodeFieldResult UnicodeDataExists()
        {
            // Opened outside the try; the finally block closes the reader even when a match
            // returns early.
            OpenFullReader();
            try
            {
                while (ReadFile())
                {
                    foreach (XmlDataField fieldValue in fFieldValues)
                    {
                        if (ContainsUnicodeCharacter(fieldValue.Value.ToString()))
                        {
                            return new UnicodeFieldResult(true, "", fieldValue.Name);
                        }
                    }
                }
            }
            finally
            {
                CloseReader();
            }
            return new UnicodeFieldResult(false);
        }

        public void CheckForUnicodeData()
        {

            UnicodeFieldResult unicodeResult = UnicodeDataExists();
            if (unicodeResult.IsUnicode)
            {
                string error = $"The table {unicodeResult.FieldName} indicates it contains Unicode data. Check the FetchingData ODBCDefinition";
                throw new XmlException(error);
            }
        }


        public bool ContainsUnicodeCharacter(string input)
        {
            // Only code points above 255 count, so Latin-1 characters such as é (233) are not
            // treated as Unicode.
            return input.Any(c => c > byte.MaxValue);
        }
        #endregion Batch conversion methods
        #endregion Public methods
    }

    /// <summary>
    /// A named field value used by the reader; Value starts as an empty string.
    /// </summary>
    public class XmlDataField
    {
        private string fName = "";
        private string fValue = "";

        public XmlDataField(string fieldname)
        {
            fName = fieldname;
        }

        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }

        public string Value
        {
            get { return fValue; }
            set { fValue = value; }
        }
    }
}
