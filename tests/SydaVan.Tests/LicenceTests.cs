/*
 * Follows each licence refusal to what the user sees, through frmActivate and FrmConfigServer, and
 * checks CleanseLicenceCheck's command-line result. ModalDialogs collects the text of each message
 * box and counts file dialogs, so every test can check both what was shown and how many file
 * dialogs were opened. Controls are found by name with Find, and private dialog components are
 * reached through reflection with Component. Each form is given a licence file path in a fresh
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NLog;
using SydaVan.Engine.Cleanse.Api;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftCleanse.License;
using Xunit;

namespace SydaVan.Tests
{
    // The licence server stand-in (stubs/wyDay) refuses everything; these tests follow the user's
    // side of each refusal through the real forms.
    [Collection("Windows")]
    public class LicenceTests
    {
        [Fact]
        public void EmptyProductKeyIsCaughtByTheFormBeforeAnyCall()
        {
            using (var dialogs = new ModalDialogs())
            using (frmActivate form = ShowActivateForm())
            {
                // The status is read before the clicks so the last assertion can show that neither
                // click changed it.
                string status = Find<Label>(form, "lblActivationStatus").Text;

                Find<Button>(form, "btnActivate").PerformClick();
                Find<Button>(form, "btnDeactivate").PerformClick();

                // An empty key on Activate gives a general error message, and on the
                // offline-request button it gives "Enter a product key."; neither click opens a
                // file dialog.
                Assert.Equal(new[] { "An application error occurred. ", "Enter a product key." }, dialogs.Messages);
                Assert.Equal(0, dialogs.FileDialogs);
                Assert.Equal(status, Find<Label>(form, "lblActivationStatus").Text);
            }
        }

        [Fact]
        public void RefusedOnlineActivationIsReportedAsNotActivated()
        {
            using (var dialogs = new ModalDialogs())
            using (frmActivate form = ShowActivateForm())
            {
                // A key that is not empty gets past the form's own check, so the refusal comes
                // from the activation call.
                Find<TextBox>(form, "txtProdKey").Text = "AAAA-BBBB-CCCC-DDDD";
                Find<Button>(form, "btnActivate").PerformClick();

                Assert.StartsWith("The product key has been used the maximum number of times. ", Assert.Single(dialogs.Messages));
                Assert.Equal(LicenseStatus.Unlicensed, form.ActivateLicenseStatus);
                Assert.False(form.LimeLmLicense.IsActivated);
            }
        }

        [Fact]
        public void OfflineActivationWritesTheRequestFile()
        {
            string folder = TestFolder.Create();
            using (var dialogs = new ModalDialogs())
            using (frmActivate form = ShowActivateForm())
            {
                // The save dialog starts in the test folder, so when ModalDialogs answers it the
                // request file is written there.
                Component<SaveFileDialog>(form, "saveFileDialog1").InitialDirectory = folder;
                Find<TextBox>(form, "txtProdKey").Text = "AAAA-BBBB";
                Find<Button>(form, "btnDeactivate").PerformClick();

                Assert.Equal(1, dialogs.FileDialogs);
                // The request file is named from the key that was typed.
                string request = Path.Combine(folder, "ActivationRequest_AAAA-BBBB.xml");
                // If the file is missing, the messages shown are put in the failure text.
                Assert.True(File.Exists(request), string.Join(" | ", dialogs.Messages));
            }
        }

        [Fact]
        public void RefusedResponseFileIsReportedAsActivationFailed()
        {
            string folder = TestFolder.Create();
            // The response file holds only an empty root element, so activating from it fails.
            File.WriteAllText(Path.Combine(folder, "response.xml"), "<ActivationResponse />");
            using (var dialogs = new ModalDialogs())
            using (frmActivate form = ShowActivateForm())
            {
                OpenFileDialog open = Component<OpenFileDialog>(form, "openFileDialog1");
                open.InitialDirectory = folder;
                // The open dialog is preset to the folder and file, so answering it picks this
                // response.
                open.FileName = "response.xml";
                Find<Button>(form, "btnOpen").PerformClick();

                Assert.Equal(1, dialogs.FileDialogs);
                Assert.StartsWith("Failed to activate from the response file:", Assert.Single(dialogs.Messages));
                Assert.Equal("Activation failed.", Find<Label>(form, "lblActivationStatus").Text);
                Assert.Equal(LicenseStatus.Unlicensed, form.ActivateLicenseStatus);
            }
        }

        [Fact]
        public void FloatingServerIsSavedAndTheLeaseIsRefused()
        {
            using (var dialogs = new ModalDialogs())
            {
                using (var form = new FrmConfigServer(null, new ProxySettings(), (s, t) => { }))
                {
                    form.Show();
                    // Nothing is expected to give a lease at this address and port, so the dialog
                    // shows the connection failure and the reason together.
                    Find<TextBox>(form, "txtServer").Text = "127.0.0.1";
                    Find<TextBox>(form, "txtPort").Text = "16500";
                    Find<Button>(form, "btnGetLease").PerformClick();

                    Assert.Equal("Could not connect to the licence server.\n\nThere are no free leases on the licence server.", Assert.Single(dialogs.Messages));
                    Assert.Equal("There are no free leases on the licence server.", Find<Label>(form, "lbStatus").Text);
                    Assert.Equal(LicenseStatus.Unlicensed, form.FloatLicenseStatus);
                }

                // A new dialog reads the server back from the licence library's system settings.
                using (var form = new FrmConfigServer(null, new ProxySettings(), (s, t) => { }))
                {
                    // A new dialog shows the server and port typed into the first one, so they
                    // were saved even though the lease was refused.
                    Assert.Equal("127.0.0.1", Find<TextBox>(form, "txtServer").Text);
                    Assert.Equal("16500", Find<TextBox>(form, "txtPort").Text);
                    // No lease was granted, so there are no permissions.
                    Assert.Null(form.Permissions);
                }
            }
        }

        [Theory]
        [InlineData(LicenceType.Activate)]
        [InlineData(LicenceType.Float)]
        public void CommandLineCheckReturnsTheLicenceExitCode(LicenceType licenceType)
        {
            // A licence file path in a fresh folder, so no earlier licence is found.
            var check = new CleanseLicenceCheck(Path.Combine(TestFolder.Create(), "Licence.dat"));
            var audit = new List<string>();
            check.AuditMessageReceived += (sender, e) => audit.Add(e.Message);

            var settings = new CleanseSystemSettings { LmLicenceType = licenceType };
            CleanseExitCode code = check.IsLicensed(LogManager.GetLogger("LicenceTests"), settings, true);

            Assert.Equal(CleanseExitCode.Unlicensed, code);
            // The numeric value of Unlicensed is 30 for both licence types.
            Assert.Equal(30, (int)code);
            // Exactly one audit message is raised, and it starts with "Unlicensed".
            Assert.StartsWith("Unlicensed", Assert.Single(audit));
        }

        /// <summary>
        /// The form is shown because Button.PerformClick raises Click only when the button can be
        /// selected, which needs a visible form.
        /// </summary>
        private static frmActivate ShowActivateForm()
        {
            var proxy = new ProxySettings();
            string datPath = Path.Combine(TestFolder.Create(), "Licence.dat");
            var form = new frmActivate(new CleanseLimeLmLicense(false, false, proxy, datPath), proxy, (s, t) => { });
            form.Show();
            return form;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search goes through nested controls, and Single fails the test when no control,
            // or more than one, has the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static T Component<T>(Form form, string field)
        {
            // Only the form's own type is searched for the non-public instance field, such as a
            // designer-made dialog.
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
