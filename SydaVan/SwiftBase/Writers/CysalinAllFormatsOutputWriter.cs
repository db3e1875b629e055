/*
 * Sends each record to five CysalinOutputWriter instances built from one set of options, so the
 * same data is written in several formats in one pass. Each call is forwarded to all five writers
 * in a fixed order, so they stay on the same record and column.
 */
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;

namespace SydaVan.SwiftBase.Writers;

public class CysalinAllFormatsOutputWriter
{
    readonly CysalinOutputWriter _delimited;
    readonly CysalinOutputWriter _delimitedNoText;
    readonly CysalinOutputWriter _fixedWidth;
    readonly CysalinOutputWriter _xml;
    readonly CysalinOutputWriter _sqlite;

    public CysalinAllFormatsOutputWriter(DataFileOptions outputOptions)
    {
        // This writer uses the options exactly as passed, so its format is whatever the caller
        // chose.
        _delimited = new CysalinOutputWriter(outputOptions);

        // Each variant sets its format on its own Clone of the options and keeps the caller's
        // other settings, including the output fields.
        DataFileOptions outputOptions2 = outputOptions.Clone();
        outputOptions2.Format = OutputFileFormat.Delimited;
        // The pipe-delimited variant turns off field enclosing, so only values that contain a pipe
        // get quoted.
        outputOptions2.FieldDelimiter = "|";
        outputOptions2.EncloseField = false;
        _delimitedNoText = new CysalinOutputWriter(outputOptions2);

        DataFileOptions outputOptions3 = outputOptions.Clone();
        outputOptions3.Format = OutputFileFormat.FixedWidth;
        _fixedWidth = new CysalinOutputWriter(outputOptions3);

        DataFileOptions outputOptions4 = outputOptions.Clone();
        outputOptions4.Format = OutputFileFormat.Xml;
        _xml = new CysalinOutputWriter(outputOptions4);

        DataFileOptions outputOptions5 = outputOptions.Clone();
        outputOptions5.Format = OutputFileFormat.Sqlite;
        _sqlite = new CysalinOutputWriter(outputOptions5);
    }

    public void Open(string outputFile)
    {
        _delimited.Open(outputFile);
        // File names extend the given path, so "out.txt" also produces "out.txt.Xml.xml" and
        // "out.txt.sqlite".
        _delimitedNoText.Open(outputFile + ".delimitedNoText.txt");
        _fixedWidth.Open(outputFile + ".FixedWidth.txt");
        _xml.Open(outputFile + ".Xml.xml");
        _sqlite.Open(outputFile + ".sqlite");
    }

    public void Close()
    {
        _delimited.Close();
        _delimitedNoText.Close();
        _fixedWidth.Close();
        _xml.Close();
        _sqlite.Close();
    }

    /// <summary>
    /// A record needs one call per field, then Write, because each inner writer checks its column
    /// count on Write.
    /// </summary>
    public void AppendFieldValue(string v)
    {
        _delimited.AppendFieldValue(v);
        _delimitedNoText.AppendFieldValue(v);
        _fixedWidth.AppendFieldValue(v);
        _xml.AppendFieldValue(v);
        _sqlite.AppendFieldValue(v);
    }

    public void Write()
    {
        _delimited.Write();
        _delimitedNoText.Write();
        _fixedWidth.Write();
        _xml.Write();
        _sqlite.Write();
    }
}
