using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using NLog;
using NLog.Config;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.IWebSuppressClient;
using Xunit;

namespace SydaVan.Tests
{
    // The jobs of example/batch, run as CleanseProgram runs them (the settings file, the job named
    // by its file in the jobs folder, the program's NLog configuration), behind the licence: the
    // test sets CleanseApi.Testing and points the client at the service stand-in. The example's
    // paths are relative to its program folder "app"; here they are made absolute. File and XML
    // element names are hidden strings and come out as placeholders (stubs/HiddenStrings): beside
    // the output <root>.csv stand the log <root>.s23928, the stats <root>s50063 (datasets under
    // s50073, each an s50376 with its code in s50384 and its count in s50419; records written in
    // s49287/s49236) and the PDF <root>s50063.s52637. A flag job reads a new address under the
    // attribute key s43472, which the stand-in's data gives as one line, and a new occupier under
    // s44359.
    [Collection("Windows")]
    public class BatchTests
    {
        private readonly string _folder = TestFolder.Create();
        private readonly string _output;
        private readonly CleanseSystemSettings _settings;

        public BatchTests()
        {
            TestFolder.Copy(Path.Combine(TestFolder.Root, "example", "batch"), _folder);
            string app = Path.Combine(_folder, "app");
            _output = Path.Combine(_folder, "output");
            Directory.CreateDirectory(_output);
            _settings = CleanseSystemSettings.FromXmlFile(Path.Combine(app, "s19539", "app", "s21978"));
            Directories directories = _settings.Directories;
            directories.ProjectDefinitions = Path.GetFullPath(Path.Combine(app, directories.ProjectDefinitions));
            directories.DataOutput = Path.GetFullPath(Path.Combine(app, directories.DataOutput));
            directories.Xsl = Path.GetFullPath(Path.Combine(app, directories.Xsl));
            foreach (string job in Directory.GetFiles(directories.ProjectDefinitions))
            {
                EditJob(Path.GetFileName(job), options =>
                {
                    options.Inputs[0].FileDetails.Path = Path.GetFullPath(Path.Combine(app, options.Inputs[0].FileDetails.Path));
                    options.Output.OutputOptions.Folder = Path.GetFullPath(Path.Combine(app, options.Output.OutputOptions.Folder));
                });
            }

            LogManager.Configuration = new XmlLoggingConfiguration(Path.Combine(TestFolder.Root, "CleanseProgram", "NLog.config"));
            WebSuppressStandIn.Use();
            CleanseApi.Testing = true;
            CleanseApi.ExePath = TestFolder.Bin.FullName;
            Assert.Equal(CleanseExitCode.Success, CleanseApi.UpdateHelper(ServiceEndPoint.Live, WebSuppressStandIn.ClientId, WebSuppressStandIn.ClientSecret));
        }

        [Fact]
        public async Task FlagJobMarksTheDeceasedAndGoneAwayAndCarriesTheNewAddressAndOccupier()
        {
            Assert.Equal(CleanseExitCode.Success, await CleanseApi.Run(new[] { "flag.xml" }, _settings));

            Dictionary<string, Dictionary<string, string>> rows = Rows("flag.csv");
            Assert.Equal(new[] { "A1", "A2", "A3", "A4", "A5", "A6", "A7" }, rows.Keys.OrderBy(key => key));
            Assert.Equal(new[] { "DECD", "GONE", "", "", "DECD", "", "" }, rows.Keys.OrderBy(key => key).Select(key => rows[key]["_SuppressId"]));
            Assert.Equal("3 Surmise Gardens Fictonbury ZZ9 4LM", rows["A3"]["Address1"]);
            Assert.Equal("NADR", rows["A3"]["_RelocateId"]);
            Assert.Equal(new[] { "1 Real Street", "" }, new[] { rows["A4"]["Address1"], rows["A4"]["_RelocateId"] });
            // A1 (also deceased) and A7 live at addresses with a new occupier: one count each.
            Assert.Equal("Mr Ignatius Freshman", rows["A7"]["Name"]);
            AssertStats("flag", 7, ("DECD", 2), ("GONE", 1), ("NADR", 1), ("NOCC", 2));

            // The main window's Regenerate report: its stylesheet is StringTable.LookupString(8125).
            File.Copy(Path.Combine(_settings.Directories.Xsl, "s52634"), Path.Combine(_settings.Directories.Xsl, "s8125"));
            string pdf = Path.Combine(_output, "regenerated.pdf");
            Assert.Null(CleanseApi.GenerateReport(CleanseApi.XmlStatsFilename(Path.Combine(_output, "flag.csv")), _settings.Directories.Xsl, "s8125", pdf));
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        }

        [Fact]
        public async Task SuppressJobLeavesTheMatchedPeopleOut()
        {
            Assert.Equal(CleanseExitCode.Success, await CleanseApi.Run(new[] { "suppress.xml" }, _settings));

            Dictionary<string, Dictionary<string, string>> rows = Rows("suppress.csv");
            Assert.Equal(new[] { "A3", "A4", "A6", "A7" }, rows.Keys.OrderBy(key => key));
            Assert.Equal(new[] { "3 Surmise Gardens", "Fictonbury", "ZZ9 4LM", "NADR" }, new[] { "Address1", "Address2", "Address3", "_RelocateId" }.Select(name => rows["A3"][name]));
            AssertStats("suppress", 4, ("DECD", 2), ("GONE", 1), ("NADR", 1));
        }

        [Fact]
        public async Task HealthCheckWritesCountsAndNoRecords()
        {
            EditJob("flag.xml", options => options.Params.Healthcheck = true);

            Assert.Equal(CleanseExitCode.Success, await CleanseApi.Run(new[] { "flag.xml" }, _settings));

            Assert.False(File.Exists(Path.Combine(_output, "flag.csv")));
            AssertStats("flag", 0, ("DECD", 2), ("GONE", 1), ("NADR", 1), ("NOCC", 2));
        }

        [Fact]
        public async Task RunWhoseInputFileIsMissingEndsWithItsExitCode()
        {
            File.Delete(Path.Combine(_folder, "input", "people.csv"));

            Assert.Equal(CleanseExitCode.InputFileMissing, await CleanseApi.Run(new[] { "suppress.xml" }, _settings));

            Assert.False(File.Exists(Path.Combine(_output, "suppress.csv")));
            Assert.False(File.Exists(Path.Combine(_output, "suppresss50063")));
            Assert.False(File.Exists(Path.Combine(_output, "suppresss50063.s52637")));
        }

        /// <summary>
        /// The stats' dataset counts and records written, the PDF made from them and the job's log.
        /// </summary>
        private void AssertStats(string root, int recordsWritten, params (string Code, int Count)[] counts)
        {
            XElement stats = XDocument.Load(Path.Combine(_output, root + "s50063")).Root;
            Assert.Equal(counts, stats.Element("s50073").Elements("s50376").Select(dataset => ((string)dataset.Element("s50384"), (int)dataset.Element("s50419"))).OrderBy(count => count.Item1));
            Assert.Equal(recordsWritten, (int)stats.Element("s49287").Element("s49236"));
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(_output, root + "s50063.s52637")));
            Assert.NotEmpty(File.ReadAllLines(Path.Combine(_output, root + ".s23928")));
        }

        /// <summary>
        /// The output's records by their Ref, each a value by column name.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> Rows(string file)
        {
            string[] lines = File.ReadAllLines(Path.Combine(_output, file));
            string[] header = lines[0].Split(',');
            return lines.Skip(1).Select(line => line.Split(',')).ToDictionary(cells => cells[0], cells => header.Zip(cells, (name, value) => new { name, value }).ToDictionary(cell => cell.name, cell => cell.value));
        }

        private void EditJob(string name, Action<UserOptionsCleanse> edit)
        {
            string file = Path.Combine(_settings.Directories.ProjectDefinitions, name);
            UserOptionsCleanse options = UserOptionsCleanse.FromXmlFile(file);
            edit(options);
            UserOptionsCleanse.ToXmlFile(options, file);
        }
    }
}
