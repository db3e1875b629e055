/*
 * Shows a small progress window while the list of databases on a server is read in the background.
 * Once the form is shown it starts a 500 ms timer. The first tick launches the background worker,
 * and every tick moves the progress bar. The worker opens a SqlConnection with ConnectionString,
 * which must be set before the form is shown, and stores the database names in Databases. When the
 * worker finishes, whether it succeeded or not, the form closes itself, so callers read Databases
 * after it has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SydaVan.SwiftBase.Winforms.ODBCWizard
{
    public class frmListingDatabases : Form
    {
        private string _serverName;
        private string _applicationName;
        private string[] _databases;
        /// <summary>
        /// Set on the first timer tick so the background worker is started only once, since
        /// RunWorkerAsync throws if it is called while the worker is busy.
        /// </summary>
        private bool _isCompleted;
        private string _connectionString;
        private readonly System.Windows.Forms.Timer _progressTimer;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar pgProgress;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.BackgroundWorker bgWorkerJobs;

        public frmListingDatabases() 
        {
            //Initialize timer
            _progressTimer = new System.Windows.Forms.Timer();
            // The timer is created here, but its Tick handler is attached in StartWork, so nothing
            // happens until the form is shown.
            _progressTimer.Interval = 500;
            InitializeComponent();
        }

        #region Public Properties Area
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        public string[] Databases
        {
            get { return _databases; }
            set { _databases = value; }
        }

        private bool completeTask
        {
            get { return _isCompleted; }
            set { _isCompleted = value; }
        }

        /// <summary>
        /// Only code in the same assembly can set the connection string. The worker reads it, so it
        /// must be assigned before the form is shown.
        /// </summary>
        public string ConnectionString
        {
            get { return _connectionString; }
            internal set { _connectionString = value; }
        }
        #endregion

        #region Interface events
        /// <summary>
        /// Events of internal thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorkerJobs_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<string> dbs = new List<string>();
                using (SqlConnection cn = new SqlConnection(ConnectionString))
                {
                    // GetSchema("Databases") returns an in-memory DataTable, so the connection can
                    // be closed before its rows are read.
                    cn.Open();
                    DataTable dt = cn.GetSchema("Databases");
                    cn.Close();
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row's database_name column is cast to string. The array is assigned
                        // only after every row has been read.
                        dbs.Add((string)dr["database_name"]);
                    }
                }
                this.Databases = dbs.ToArray();
            }
            catch (Exception ex)
            {
                // On failure the error is reported, and Databases keeps whatever value it had
                // before, which is null unless the caller set it.
                MessageBox.Show("Exception occurs (list databases): " + this.Text + "\r\n\r\n" + ex.Message, this.ApplicationName + " - ODBC Version Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// It's called when internal thread is completed. It closes the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorkerJobs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork returns, including when DoWork caught an exception, so the form
            // always closes once the work ends.
            this.Close();
        }

        /// <summary>
        /// When form is shown, it starts the progress timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmOperation_Shown(object sender, EventArgs e)
        {
            this.StartWork();
        }

        /// <summary>
        /// Starts the progress timer
        /// </summary>
        private void StartWork()
        {
            _progressTimer.Start();
            _progressTimer.Tick += new EventHandler(_progressTimer_Tick);
        }

        #region Override events
        /// <summary>
        /// A timer - whenever it pops message, it moves the progress bar indicator to the right.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _progressTimer_Tick(object sender, EventArgs e)
        {
            // The first tick starts the worker. Setting completeTask afterwards stops later ticks
            // from calling RunWorkerAsync again.
            if (!this.completeTask)
                bgWorkerJobs.RunWorkerAsync();
            this.completeTask = true;
            // With the ProgressBar defaults of 0 to 100 and steps of 10, the bar fills in ten
            // ticks (five seconds), and the next tick resets it to the minimum.
            if (pgProgress.Value == pgProgress.Maximum)
            {
                pgProgress.Value = pgProgress.Minimum;
            }
            else
            {
                int iCounter = pgProgress.Value + 10;
                pgProgress.Value = iCounter;
            }
        }

        #endregion
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.pgProgress = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.bgWorkerJobs = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // pgProgress
            // 
            this.pgProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pgProgress.Location = new System.Drawing.Point(0, 66);
            this.pgProgress.Name = "pgProgress";
            this.pgProgress.Size = new System.Drawing.Size(304, 19);
            this.pgProgress.TabIndex = 3;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblStatus.Location = new System.Drawing.Point(12, 24);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(280, 17);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Listing databases...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bgWorkerJobs
            // 
            this.bgWorkerJobs.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerJobs_DoWork);
            this.bgWorkerJobs.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerJobs_RunWorkerCompleted);
            // 
            // frmListingDatabases
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 85);
            this.ControlBox = false;
            this.Controls.Add(this.pgProgress);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmListingDatabases";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new System.EventHandler(this.frmOperation_Shown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
