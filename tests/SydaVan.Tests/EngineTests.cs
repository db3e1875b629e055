/*
 * Tests the rules CleanseApi.Run checks on a batch job, each ending in its CleanseExitCode: a bad
 * switch, a missing job file, hits-only on a suppress job and a refused licence. It also tests how
 * GetProjectIndexes and ChunkReaderFileList map output fields onto the columns of several inputs.
 * Job, Input and Settings build a valid flag job whose CSV inputs, job file and output all sit in
 * the test's own folder, so each test changes only the one thing it checks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using NLog.Config;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Api.Records;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.Engine.Cleanse.Params.Enums;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using Xunit;

namespace SydaVan.Tests
{
    // The rules a batch job rests on, through CleanseApi's own calls. The switch prefixes are hidden
    // strings and come out as "s" + id (stubs/HiddenStrings): s53738 is the file root, s53612 the
    // client and s53592 the file of further switches.
    // CleanseApi's state is static and the batch and main-window tests run jobs through it too.
    [Collection("Windows")]
    public class EngineTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder from
        /// TestFolder.Create.
        /// </summary>
        private readonly string _folder = TestFolder.Create();

        public EngineTests()
        {
            // The program that runs a job configures NLog; the job redirects its log through it.
            if (LogManager.Configuration == null)
            {
                // This is set only when no configuration exists, so one set by the runner or an
                // earlier test is kept.
                LogManager.Configuration = new LoggingConfiguration();
            }
        }

        /// <summary>
        /// Each case breaks one rule after the switch's prefix: a slash in the file root, an
        /// ampersand in the client, or a path to a switches file that doesn't exist.
        /// </summary>
        [Theory]
        [InlineData("s53738bad/root", CleanseExitCode.InvalidCharacterInFileRoot)]
        [InlineData("s53612acme & co", CleanseExitCode.InvalidCharacterInClient)]
        [InlineData("s53592/no/such/switches.txt", CleanseExitCode.UserOptionsNotFound)]
        public async Task SwitchBreakingARuleGivesItsExitCode(string argument, CleanseExitCode expected)
        {
            string jobFile = Path.Combine(_folder, "job.xml");
            // The job is otherwise valid (flag, not hits-only), so only the switch can give the
            // exit code; it is saved first because the string overload reads the job from a file.
            UserOptionsCleanse.ToXmlFile(Job(JobType.Flag, false), jobFile);

            Assert.Equal(expected, await CleanseApi.Run(new[] { jobFile, argument }, Settings()));
        }

        [Fact]
        public async Task MissingJobFileAndHitsOnlySuppressJobGiveTheirExitCodes()
        {
            Assert.Equal(CleanseExitCode.XmlParameterFileMissing, await CleanseApi.Run(new[] { Path.Combine(_folder, "none.xml") }, Settings()));
            // The overload that takes the job object itself refuses HitsOnly on a Suppress job.
            Assert.Equal(CleanseExitCode.InvalidHitsOnly, await CleanseApi.Run(Job(JobType.Suppress, true), Settings()));
        }

        [Fact]
        public async Task ValidJobStopsAtTheRefusedLicence()
        {
            // With Testing off, Run goes on to the licence check, which refuses, so a job that
            // passes every other rule ends as Unlicensed.
            CleanseApi.Testing = false;
            CleanseApi.ExePath = _folder;

            Assert.Equal(CleanseExitCode.Unlicensed, await CleanseApi.Run(Job(JobType.Flag, false), Settings()));
        }

        [Fact]
        public void EachInputFileGetsItsOwnColumnForEveryOutputField()
        {
            UserOptionsCleanse job = Job(JobType.Flag, false);
            // The second file has the same columns in another order, plus a Ref column that a.csv
            // lacks.
            job.Inputs.Add(Input("b.csv", "Ref,Town,Name,Address1", "R9,York,Bob Jones,2 Low Rd"));
            List<OutputField> fields = new[] { "Town", "Ref", SystemFields.SuppressId, SystemFields.SwiftName, SystemFields.SwiftA1 }
                .Select(name => new OutputField(name, 30, name)).ToList();

            List<List<int>> indexes = CleanseApi.GetProjectIndexes(job.Inputs, fields);

            // System fields (the suppress id, the name and address lines) are filled by the output
            // step, also where a file has a column of that name.
            Assert.Equal(new[] { new[] { 2, -1, -1, -1, -1 }, new[] { 1, 0, -1, -1, -1 } }, indexes.Select(list => list.ToArray()));
            // The reader yields the data rows of both files in input order, and each record's
            // InputFileIndex picks its file's index list: Leeds from column 2 of a.csv, York from
            // column 1 of b.csv.
            List<OutputRecord> records = new ChunkReaderFileList(job.Inputs, null, 2000).Chunks().SelectMany(chunk => chunk).ToList();
            Assert.Equal(new[] { "Leeds", "York" }, records.Select(record => record.InputData[indexes[record.InputFileIndex][0]]));
            // URNs run on across the files (1 then 2) rather than starting again for each input.
            Assert.Equal(new[] { "1", "2" }, records.Select(record => record.URNString));
        }

        /// <summary>
        /// Builds a job of the given type and hits-only flag with client acme, id job1, delimited
        /// output rooted "out" in the test folder, one Name output field and the input a.csv.
        /// </summary>
        private UserOptionsCleanse Job(JobType jobType, bool hitsOnly)
        {
            var job = new UserOptionsCleanse();
            job.Params.JobType = jobType;
            job.Params.HitsOnly = hitsOnly;
            job.Output.Project.Client = "acme";
            job.Output.Project.Id = "job1";
            DataFileOptions output = job.Output.OutputOptions;
            output.Folder = _folder;
            output.FileRoot = "out";
            output.Format = OutputFileFormat.Delimited;
            output.FieldDelimiter = ",";
            output.OutputFields.Add(new OutputField("Name", 30, "Name"));
            job.Inputs.Add(Input("a.csv", "Name,Address1,Town", "Ann Smith,1 High St,Leeds"));
            return job;
        }

        private InputDataFileCleanse Input(string name, string header, string row)
        {
            // Writes the header and one data row, each ending in a newline, so the file holds
            // exactly one record after its header.
            File.WriteAllText(Path.Combine(_folder, name), header + "\n" + row + "\n");
            var input = new InputDataFileCleanse();
            input.FileDetails = new InputFile(name, 0, _folder);
            input.Definition = new AnalyserInputDefinition { format = "CSVDelimited", header_rec = true };
            // The definition's fields are named from the header in column order, which is what the
            // column indexes count against.
            foreach (string column in header.Split(','))
            {
                input.Definition.fields.Add(new FileDefinitionField { name = column });
            }
            input.Mapping.Maps.Add(new Map("Name", MapList.NameToken, "", ""));
            // Only Name and Town are mapped; Town goes to the address prefix token with the suffix
            // "2".
            input.Mapping.Maps.Add(new Map("Town", MapList.AddressPrefixToken + "2", "", ""));
            input.ParserNameFieldOptions.SourceOfName = ParseNameFrom.NameField;
            return input;
        }

        /// <summary>
        /// Output and project definitions both go to the test folder, so nothing is written outside
        /// it.
        /// </summary>
        private CleanseSystemSettings Settings()
        {
            var settings = new CleanseSystemSettings();
            settings.Directories.DataOutput = _folder;
            settings.Directories.ProjectDefinitions = _folder;
            return settings;
        }
    }
}
