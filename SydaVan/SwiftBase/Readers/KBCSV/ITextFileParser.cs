/*
 * A three-member file format enum and a text parser contract. The parser has settable separator,
 * qualifier and whitespace options; it parses a header into a string array, parses records against
 * a HeaderRecord, can skip records and has Close.
 */
namespace SydaVan.SwiftBase.Readers.KBCSV
{
    public enum KBFileFormat
    {
        Xsv,
        Fxd,
        Odbc
    }

    public interface ITextfileParser
    {
        bool PreserveLeadingWhiteSpace { get; set; }
        bool PreserveTrailingWhiteSpace { get; set; }
        char ValueSeparator { get; set; }
        char ValuesQualifier { get; set; }
        bool HasMoreRecords { get; }
        bool PassedFirstRecord { get; set; }

        bool SkipRecord();

        string[] ParseHeaderRecord();

        string[] ParseRecord(HeaderRecord header);

        void Close();

    }
}
