using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using NLog;
using NLog.Config;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.Engine.Cleanse.Params.Enums;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.SwiftBase.DataDefinitions.Output.Enums;
using SydaVan.SwiftBase.Winforms.DefineInputs;
using SydaVan.SwiftCleanse;
using SydaVan.SwiftCleanse.License;
using SydaVan.WebSuppressClient;
using Xunit;

namespace SydaVan.Tests
{
    // The main window's tabs, created with their real classes behind the licence check (which the
    // stand-in refuses) and driven as MainForm drives them. The tests that show forms answer the
    // dialogs of every thread (Mono), and CleanseApi's state is shared with the engine tests, so
    // these run one at a time.
    [Collection("Windows")]
    public class MainWindowTests
    {
        private readonly string _folder = TestFolder.Create();

        public MainWindowTests()
        {
            if (LogManager.Configuration == null)
            {
                LogManager.Configuration = new LoggingConfiguration();
            }
        }

        [Fact]
        public void TabsFilledFromASavedJobShowItsInputsDatasetsAndOutput()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                string jobFile = Path.Combine(_folder, "job.xml");
                UserOptionsCleanse.ToXmlFile(Job(), jobFile);
                UserOptionsCleanse job = UserOptionsCleanse.FromXmlFile(jobFile);

                var inputs = Show(new UserControlDefineInputs());
                var specific = Show(new UcCleanseSpecific());
                var output = Show(new UserControlSuppressOutput());
                // MainForm: the service's datasets, then the job's inputs, datasets and output.
                specific.DataSets = ServiceDatasets();
                inputs.SetInputs(job.Inputs);
                output.RefreshFields(false, job.Inputs);
                specific.ObjectToDisplay(job.Params, null);
                output.LoadOutput(job.Output);

                DataGridViewRow row = Field<DataGridView>(inputs, "listInputs").Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal("people.csv", row.Cells[0].Value);
                Assert.Equal(_folder, row.Cells[3].Value);
                Assert.Equal(new[] { "Deceased", "New address" }, Field<ListBox>(specific, "listPanelItems").Items.Cast<object>().Select(item => item.ToString()));
                Assert.Equal("Surname", Combo(specific, "DECD").Text);
                Assert.Equal("Individual Strict", Combo(specific, "NADR").Text);

                ApplicationParams shown = specific.DisplayToObject();
                Assert.Equal(("DECD", MatchLevel.Surname), Single(shown.DeceasedDatasets));
                Assert.Equal(("NADR", MatchLevel.IndividualStrict), Single(shown.RelocationDatasets));
                Assert.Empty(shown.MoverDatasets.Datasets);
                var read = new Output();
                output.SaveOutput(read);
                Assert.Equal((OutputFileFormat.Delimited, _folder, "out", ","), (read.OutputOptions.Format, read.OutputOptions.Folder, read.OutputOptions.FileRoot, read.OutputOptions.FieldDelimiter));
                Assert.Equal(new[] { ("Name", 30), (SystemFields.SuppressId, 4) }, read.OutputOptions.OutputFields.Select(f => (f.FieldName, f.Len)));
                Assert.Equal("people.csv", inputs.GetInputs().Single().FileDetails.FileName);
                // MainForm adds a mover dataset's date of move as wide as its eight-character date.
                output.AddField(read, SystemFields.SwiftDOM);
                Assert.Equal(8, read.OutputOptions.OutputFields.Last().Len);
                // MainForm reloads the service's datasets: the chosen ones stay ticked, in order.
                specific.DataSets = ServiceDatasets();
                Assert.Equal(new[] { "Deceased", "New address" }, Field<ListBox>(specific, "listPanelItems").Items.Cast<object>().Select(item => item.ToString()));
                Assert.True(specific.Controls.Find("DECD", true).OfType<CheckBoxX>().Single().Checked);

                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void SavingTheTabsWritesTheJobFileTheBatchProgramReads()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                UseService();
                var inputs = Show(new UserControlDefineInputs());
                var specific = Show(new UcCleanseSpecific());
                var output = Show(new UserControlSuppressOutput());
                var generate = Show(new UserControlDedupeGenerate());
                inputs.SetInputs(Job().Inputs);
                specific.DataSets = ServiceDatasets();
                // MainForm's reset to the default options.
                var defaults = new CleanseDefaultOptions();
                specific.ObjectToDisplay(defaults.Params, defaults.MatchLevels);
                // The user ticks the deceased dataset at the Surname level and names the output.
                specific.Controls.Find("DECD", true).OfType<CheckBoxX>().Single().Checked = true;
                Combo(specific, "DECD").SelectedItem = "Surname";
                output.LoadOutput(Job().Output);
                Field<TextBox>(output, "txtFileRoot").Text = "saved";

                // MainForm on the way to the Generate tab, then Save.
                var options = new UserOptionsCleanse();
                options.Inputs = inputs.GetInputs();
                options.Params = specific.DisplayToObject();
                output.SaveOutput(options.Output);
                options.Output.Project.Client = "acme";
                options.Output.Project.Id = "job2";
                generate.UserOptions = options;
                generate.SystemSettings = Settings();
                generate.SaveDefinition(generate.ParentForm);
                Assert.Equal(1, dialogs.FileDialogs);

                string jobFile = Path.Combine(_folder, "job2, acme.xml");
                UserOptionsCleanse read = UserOptionsCleanse.FromXmlFile(jobFile);
                Assert.Equal(("DECD", MatchLevel.Surname), Single(read.Params.DeceasedDatasets));
                Assert.Equal("saved", read.Output.OutputOptions.FileRoot);
                // The batch program runs the file, off the window's thread as a console program does.
                Assert.Equal(CleanseExitCode.Success, Task.Run(() => CleanseApi.Run(new[] { jobFile }, Settings())).GetAwaiter().GetResult());
                Assert.True(File.Exists(Path.Combine(_folder, "saved.txt")), string.Join(", ", Directory.GetFiles(_folder)));

                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void GenerateTabRunsAFlagJobAndTheSummaryShowsItsCounts()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                UseService();
                // A panel that ran a job and was closed leaves the engine's progress to the next.
                var closed = Show(new UserControlDedupeGenerate());
                closed.UserOptions = new UserOptionsCleanse();
                closed.SystemSettings = Settings();
                closed.KickOffProcessing();
                PumpWhile(() => closed.IsBusy);
                Field<ButtonX>(closed, "_bwCloseWindow").PerformClick();
                var generate = Show(new UserControlDedupeGenerate());
                UserOptionsCleanse job = Job();
                // A relocation pass would need the new-address output fields; this job flags only.
                job.Params.RelocationDatasets.Datasets.Clear();
                generate.UserOptions = job;
                generate.SystemSettings = Settings();
                generate.DisplayOptionsSummary(job);

                generate.KickOffProcessing();
                PumpWhile(() => generate.IsBusy);

                string log = Field<TextBox>(generate, "_TextOut").Text;
                Assert.True(log.Contains(SydaVan.SwiftBase.Engine.Strings.MessageCloudBatchDone()), log);
                // The options summary names the input and the datasets.
                List<string> summary = Texts(Field<AdvTree>(Field<UserControlSummary>(generate, "_userControlSummary1"), "treeSummary").Nodes);
                Assert.Contains("people.csv", summary);
                Assert.Contains("DECD (Surname)", summary);
                // The progress tree ends with the output: of the records read, one flagged and one
                // not (labelled with the engine's hidden strings s63087 and s63064), and the two
                // written. (The project's own counts come on a 20-second timer.)
                NodeCollection progress = Field<AdvTree>(generate, "_AdvTree1").Nodes;
                Node written = progress[progress.Count - 1];
                Assert.Equal(new[] { ("s63087", "1"), ("s63064", "1") }, Rows(written.Nodes[0]));
                Assert.Equal(new[] { ("out.txt", "2") }, Rows(written.Nodes[1]));

                Assert.Empty(dialogs.Messages);
                // The analysis button opens the output folder, which exists (or says it can't).
                Field<ButtonX>(generate, "_bwMicroAnalysis").PerformClick();
                Assert.DoesNotContain(dialogs.Messages, message => message.StartsWith(SydaVan.SwiftBase.Engine.Strings.DialogFileMissingMessage()));
            }
        }

        [Fact]
        public void ADefinitionLoadedOntoANewRowBringsItsMappingAndNameOption()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                var inputs = Show(new UserControlDefineInputs());
                inputs.SetInputs(Job().Inputs);
                DataGridView grid = Field<DataGridView>(inputs, "listInputs");
                // Save definition on the defined row; the same file added again; Load definition on it.
                dialogs.FileName = Path.Combine(_folder, "people.exampleCASX");
                Field<Button>(inputs, "btnSaveDefinition").PerformClick();
                dialogs.FileName = Path.Combine(_folder, "people.csv");
                Field<Button>(inputs, "btnAddFile").PerformClick();
                dialogs.FileName = Path.Combine(_folder, "people.exampleCASX");
                grid.CurrentCell = grid.Rows[1].Cells[0];
                Field<Button>(inputs, "btnLoadDefinition").PerformClick();

                InputDataFileCleanse loaded = inputs.GetInputs()[1];
                Assert.Equal(inputFileStatus.FullyDefined.ToString(), loaded.Definition.Status);
                Assert.Equal("Name", loaded.Mapping[MapList.NameToken]?.SourceField);
                Assert.Equal(ParseNameFrom.NameField, loaded.ParserNameFieldOptions.SourceOfName);
                Assert.Equal(3, dialogs.FileDialogs);
                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void TheCredentialsTestReportsAWrongSecret()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                WebSuppressStandIn.Use();
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                var window = new MainForm();
                // What MainForm's start sets from the licence and the settings, with a wrong secret.
                Set(window, "_credentialTester", new CredentialTester(Path.Combine(_folder, "credentials.log")));
                Set(window, "_serviceEndPoint", ServiceEndPoint.Live);
                Set(window, "_webServiceUser", WebSuppressStandIn.ClientId);
                Set(window, "_webServicePassword", "wrong secret");

                var test = (Task<LicenseForm.ValidationResult>)Call(window, "TestCredentialsAsync");
                PumpWhile(() => !test.IsCompleted);
                Call(window, "ShowValidationState", test.Result);

                Assert.Equal(LicenseForm.ValidationOutcome.Rejected, test.Result.Outcome);
                Assert.Equal(SydaVan.SwiftCleanse.Properties.Resources.StatusNotAuthenticated, Field<Label>(window, "lblConnectionStatus").Text);

                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void TheDatabaseEntryAddsASqlServerInputThatFailsWhenTheServerCannotBeReached()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                var inputs = Show(new UserControlDefineInputs());
                // The user types a server that does not answer (a closed port), a database and a table.
                dialogs.Other = form =>
                {
                    Field<ComboBox>(form, "cboServer").Text = "127.0.0.1,1";
                    Field<ComboBox>(form, "cboDatabase").Text = "sales";
                    Field<TextBox>(form, "txtExtraction").Text = "people";
                    ((Button)form.AcceptButton).PerformClick();
                };
                Field<Button>(inputs, "btnAddDatabase").PerformClick();

                DataGridViewRow row = Field<DataGridView>(inputs, "listInputs").Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal(("SQL DSN: sales", "SQL/ODBC"), (row.Cells[0].Value, row.Cells[2].Value));
                Assert.Equal(inputFileStatus.AnalysedFailed.ToString(), row.Cells[8].Value);
                Assert.StartsWith("Error getting total records:", (string)row.Cells[10].Value);
                Assert.Equal(inputFileStatus.AnalysedFailed.ToString(), inputs.GetInputs().Single().Definition.Status);
                Assert.Equal("SQL DSN: sales", inputs.GetInputs().Single().Definition.Name);

                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void TheAboutBoxCopiesBothSettingsDocuments()
        {
            // A message box or file dialog that a tab opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                // MainForm's two settings files, and its About box made as mmAbout_Click makes it.
                CleanseSystemSettings settings = Settings();
                string settingsFile = Path.Combine(_folder, "CleanseSystemSettings.xml"), optionsFile = Path.Combine(_folder, "CleanseDefaultOptions.xml");
                settings.ToXmlFile(settingsFile);
                CleanseDefaultOptions.ToXmlFile(new CleanseDefaultOptions(), optionsFile);
                var license = new CleanseLimeLmLicense(false, false, settings.Proxy, Path.Combine(_folder, "Licence.dat"));
                var form = new LicenseForm(ref settings, new frmSwiftCoreSettings(), settingsFile, optionsFile, ServiceEndPoint.Live, license, "id", "secret", (s, t) => { });
                form.Show();
                Clipboard.SetText("before");

                Field<Button>(form, "btnResetWaitTimeMinutes").PerformClick();

                // The built skeleton, then both settings documents.
                Assert.Equal(new[] { "s22411", "CleanseSystemSettings", "CleanseDefaultOptions" }, XElement.Parse(Clipboard.GetText()).Elements().Select(element => element.Name.LocalName));
                Assert.Empty(dialogs.Messages);
            }
        }

        private void UseService()
        {
            WebSuppressStandIn.Use();
            CleanseApi.Testing = true;
            CleanseApi.ExePath = _folder;
            // The engine's handlers are static: a panel of an earlier test stays subscribed.
            CleanseApi.AuditMessageReceived = null;
            CleanseApi.CleanseCancelled = null;
            CleanseApi.ProjectProgress = null;
            CleanseApi.OutputProgress = null;
            // What MainForm's start does with the licence's credentials.
            CleanseApi.UpdateHelper(ServiceEndPoint.Live, WebSuppressStandIn.ClientId, WebSuppressStandIn.ClientSecret);
        }

        /// <summary>
        /// The stand-in's datasets as the service describes them: the datasets tab files them by
        /// their category, a hidden string, so the categories come out as its placeholders.
        /// </summary>
        private static List<DatasetResponse> ServiceDatasets()
        {
            return new List<DatasetResponse>
            {
                new DatasetResponse { DataSetId = "DECD", DataSetDisplayName = "Deceased", DatasetServiceDescription = StringTable.LookupString(18374) },
                new DatasetResponse { DataSetId = "GONE", DataSetDisplayName = "Gone away", DatasetServiceDescription = StringTable.LookupString(18236) },
                new DatasetResponse { DataSetId = "NADR", DataSetDisplayName = "New address", DatasetServiceDescription = StringTable.LookupString(23232) }
            };
        }

        /// <summary>
        /// A flag job on one file defined through the wizard: a person of the stand-in's deceased
        /// data and one that matches nothing.
        /// </summary>
        private UserOptionsCleanse Job()
        {
            File.WriteAllText(Path.Combine(_folder, "people.csv"),
                "Name,Address1,Address2,Postcode\nAlbert Fictitious,12 Acacia Avenue,Mockford,ZZ1 1AA\nJoan Nobody,3 Other Road,Elsewhere,ZZ9 9ZZ\n");
            var input = new InputDataFileCleanse();
            input.FileDetails = new InputFile("people.csv", 120, _folder);
            input.Definition = new AnalyserInputDefinition { format = "CSVDelimited", seperator = ",", header_rec = true, Status = inputFileStatus.FullyDefined.ToString() };
            foreach (string column in new[] { "Name", "Address1", "Address2", "Postcode" })
            {
                input.Definition.fields.Add(new FileDefinitionField { name = column });
            }
            input.Mapping.Maps.Add(new Map("Name", MapList.NameToken, "", ""));
            input.Mapping.Maps.Add(new Map("Address1", MapList.AddressPrefixToken + 1, "", ""));
            input.Mapping.Maps.Add(new Map("Address2", MapList.AddressPrefixToken + 2, "", ""));
            input.Mapping.Maps.Add(new Map("Postcode", MapList.AddressPrefixToken + 3, "", ""));
            input.ParserNameFieldOptions.SourceOfName = ParseNameFrom.NameField;

            var job = new UserOptionsCleanse();
            job.Inputs.Add(input);
            job.Params.JobType = JobType.Flag;
            job.Params.DeceasedDatasets.Datasets.Add(new CleanseDataset("Deceased", "DECD", 0, MatchLevel.Surname));
            job.Params.RelocationDatasets.Datasets.Add(new CleanseDataset("New address", "NADR", 1, MatchLevel.IndividualStrict));
            job.Output.Project.Client = "acme";
            job.Output.Project.Id = "job1";
            DataFileOptions output = job.Output.OutputOptions;
            output.Folder = _folder;
            output.FileRoot = "out";
            output.Format = OutputFileFormat.Delimited;
            output.FieldDelimiter = ",";
            output.OutputFields.Add(new OutputField("Name", 30, "Name"));
            output.OutputFields.Add(new OutputField(SystemFields.SuppressId, 4, "Automatic"));
            return job;
        }

        private CleanseSystemSettings Settings()
        {
            var settings = new CleanseSystemSettings();
            settings.Directories.DataOutput = _folder;
            settings.Directories.ProjectDefinitions = _folder;
            return settings;
        }

        private static (string, MatchLevel) Single(CleanseDatasets datasets)
        {
            CleanseDataset dataset = Assert.Single(datasets.Datasets);
            return (dataset.Code, dataset.Level);
        }

        private static ComboBoxEx Combo(Control tab, string dataset)
        {
            return tab.Controls.Find(dataset, true).OfType<ComboBoxEx>().Single();
        }

        private static IEnumerable<(string, string)> Rows(Node group)
        {
            return group.Nodes.Cast<Node>().Select(node => (node.Text, node.Cells[1].Text));
        }

        private static List<string> Texts(NodeCollection nodes)
        {
            return nodes.Cast<Node>().SelectMany(node => new[] { node.Text }.Concat(node.Cells.Cast<Cell>().Select(cell => cell.Text)).Concat(Texts(node.Nodes))).ToList();
        }

        /// <summary>
        /// The tab on a shown form, whose thread then posts the background work's progress.
        /// </summary>
        private static T Show<T>(T tab) where T : Control
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var form = new Form { ClientSize = new System.Drawing.Size(760, 540) };
            form.Controls.Add(tab);
            form.Show();
            return tab;
        }

        private static void PumpWhile(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddMinutes(3);
            while (condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.False(condition(), "still waiting after three minutes");
        }

        private static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        private static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        private static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }
    }
}
