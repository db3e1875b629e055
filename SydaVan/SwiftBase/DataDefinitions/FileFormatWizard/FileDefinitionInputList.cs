/*
 * Holds a list of input definitions and moves it to and from XML under the root element
 * inputdefinitions, using XmlSerializer with files, strings, text writers and XML writers. Two
 * further helpers read only the first input and turn its format, header flag, delimiter and field
 * names into label-to-value dictionaries for display. The class derives from
 * ExpandableObjectConverter and names itself as its converter, so it can appear as an expandable
 * settings node. The XML element for the list takes its name from the public inputs property, so
 * renaming that property changes the file format.
 */
using SydaVan.SwiftBase.DataDefinitions.Enums;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Format = SydaVan.SwiftBase.DataDefinitions.Enums.FileEnums.Format;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    [Serializable, XmlRoot(ElementName = "inputdefinitions"), Browsable(true), TypeConverter(typeof(FileDefinitionInputList)), Category("Input"), Description("Expand to change the default input definition settings for the application.")]
    public class FileDefinitionInputList : ExpandableObjectConverter
    {

        /// <summary>
        /// Starts as an empty list, so a new object serialises with no input entries.
        /// </summary>
        public List<AnalyserInputDefinition> inputs
        {
            get
            {
                return _files;
            }
            set
            {
                _files = value;
            }
        }
       
        private List<AnalyserInputDefinition> _files = new List<AnalyserInputDefinition>();

        public static FileDefinitionInputList FromXmlFile(string filename)
        {
            XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionInputList));
            // FileMode.Open throws FileNotFoundException for a missing file, and malformed XML or
            // a different root element makes Deserialize throw InvalidOperationException.
            FileStream reader = new FileStream(filename, FileMode.Open, FileAccess.Read);
            FileDefinitionInputList retval = (FileDefinitionInputList)serialiser.Deserialize(reader);
            reader.Close();
            return (retval);
        }

        /// <summary>
        /// Reads the text through a StringReader, so the encoding named in the XML declaration
        /// is not applied to it.
        /// </summary>
        public static FileDefinitionInputList FromXmlString(string xmlString)
        {
            XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionInputList));
            StringReader reader = new StringReader(xmlString);
            FileDefinitionInputList retval = (FileDefinitionInputList)serialiser.Deserialize(reader);
            return (retval);
        }

        public static string ToXmlString(FileDefinitionInputList theDefinition)
        {
            XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionInputList));
            // StringWriter reports UTF-16, so the XML declaration in the returned string names
            // utf-16 even if the text is later saved in another encoding.
            StringWriter w = new StringWriter();
            serialiser.Serialize(w, theDefinition);
            string s = w.ToString();

            return (s);
        }

        public static void ToXmlFile(FileDefinitionInputList theDefinition, string filePath)
        {
            XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionInputList));
            // A StreamWriter given only a path creates the file or overwrites an existing one and
            // writes UTF-8; Close flushes the text to disk.
            StreamWriter w = new StreamWriter(filePath);
            serialiser.Serialize(w, theDefinition);
            w.Close();
        }

        public static void ToTextWriter(FileDefinitionInputList theDefinition, TextWriter textWriter)
        {
            // The writer is not closed here; the caller owns it and closes it after use.
            XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionInputList));
            serialiser.Serialize(textWriter, theDefinition);
        }

        public static void ToXmlWriter(FileDefinitionInputList theDefinition, XmlWriter xmlWriter)
        {
            // As with the text writer, the caller owns the XmlWriter and must flush and close it.
            XmlSerializer serialiser = new XmlSerializer(typeof(FileDefinitionInputList));
            serialiser.Serialize(xmlWriter, theDefinition);
        }

        /// <summary>
        /// Builds labelled lines for showing the first input definition: a format label, a header
        /// flag, a delimiter for the Delimited format only, a blank separator, a heading, then one
        /// entry per field keyed by its 1-based position. The list must hold at least one entry,
        /// because indexing an empty list throws ArgumentOutOfRangeException, and a null first
        /// entry gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> ToStringList(FileDefinitionInputList theDefinition)
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            if (theDefinition.inputs[0] != null)
            {
               //fileDefinition desc
                Format fmt = (Format)Enum.Parse(typeof(Format), theDefinition.inputs[0].format);
                // fmt comes from Enum.Parse on the stored format string, which must name a Format
                // member exactly, with case, or give a number; any other text makes it throw
                // ArgumentException, and a number outside the defined members parses and falls to
                // the default branch.
                switch (fmt)
                {
                    case Format.NotDefined:
                        retval.Add("File Definition", "File Format Not Defined");
                        break;

                    case Format.TabDelimited:
                        retval.Add("File Definition", "Tab Delimited Format");
                        retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                        break;

                    case Format.CSVDelimited:
                        retval.Add("File Definition", "Comma Delimited Format");
                        retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                        break;

                    case Format.PipeDelimited:
                        retval.Add("File Definition", "Pipe Delimited Format");
                        retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                        break;

                    case Format.FlatDelimited:
                        retval.Add("File Definition", "Flat Delimited File");
                        retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                        break;

                    case Format.Delimited:
                        retval.Add("File Definition", "Delimited File");
                        // Only the Delimited format reports its separator, taken as stored in
                        // seperator.
                        retval.Add("Delimiter", theDefinition.inputs[0].seperator);
                        retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                        break;

                    // FlatFixed shows the same label as NotDefined but still adds the header-row
                    // line.
                    case Format.FlatFixed:
                        retval.Add("File Definition", "File Format Not Defined");
                        retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                        break;

                    default:
                        retval.Add("File Definition", "File Format Not Defined");
                        break;
                }

                //field stuff
                retval.Add("", "");
                // The entry with an empty key and value just added works as a blank separator
                // line; keys must be unique, so it can be added only once per dictionary.
                retval.Add("Fieldnames ->", "");
                // count gives each field a 1-based key such as "1" or "2"; digit strings cannot
                // clash with the text labels already added, so Add does not throw on a duplicate
                // key.
                int count = 0;
                foreach (FileDefinitionField field in theDefinition.inputs[0].fields)
                {
                    count++;
             
                    // For FlatDelimited the value repeats the position padded to three characters
                    // before the name: field 3 named surname gives "3   -  surname" and field 10
                    // gives "10  -  surname", so the dashes line up for up to three digits.
                    if (fmt == Format.FlatDelimited)
                    {
                        retval.Add(count.ToString(), count.ToString().PadRight(3, ' ') + " -  " + field.name);
                    }
                    else
                    {
                        // Other formats show the name alone under the same numeric key.
                        retval.Add(count.ToString(), field.name);
                    }
                }
            }
            return (retval);
        }

        /// <summary>
        /// Gives a shorter summary of the first input's format only: an "Input File Format" entry,
        /// the header flag for every format except NotDefined and the default branch, and the
        /// delimiter for Delimited, with no field list. Unlike ToStringList it has no null check,
        /// so a null first entry throws NullReferenceException, and an empty list throws
        /// ArgumentOutOfRangeException as there.
        /// </summary>
        public static Dictionary<string, string> FormatToDictionary(FileDefinitionInputList theDefinition)
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();

            // The same parsing rules apply as in ToStringList: unknown text throws, and an
            // undefined number reaches the default branch.
            Format fmt = (Format)Enum.Parse(typeof(Format), theDefinition.inputs[0].format);
            switch (fmt)
            {
                case Format.NotDefined:
                    retval.Add("Input File Format", "Not Defined");
                    break;

                case Format.TabDelimited:
                    retval.Add("Input File Format", "Tab Delimited");
                    retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                    break;

                case Format.CSVDelimited:
                    retval.Add("Input File Format", "Comma Delimited");
                    retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                    break;

                case Format.PipeDelimited:
                    retval.Add("Input File Format", "Pipe Delimited");
                    retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                    break;

                case Format.FlatDelimited:
                    retval.Add("Input File Format", "Flat Delimited");
                    retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                    break;

                case Format.Delimited:
                    retval.Add("Input File Format", "Delimited");
                    retval.Add("Delimiter", theDefinition.inputs[0].seperator);
                    retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                    break;

                // FlatFixed is labelled Not Defined here too, yet keeps its header-row line.
                case Format.FlatFixed:
                    retval.Add("Input File Format", "Not Defined");
                    retval.Add("First Row is Fieldnames", theDefinition.inputs[0].header_rec ? "TRUE" : "FALSE");
                    break;

                default:
                    retval.Add("Input File Format", "Not Defined");
                    break;
            }
            return (retval);
        }
    }

}
