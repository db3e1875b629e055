/*
 * Drives FrmFileFormatWizard as a user would, inside its own modal message loop, and checks the
 * input definition, maps and name options it ends with. Wizard builds the form from a
 * SimpleFileAnalyser pass over a written file; Run shows it with ShowDialog and runs a test's
 * steps from the Shown event, while a timer closes any other form that opens and records that as
 * the failure. The steps reach private controls through Field, search the control tree through
 * Find and All, and move between pages with Next and Finish, which press the button with that text
 * only if it is enabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows.Forms;
using SydaVan.SwiftBase.DataDefinitions.FileFormatWizard;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.InputFileAnalysis.File;
using SydaVan.SwiftBase.Readers;
using SydaVan.SwiftBase.Readers.KBCSV;
using SydaVan.SwiftBase.Winforms.FileFormatWizard;
using Xunit;

namespace SydaVan.Tests
{
    /// <summary>
    /// The file format wizard, shown as its callers show it and driven through its pages' controls.
    /// </summary>
    [Collection("Windows")]
    public class WizardTests
    {
        /// <summary>
        /// A header line and two records of four comma-separated fields, so the grid shows three
        /// rows and the header line can give the field names.
        /// </summary>
        private const string People = "Name,Address1,Address2,Postcode\nJohn Smith,1 High St,Leeds,LS1 1AA\nAnn Jones,2 Low Rd,York,YO1 1BB\n";

        [Fact]
        public void CommaFileEndsWithItsDelimiterFieldsAndMappings()
        {
            FrmFileFormatWizard wizard = Wizard(Write("people.csv", People));
            Run(wizard, () =>
            {
                ComboBox encodings = Find<ComboBox>(Field<ucEncodingSelector>(wizard, "ucSelectPage"));
                // Code page 1252 is chosen on the first page; the definition must keep it to the
                // end.
                encodings.SelectedItem = encodings.Items.Cast<EncodingInfo>().Single(e => e.CodePage == 1252);
                Next(wizard);
                // The delimited page shows the file in its grid, the header line first; another
                // delimiter gives other fields.
                ucXsvFieldDelimited delimited = Field<ucXsvFieldDelimited>(wizard, "ucXsvField");
                Assert.Equal(3, Find<DataGridView>(delimited).Rows.Count);
                // No line has a pipe, so with the pipe delimiter each line is one field and the
                // definition holds one field only.
                Field<CheckBox>(delimited, "radPipeDelimiter").Checked = true;
                Assert.Equal("PipeDelimited", wizard.InputDefiniton.format);
                Assert.Equal(1, wizard.InputDefiniton.fields.Count);
                Field<CheckBox>(delimited, "radCommaDelimited").Checked = true;
                // Back on commas, the grid regains its four columns.
                Assert.Equal(4, Find<DataGridView>(delimited).Columns.Count);
                Next(wizard);
                // Takes the header line's values as the field names; otherwise the fields keep the
                // numbered names Wizard gave them.
                Field<Button>(wizard, "btnUseHeaders").PerformClick();
                Next(wizard);
                // Auto-mapping matches Name to the name field and the columns starting with the
                // Address prefix to address lines, which gives the three maps asserted below;
                // Postcode is left unmapped.
                Field<Button>(Field<ucMappings>(wizard, "ucMapping"), "btnAutoMap").PerformClick();
                // The mappings page's navigator moves to the next record; the mapped fields show it.
                Field<Button>(Field<CYSALINNavigator>(Field<ucMappings>(wizard, "ucMapping"), "cysalinNavigator"), "btSBtnFwd").PerformClick();
                Next(wizard);
                Finish(wizard);
            });

            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            AnalyserInputDefinition definition = wizard.InputDefiniton;
            Assert.Equal("CSVDelimited", definition.format);
            Assert.Equal(",", definition.seperator);
            Assert.True(definition.header_rec);
            Assert.Equal(1252, definition.CodePage);
            Assert.Equal(new[] { "Name", "Address1", "Address2", "Postcode" }, definition.fields.Cast<FileDefinitionField>().Select(f => f.name));
            MapList maps = wizard.GetMaps();
            // The name map's example data is the record the navigator stepped to, John Smith.
            Assert.Equal(("Name", "John Smith"), (maps[MapList.NameToken].SourceField, maps[MapList.NameToken].ExampleData));
            // Address lines are keyed by the prefix token with their line number added.
            Assert.Equal("Address1", maps[MapList.AddressPrefixToken + 1].SourceField);
            Assert.Equal("Address2", maps[MapList.AddressPrefixToken + 2].SourceField);
            Assert.Equal(3, maps.FieldsMapped);
            // The name page's default, with the name field mapped: one the cleanse engine reads.
            Assert.Equal(ParseNameFrom.NameField, wizard.ParserNameOptions.SourceOfName);
        }

        [Fact]
        public void NavigatorStepsThroughTheRecordsOnTheFieldsPage()
        {
            FrmFileFormatWizard wizard = Wizard(Write("people.csv", People));
            // Filled inside the wizard's loop and checked after it closes.
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            Run(wizard, () =>
            {
                // The encoding page and then the delimited page are passed with their defaults,
                // reaching the fields page.
                Next(wizard);
                Next(wizard);
                CYSALINNavigator navigator = Field<CYSALINNavigator>(wizard, "cysalinNavigator1");
                foreach (string button in new[] { "btSBtnFwd", "btSBtnLast", "btSBtnFirst", "btSBtnFwd", "btSBtnBack" })
                {
                    Field<Button>(navigator, button).PerformClick();
                    // dgData has a row per field with its name in the first cell, so
                    // Rows[0].Cells[1] is the first field's value in the current record.
                    shown.Add(Convert.ToString(Field<DataGridView>(wizard, "dgData").Rows[0].Cells[1].Value));
                }
            });

            // The first field's value in records 2, 3 (the last), 1, 2 and 1 again.
            Assert.Equal(new[] { "John Smith", "Ann Jones", "Name", "John Smith", "Name" }, shown);
        }

        [Fact]
        public void FixedWidthFileEndsWithTheFieldWidthsSet()
        {
            string file = Write("people.txt", "Smith     Leeds \nJones     York  \n");
            FrmFileFormatWizard wizard = Wizard(file);
            Run(wizard, () =>
            {
                Next(wizard);
                // The analysis found one field as wide as the record; it is split after 10.
                Field<ucFixedFieldDelimited>(wizard, "ucFixedField").SetFieldLength(0, 10);
                // After the split the remaining six characters form the second field, so the
                // widths end as 10 and 6.
                Next(wizard);
                DataGridView names = Field<DataGridView>(wizard, "dgData");
                // F1 on a selected name cell gives it the first address field's name and moves down.
                names.CurrentCell = names.Rows[0].Cells[0];
                // OnKeyDown is protected on Control, so it is called through reflection to stand
                // for a key press on the grid.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(names, new object[] { new KeyEventArgs(Keys.F1) });
                Assert.Equal(("C1", 1), (Convert.ToString(names.Rows[0].Cells[0].Value), names.CurrentCell.RowIndex));
                // The two field names are typed into the first cells of the rows that stand for
                // the fields.
                names.Rows[0].Cells[0].Value = "Name";
                names.Rows[1].Cells[0].Value = "Town";
                Next(wizard);
                Field<Button>(Field<ucMappings>(wizard, "ucMapping"), "btnAutoMap").PerformClick();
                Next(wizard);
                Finish(wizard);
            });

            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            AnalyserInputDefinition definition = wizard.InputDefiniton;
            Assert.Equal("FlatFixed", definition.format);
            Assert.Equal(new[] { ("Name", 10), ("Town", 6) }, definition.fields.Cast<FileDefinitionField>().Select(f => (f.name, f.len)));
            // Reading the file again with the finished definition shows that the widths split each
            // record into name and town.
            CysalinDataReader reader = new CysalinDataReader(file, definition);
            Assert.Equal(new[] { "Smith", "Leeds" }, reader.First().Values);
            Assert.Equal(new[] { "Jones", "York" }, reader.ReadDataRecord().Values);
            reader.CloseReader();
        }

        [Fact]
        public void FinishingWithoutAMappedAddressGivesTheMappingsMessage()
        {
            FrmFileFormatWizard wizard = Wizard(Write("people.csv", People));
            // Auto-mapping finds the name only: no column starts with this prefix.
            wizard.AddressFieldPrefix = "Street";
            ucMappings mappings = Field<ucMappings>(wizard, "ucMapping");
            // Results are taken inside the loop and asserted after Run returns.
            string none = null, noAddress = null;
            bool valid = true;
            Run(wizard, () =>
            {
                Next(wizard);
                Next(wizard);
                Field<Button>(wizard, "btnUseHeaders").PerformClick();
                Next(wizard);
                // Finish asks the mappings page (and shows its refusal in a message box).
                Assert.False(mappings.DefintionOK(out none));
                // After auto-mapping the name is mapped, but no address line is.
                Field<Button>(mappings, "btnAutoMap").PerformClick();
                // Another input of the job maps its address; this one does not.
                MapList other = new MapList();
                other.Maps.Add(new Map("Line1", MapList.AddressPrefixToken + 1, "", ""));
                wizard.AddExistingMapping(other);
                valid = mappings.DefintionOK(out noAddress);
            });

            // The refusal given before anything was mapped.
            Assert.Equal("XML File not set up for Insured Data", none);
            Assert.False(valid);
            Assert.Equal("No address field has been mapped: map at least one address line.", noAddress);
            // The name map made by auto-mapping stays after the refused check.
            Assert.Equal("Name", wizard.GetMaps()[MapList.NameToken].SourceField);
        }

        [Fact]
        public void ASavedMapOfAColumnTheDataListLacksCanBeRemoved()
        {
            // A message box or file dialog that the page opens is answered, as a user would.
            using (var dialogs = new ModalDialogs())
            {
                // The mappings page is hosted in a plain form and shown, as it would be inside the
                // wizard.
                var mappings = new ucMappings();
                new Form { Controls = { mappings } }.Show();
                mappings.AddNameFields();
                // An XML input's definition: its data list stays empty.
                var definition = new AnalyserInputDefinition { format = "XML" };
                definition.fields.Add(new FileDefinitionField { name = "Name" });
                var maps = new MapList();
                maps.Maps.Add(new Map("Name", MapList.NameToken, "", ""));
                // The saved map names the column Name, which the empty data list of an XML input
                // cannot contain.
                mappings.SetupMappingObjects(Write("people.xml", "<people/>"), definition, maps);

                // Removing all maps reports the column it cannot find, and the name map is kept.
                Field<Button>(mappings, "btnRemoveAll").PerformClick();

                Assert.Equal(new[] { "Unable to find the data file field Name" }, dialogs.Messages);
                Assert.Equal("Name", mappings.GetMappings()[MapList.NameToken].SourceField);
            }
        }

        /// <summary>
        /// Writes text to a file of the given name in a folder from TestFolder.Create and returns
        /// its path.
        /// </summary>
        private static string Write(string name, string text)
        {
            string file = Path.Combine(TestFolder.Create(), name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// The wizard as a caller opens it: on a file analysed by SimpleFileAnalyser, its fields
        /// numbered, with the name and address rows to map to, the names auto-mapping knows and a
        /// new input's name options.
        /// </summary>
        private static FrmFileFormatWizard Wizard(string file)
        {
            // The analyser reads the file once for its format, separator and field widths and is
            // closed before the wizard is made.
            SimpleFileAnalyser analyser = new SimpleFileAnalyser(file);
            analyser.Analyse();
            analyser.CloseReader();
            AnalyserInputDefinition definition = new AnalyserInputDefinition
            {
                format = analyser.FileFormat == KBFileFormat.Fxd ? "FlatFixed" : "CSVDelimited",
                seperator = analyser.FieldSeperator.ToString(),
                Encoding = Encoding.UTF8
            };
            // One field per analysed width, named Field_1, Field_2 and so on; for the fixed file
            // this is a single field 16 wide.
            for (int i = 0; i < analyser.MaximumFieldLenghts.Count; i++)
            {
                definition.fields.Add(new FileDefinitionField { name = "Field_" + (i + 1), len = analyser.MaximumFieldLenghts[i] });
            }

            FrmFileFormatWizard wizard = new FrmFileFormatWizard(null);
            wizard.InputSettings = new InputsSystemSettings();
            // Name and prefix are set before the name and address maps are added and before the
            // format objects are handed over.
            wizard.NameField = "Name";
            wizard.AddressFieldPrefix = "Address";
            wizard.AddNameMaps();
            wizard.AddAddressMaps();
            wizard.FilePath = file;
            // An empty map list and new name options stand for a new input.
            wizard.SetFormatObjects(new MapList(), definition, new NameOptions());
            return wizard;
        }

        /// <summary>
        /// Shows the wizard modally and drives it from inside its message loop. A message box
        /// that comes up is closed and fails the test, which would otherwise wait for a click.
        /// </summary>
        private static void Run(Form form, Action drive)
        {
            // Holds the first failure, from the timer or from the steps, whichever comes first.
            Exception failure = null;
            // A WinForms timer ticks on the UI thread during the modal loop, so it can close a
            // message box that would block the steps.
            Timer watch = new Timer { Interval = 100 };
            watch.Tick += (sender, e) =>
            {
                // Any open form besides the wizard is taken to be a message box; ToList copies the
                // list first because closing a form changes Application.OpenForms.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    failure = failure ?? new InvalidOperationException("A message box came up over the wizard.");
                    open.Close();
                }
            };
            watch.Start();
            // Shown fires once the dialog is visible and its loop running, so the steps act on a
            // live form.
            form.Shown += (sender, e) =>
            {
                try
                {
                    drive();
                }
                catch (Exception exception)
                {
                    failure = failure ?? exception;
                }
                // If the steps ended without closing the wizard, for example on a failed
                // assertion, it is closed here so ShowDialog returns.
                if (form.Visible)
                {
                    form.Close();
                }
            };
            form.ShowDialog();
            watch.Dispose();
            if (failure != null)
            {
                // Rethrows on the test thread with the original stack trace kept.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        private static void Next(FrmFileFormatWizard wizard)
        {
            Click(wizard, "Next >");
        }

        private static void Finish(FrmFileFormatWizard wizard)
        {
            Click(wizard, "Finish");
        }

        private static void Click(Control owner, string text)
        {
            // Single fails if no button, or more than one, has this text anywhere in the owner's
            // control tree.
            Button button = All(owner).OfType<Button>().Single(b => b.Text == text);
            // A disabled button fails the test with its text as the message.
            Assert.True(button.Enabled, text);
            button.PerformClick();
        }

        private static T Field<T>(object owner, string name)
        {
            // Reads a private instance field declared on the owner's runtime type; if no such
            // field exists, GetField returns null and the call fails with a null reference error.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static T Find<T>(Control owner)
        {
            // The first match in depth-first order, parents before their children.
            return All(owner).OfType<T>().First();
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control owner)
        {
            // Walks the tree depth first, each control before its descendants.
            foreach (Control child in owner.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
