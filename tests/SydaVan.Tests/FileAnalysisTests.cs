/*
 * Tests file analysis on small files written to a fresh folder. A quoted comma file goes through
 * SimpleFileAnalyserWrapper, whose result comes back through FinishedProc, and that result's
 * encoding, separator and qualifier are then used to open the file with CsvReader and read its
 * header. A fixed-width file and an empty file go through SimpleFileAnalyser directly.
 */
using System;
using System.IO;
using SydaVan.SwiftBase.InputFileAnalysis.Exceptions;
using SydaVan.SwiftBase.InputFileAnalysis.File;
using SydaVan.SwiftBase.Readers.KBCSV;
using Xunit;

namespace SydaVan.Tests
{
    public class FileAnalysisTests
    {
        [Fact]
        public void CommaFileWithHeaderAndQuotedFieldsGivesDelimiterQualifierFieldsAndRecords()
        {
            string folder = TestFolder.Create();
            File.WriteAllText(Path.Combine(folder, "people.csv"),
                "Name,Address,Town\n\"Smith, John\",\"1 High St\",Leeds\n\"Jones, Ann\",\"2 Low Rd\",York\n\"Brown, Bob\",\"3 Mid Ln\",Hull\n");

            SomeStruct result = default;
            var wrapper = new SimpleFileAnalyserWrapper(Guid.NewGuid(), folder, "people.csv");
            // The handler is attached before Run because the assertions read only what it stores.
            wrapper.FinishedProc += s => result = s;
            wrapper.Run();

            Assert.Equal(FileAnalysisResult.AnalysedOK, result.AnalysisResult);
            Assert.Equal(KBFileFormat.Xsv, result.Format);
            Assert.Equal(',', result.CsvFieldSeperator);
            Assert.True(result.CsvQualified);
            Assert.Equal('"', result.CsvQualifier);
            // The analysis counts every line, the header included.
            Assert.Equal(4, result.Records);
            // Qualifiers are not counted: "Smith, John" is 11 characters, "1 High St" 9 and
            // "Leeds" 5, each longer than its header name.
            Assert.Equal(new[] { 11, 9, 5 }, result.MaxLengths);

            using (var reader = new CsvReader(Path.Combine(folder, "people.csv"), result.EncodingGuessed) { ValueSeparator = result.CsvFieldSeperator, ValuesQualifier = result.CsvQualifier })
            {
                Assert.Equal(new[] { "Name", "Address", "Town" }, reader.ReadHeaderRecord().Values);
            }
        }

        [Fact]
        public void FixedWidthFileIsToldApartAndAnEmptyFileIsRefused()
        {
            string folder = TestFolder.Create();
            string fixedFile = Path.Combine(folder, "fixed.txt");
            // Each line is 16 characters (five letters and five spaces, then the town padded to
            // six), with no separators or header.
            File.WriteAllText(fixedFile, "SMITH     LEEDS \nJONES     YORK  \nBROWN     HULL  \n");

            var analyser = new SimpleFileAnalyser(fixedFile);
            analyser.Analyse();
            analyser.CloseReader();

            Assert.Equal(KBFileFormat.Fxd, analyser.FileFormat);
            // The record length of 16 leaves out the newline, and all three lines count as records
            // because there is no header.
            Assert.Equal(16, analyser.RecordLength);
            Assert.Equal(3, analyser.TotalRecords);

            string emptyFile = Path.Combine(folder, "empty.txt");
            File.WriteAllText(emptyFile, "");
            // An empty file makes Analyse throw EmptyFileException instead of returning a result.
            Assert.Throws<EmptyFileException>(() => new SimpleFileAnalyser(emptyFile).Analyse());
        }
    }
}
