/*
 * Definition is built anew from the controls on every read, so it reflects whatever is typed or
 * picked at that moment. The find and list buttons only fill the drop-down lists from the listing
 * dialogs; a name typed by hand works as well.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SydaVan.SwiftBase.DataDefinitions.ODBC;

namespace SydaVan.SwiftBase.Winforms.ODBCWizard
{
    /// <summary>
    /// Picks a SQL Server, one of its databases and a table or SQL statement, typed or chosen from
    /// the servers and databases listed; Definition gives the input's ODBCDefinition.
    /// </summary>
    public class frmSqlServerSource : Form
    {
        private ComboBox cboServer;
        private ComboBox cboDatabase;
        private RadioButton rbTable;
        private RadioButton rbStatement;
        private TextBox txtExtraction;

        public frmSqlServerSource()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No user name is set, so the connection uses Windows authentication.
        /// </summary>
        public ODBCDefinition Definition => new ODBCDefinition
        {
            FileFormat = "SQL",
            DataSourceType = ODBCDataType.SQL,
            ServerName = cboServer.Text,
            DatabaseName = cboDatabase.Text,
            ExtractType = rbStatement.Checked ? ODBCExtractionType.SqlStatment : ODBCExtractionType.Table,
            ExtractionCriteria = txtExtraction.Text
        };

        private void btnFindServers_Click(object sender, EventArgs e)
        {
            using (var listing = new frmListingSqlServers())
            {
                listing.ShowDialog(this);
                // SqlServers stays null when the search fails.
                cboServer.Items.Clear();
                cboServer.Items.AddRange(listing.SqlServers ?? new string[0]);
            }
        }

        private void btnListDatabases_Click(object sender, EventArgs e)
        {
            using (var listing = new frmListingDatabases())
            {
                listing.ServerName = cboServer.Text;
                // The connection string comes from Definition as it stands, so it uses the server
                // typed or picked so far.
                listing.ConnectionString = Definition.ConnectionString;
                listing.ShowDialog(this);
                // Databases stays null when the listing fails.
                cboDatabase.Items.Clear();
                cboDatabase.Items.AddRange(listing.Databases ?? new string[0]);
            }
        }

        /// <summary>
        /// Sets a control's name, text, position and width, adds it to the form and returns it with
        /// its own type, so a field or a Click handler can be set in the same statement.
        /// </summary>
        private T Add<T>(T control, string name, string text, int left, int top, int width) where T : Control
        {
            control.Name = name;
            control.Text = text;
            control.Location = new Point(left, top);
            control.Width = width;
            Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Table is checked by default, so the extraction text is taken as a table name unless SQL
        /// statement is picked. OK and Cancel close the dialog with their DialogResult, and Enter
        /// and Esc press them.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Add(new Label(), "lblServer", "Server:", 12, 15, 85);
            cboServer = Add(new ComboBox(), "cboServer", "", 100, 12, 200);
            Add(new Button(), "btnFindServers", "Find...", 310, 11, 98).Click += btnFindServers_Click;
            Add(new Label(), "lblDatabase", "Database:", 12, 45, 85);
            cboDatabase = Add(new ComboBox(), "cboDatabase", "", 100, 42, 200);
            Add(new Button(), "btnListDatabases", "List...", 310, 41, 98).Click += btnListDatabases_Click;
            Add(new Label(), "lblRead", "Read:", 12, 77, 85);
            rbTable = Add(new RadioButton(), "rbTable", "Table", 100, 72, 90);
            rbStatement = Add(new RadioButton(), "rbStatement", "SQL statement", 200, 72, 120);
            txtExtraction = Add(new TextBox(), "txtExtraction", "", 100, 102, 308);
            rbTable.Checked = true;
            Button btnOK = Add(new Button(), "btnOK", "OK", 252, 140, 75);
            btnOK.DialogResult = DialogResult.OK;
            Button btnCancel = Add(new Button(), "btnCancel", "Cancel", 333, 140, 75);
            btnCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(420, 175);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Name = "frmSqlServerSource";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add a SQL Server input";
            ResumeLayout(false);
        }
    }
}
