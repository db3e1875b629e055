/*
 * Shows a progress window while a list of SQL Server instances is gathered on a background thread.
 * The constructor starts both the 500 ms progress timer and the worker, so the search begins as
 * soon as the form is created, before it is shown. The worker stores the result of
 * SqlServerLister.ListSqlServers in SqlServers. When the worker completes, the form closes itself,
 * and any attempt to close it earlier is cancelled while the worker is busy.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.Sql;
using System.Data.SqlClient;

namespace SydaVan.SwiftBase.Winforms.ODBCWizard
{
    public class frmListingSqlServers : Form
    {
        private readonly System.Windows.Forms.Timer _progressTimer;
        private string _applicationName;
        /// <summary>
        /// Filled by the background worker, so read it only after the form has closed.
        /// </summary>
        public string[] SqlServers;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.BackgroundWorker bgWorkerJobs;
        private System.Windows.Forms.ProgressBar pgProgress;

        public frmListingSqlServers()
        {
            //Initialize timer
            _progressTimer = new System.Windows.Forms.Timer();
            _progressTimer.Interval = 500;
            InitializeComponent();
            // The Tick handler is attached here, and the timer keeps animating the bar until the
            // form closes.
            StartWork();
            // The worker is started in the constructor rather than on Shown, so creating the form
            // starts the search even if the form is never displayed.
            bgWorkerJobs.RunWorkerAsync();
        }

        #region Public Properties Area
        public string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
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
            SqlServers = SqlServerLister.ListSqlServers();
        }

        /// <summary>
        /// When user is to close the form while operation thread is still running.
        /// We reject the request
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmListingSqlServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The form has no control box, and this check also blocks other close requests while
            // the worker runs. BackgroundWorker clears IsBusy before raising RunWorkerCompleted,
            // so the Close call made there is not cancelled.
            if (bgWorkerJobs.IsBusy)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// It's called when internal thread is completed. It closes the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorkerJobs_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Starts the progress timer
        /// </summary>
        private void StartWork()
        {
            _progressTimer.Start();
            _progressTimer.Tick += new EventHandler(_progressTimer_Tick);
        }

        /// <summary>
        /// A timer - whenever it pops message, it moves the progress bar indicator to the right.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _progressTimer_Tick(object sender, EventArgs e)
        {
            // Steps of 10 from 0 reach the default maximum of 100 after ten ticks, and the next
            // tick resets the bar to the minimum, so the bar loops for as long as the search
            // lasts.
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
            this.lblStatus = new System.Windows.Forms.Label();
            this.bgWorkerJobs = new System.ComponentModel.BackgroundWorker();
            this.pgProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblStatus.Location = new System.Drawing.Point(0, 36);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(200, 17);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Searching for SQL Servers...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bgWorkerJobs
            // 
            this.bgWorkerJobs.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerJobs_DoWork);
            this.bgWorkerJobs.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerJobs_RunWorkerCompleted);
            // 
            // pgProgress
            // 
            this.pgProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pgProgress.Location = new System.Drawing.Point(0, 103);
            this.pgProgress.Name = "pgProgress";
            this.pgProgress.Size = new System.Drawing.Size(200, 19);
            this.pgProgress.TabIndex = 1;
            // 
            // frmListingSqlServers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 122);
            this.ControlBox = false;
            this.Controls.Add(this.pgProgress);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmListingSqlServers";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmListingSqlServer_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
