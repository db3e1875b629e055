/*
 * Lists resource updates in a grid, downloads the chosen ones in the background and records which
 * files were fetched, either for a user or unattended. Each constructor stores the static
 * settings, reads the download history file from the settings directory and either exits at once
 * with a status code or arms a startup timer. The timer's tick calls LoadUpdates, which fetches
 * the update file from a local folder or over http, turns it into a DataTable, filters it and
 * binds it to the grid. ProcessUpdate and the row action button start downloads; each download
 * gets a Guid kept both in activeDownloads and in the row's id cell. The progress and completion
 * handlers use that Guid to find their row, and the last one to finish frees the lock. Closing the
 * form writes the settings and the history back to disk; the Environment.Exit paths end the
 * process without doing so.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace SydaVan.SwiftCleanse.Updates
{
    /// <summary>
    /// Main Updates form
    /// </summary>
    public class fmUpdates : Office2007Form
    {
        #region Private members

        /// <summary>
        /// Update system settings
        /// </summary>
        private static Engine.Cleanse.Params.CleanseSystemSettings systemSettings;

        /// <summary>
        /// Directory containing all settings files
        /// </summary>
        private static string settingsDirectory;

        /// <summary>
        /// Copy of the unbound grid cell values, restored after sorting
        /// </summary>
        private DataTable gridSnapshot;

        /// <summary>
        /// Is the grid being refreshed
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Is this a silent check
        /// </summary>
        private readonly bool silentCheckFlag;

        /// <summary>
        /// File stream to hold the lock file.
        /// </summary>
        private FileStream fileLock;

        /// <summary>
        /// Set when the update file's version table flags this installation
        /// </summary>
        private bool versionFlagged;

        /// <summary>
        /// The downloads table bound to the grid
        /// </summary>
        private DataTable downloadsTable;

        /// <summary>
        /// List to hold all downloaded file info
        /// </summary>
        private List<FileRecord> downloadHistory = new List<FileRecord>();

        /// <summary>
        /// Ids of the downloads currently running
        /// </summary>
        private readonly List<Guid> activeDownloads = new List<Guid>();

        /// <summary>
        /// The log file used during silent checks
        /// </summary>
        private string logFile = "";

        /// <summary>
        /// The base address of the http downloads
        /// </summary>
        private string downloadBaseAddress = StringTable.Get(17022);

        #region DataGridView Columns

        /// <summary>
        /// The data grid view action button column
        /// </summary>
        private System.Windows.Forms.DataGridViewColumn dgvColAction;

        /// <summary>
        /// The data grid view download check column
        /// </summary>
        private System.Windows.Forms.DataGridViewColumn dgvColDownload;

        /// <summary>
        /// The data grid view information image column
        /// </summary>
        private System.Windows.Forms.DataGridViewColumn dgvColInfo;

        /// <summary>
        /// The data grid view column download progress
        /// </summary>
        private DataGridViewProgressBarXColumn dgvColDownloadProgress;

        /// <summary>
        /// The data grid view media image column
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn dgvColMedia;

        /// <summary>
        /// The form cursor before loading.
        /// </summary>
        private Cursor defaultFormCursor;

        #endregion

        /// <summary>
        /// The already downloaded color
        /// </summary>
        private Color colorAlreadyDownloaded;

        /// <summary>
        /// The not downloaded color
        /// </summary>
        private Color colorNotDownloaded;

        /// <summary>
        /// The part downloaded color
        /// </summary>
        private Color colorPartDownloaded;

        #region Controls

        /// <summary>
        /// Owns both timers, so Dispose stops them together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ButtonX btnRefresh;
        private ButtonX btnUpdate;
        private DataGridViewX dgUpdates;
        /// <summary>
        /// Fires once, 50 ms after it is enabled, because StartupTimer_Tick switches it off first;
        /// this lets the form appear before the slow load runs.
        /// </summary>
        private System.Windows.Forms.Timer tmrStartup;
        private ButtonX btnCancel;
        private ButtonX btnDeleteTemp;
        private ButtonX btnClearHistory;
        private ButtonX btnHelp;
        private HelpProvider hpMain;
        private ButtonX btnHideCompleted;
        private CheckBoxX chkCloseWhenDone;
        private ButtonX btnDirectories;
        private ButtonX btnExit;
        /// <summary>
        /// Shown only while the lock file exists; CheckLockStatus sets its visibility, and
        /// UpdateControlSizes moves it under the grid.
        /// </summary>
        private LabelX lblUpdateStatus;
        /// <summary>
        /// Calls CheckLockStatus every 10000 ms, so the lock label follows another process's lock
        /// within about ten seconds.
        /// </summary>
        private System.Windows.Forms.Timer tmrLockCheck;

        #endregion

        #region Column String Tags

        /// <summary>
        /// Format for one history line, with arguments size, file name and date;
        /// LoadDownloadHistory splits each line on '|' and reads fields 0, 1 and 2 in that order,
        /// so the two must stay in step.
        /// </summary>
        private static readonly string historyLineFormat = StringTable.Get(8626);

        /// <summary>
        /// Name of the table in the parsed update file that holds the main downloads;
        /// ParseUpdateVersions returns that table after merging the help table into it.
        /// </summary>
        private static readonly string downloadsTableName = StringTable.Get(8582);

        /// <summary>
        /// Stamped into the file type column of every main download row and later read back with a
        /// case-insensitive Enum.Parse into DownloadFileType, so it must name a member of that
        /// enum.
        /// </summary>
        private static readonly string downloadsFileType = StringTable.Get(8600);

        /// <summary>
        /// Name of the second table whose rows are merged into the downloads table when both are
        /// present.
        /// </summary>
        private static readonly string helpTableName = StringTable.Get(8596);

        /// <summary>
        /// File type stamped on the help rows; like the main download type it must parse as a
        /// DownloadFileType.
        /// </summary>
        private static readonly string helpFileType = StringTable.Get(8687);

        /// <summary>
        /// Constraint removed from both tables before the type column is added and the tables are
        /// merged.
        /// </summary>
        private static readonly string relationConstraintName = StringTable.Get(8676);

        /// <summary>
        /// Format with one placeholder for the exception message, used when a completion handler
        /// fails.
        /// </summary>
        private static readonly string completeErrorText = StringTable.Get(8697);

        private static readonly string progressErrorText = StringTable.Get(8490);

        /// <summary>
        /// Format taking the download Guid, used when no grid row carries that id any more.
        /// </summary>
        private static readonly string idMismatchText = StringTable.Get(8472);

        /// <summary>
        /// Grid column names from here on are the keys shared by the bound DataTable, the grid
        /// columns and the snapshot table; a name changed in one place must match in all three.
        /// </summary>
        private static readonly string colExtra = StringTable.Get(8534);

        private static readonly string colResult = StringTable.Get(8873);

        private static readonly string colStatus = StringTable.Get(8867);

        /// <summary>
        /// Holds the download Guid as text while a download runs; GetVersionRow and
        /// VerifyResourcesToObtain match on it.
        /// </summary>
        private static readonly string colId = StringTable.Get(8885);

        private static readonly string colSize = StringTable.Get(8845);

        /// <summary>
        /// Filled by ReloadHistory with text from BytesToString; the raw byte count stays in the
        /// size column.
        /// </summary>
        private static readonly string colReadableSize = StringTable.Get(8842);

        /// <summary>
        /// Unbound check box column; its value marks a row to be fetched by ProcessUpdate and is
        /// the only column left editable.
        /// </summary>
        private static readonly string colDownload = StringTable.Get(8861);

        /// <summary>
        /// File name as given in the update file, which may include a folder; the short name column
        /// holds only its last part.
        /// </summary>
        private static readonly string colFileName = StringTable.Get(8848);

        private static readonly string colFileType = StringTable.Get(8941);

        /// <summary>
        /// Unbound button column whose text selects what ProcessDownloadLink does on a click:
        /// start, cancel or clear.
        /// </summary>
        private static readonly string colAction = StringTable.Get(8938);

        /// <summary>
        /// Optional column; RemoveInactiveRows drops the rows whose value matches a given text and
        /// leaves the table untouched when the column is absent.
        /// </summary>
        private static readonly string colActive = StringTable.Get(8956);

        /// <summary>
        /// Holds the short date of the last download; a non-empty value is what makes a row count
        /// as completed when hiding rows.
        /// </summary>
        private static readonly string colDownloadDate = StringTable.Get(8953);

        /// <summary>
        /// Optional upper version bound per row, read by ApplyRelevanceToTable; unparsable values
        /// mean no bound.
        /// </summary>
        private static readonly string colMaxVersion = StringTable.Get(8947);

        private static readonly string colInfo = StringTable.Get(8902);

        /// <summary>
        /// Copy of the download date added to the table so the grid can sort on a bound column.
        /// </summary>
        private static readonly string colSortDate = StringTable.Get(8920);

        /// <summary>
        /// Optional lower version bound per row; like the maximum, unparsable values mean no bound.
        /// </summary>
        private static readonly string colMinVersion = StringTable.Get(8915);

        private static readonly string colDetails = StringTable.Get(8742);

        /// <summary>
        /// Unbound progress bar column with integer percent values; 0 paints with no text.
        /// </summary>
        private static readonly string colProgress = StringTable.Get(8762);

        /// <summary>
        /// Bare file name derived from the file name column; history, partial-download and
        /// temp-file checks all match on this value.
        /// </summary>
        private static readonly string colShortName = StringTable.Get(8718);

        /// <summary>
        /// Optional column from the update file; SetDefaultUpdateFlags shows the media image for
        /// rows whose lowercased value matches a given text.
        /// </summary>
        private static readonly string colMediaFlag = StringTable.Get(8711);

        private static readonly string colMedia = StringTable.Get(8728);

        private static readonly string headerDownload = StringTable.Get(8814);

        private static readonly string headerAction = StringTable.Get(8806);

        private static readonly string headerReadableSize = StringTable.Get(8845);

        private static readonly string headerStatus = StringTable.Get(8800);

        private static readonly string headerResult = StringTable.Get(8831);

        private static readonly string headerInfo = StringTable.Get(8822);

        private static readonly string headerProgress = StringTable.Get(8819);

        private static readonly string headerMedia = StringTable.Get(8711);

        /// <summary>
        /// Status texts written into the status or result cell by the progress and completion
        /// handlers.
        /// </summary>
        private static readonly string movingText = StringTable.Get(8792);

        private static readonly string doneText = StringTable.Get(8791);

        private static readonly string cancelledText = StringTable.Get(9127);

        private static readonly string completedText = StringTable.Get(9145);

        /// <summary>
        /// Written into the status cell in red when a row's file type has no destination folder.
        /// </summary>
        private static readonly string noDestinationText = StringTable.Get(9138);

        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="fmUpdates"/> class.
        /// </summary>
        /// <param name="settingsDirectory">The settings directory.</param>
        /// <param name="systemSettings">The system settings.</param>
        public fmUpdates(string settingsDirectory, Engine.Cleanse.Params.CleanseSystemSettings systemSettings)
        {
            // The statics are set before anything else because the static helpers, such as
            // VerifyTempDirectory and GetSpecificDownloadFolder, read them; being static, each new
            // form replaces them for all forms.
            fmUpdates.systemSettings = systemSettings;
            fmUpdates.settingsDirectory = settingsDirectory;

            // Must run before SetHideCompletedButtonText and CheckLockStatus, which touch controls
            // it creates.
            InitializeComponent();

            try
            {
                // get the download history, did we already download it.
                LoadDownloadHistory();
                SetHideCompletedButtonText();

                // An unusable temp folder only warns here; the form still opens, and ProcessUpdate
                // tries to create the folder again later.
                if (!VerifyTempDirectory())
                {
                    MessageBox.Show(string.Concat(StringTable.Get(17340), fmUpdates.systemSettings.Directories.DownloadTempDirectory, StringTable.Get(19715)), StringTable.Get(19789), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // Called directly so the lock label is right at once rather than only after the
                // lock timer's first 10-second tick.
                CheckLockStatus(this, null);
                // The wait cursor stays until StartupTimer_Tick restores the cursor saved here
                // after loading the grid.
                defaultFormCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                tmrStartup.Enabled = true;
                tmrLockCheck.Enabled = true;
            }
            catch (Exception exc)
            {
                // Any failure while setting up ends the whole process with exit code -1.
                MessageBox.Show(string.Concat(StringTable.Get(19778), exc.Message));
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="fmUpdates"/> class.
        /// </summary>
        /// <param name="silentCheck">if set to <c>true</c> [silent check].</param>
        /// <param name="settingsDirectory">The settings directory.</param>
        /// <param name="systemSettings">The system settings.</param>
        public fmUpdates(bool silentCheck, string settingsDirectory, Engine.Cleanse.Params.CleanseSystemSettings systemSettings)
        {
            // A silent check uses a different base address than the interactive form.
            downloadBaseAddress = StringTable.Get(18560);
            fmUpdates.settingsDirectory = settingsDirectory;
            fmUpdates.systemSettings = systemSettings;
            // With the flag set, GetUpdateVersions and GetHttpUpdateVersions exit with -9 on
            // failure instead of showing a message; no log file is set in this constructor, so
            // WriteLog writes nothing.
            this.silentCheckFlag = silentCheck;

            InitializeComponent();

            // if this is a silent check, check for updates and exit
            if (silentCheck)
            {
                try
                {
                    LoadDownloadHistory();
                    SetHideCompletedButtonText();

                    // Reads the update list directly instead of through the grid; null means the
                    // fetch failed or ParseUpdateVersions flagged this version, and either way no
                    // update counts as available.
                    DataTable updateTable = systemSettings.ResourceUpdates == Engine.Cleanse.Params.Enums.ResourceUpdateSource.Local ? GetUpdateVersions() : GetHttpUpdateVersions();

                    bool updatesAvailable = false;

                    if (updateTable != null && updateTable.Rows.Count > 0)
                    {
                        foreach (DataRow dr in updateTable.Rows)
                        {
                            // A row is pending when one column's lowercased value equals a given
                            // text and its file name has no match in the history; the first such
                            // row is enough.
                            if (Convert.ToString(dr[StringTable.Get(18472)]).ToLower() == StringTable.Get(18480) && IsDownloaded(Convert.ToString(dr[StringTable.Get(18482)])) == false)
                            {
                                updatesAvailable = true;
                                break;
                            }
                        }
                    }

                    SnapshotGrid();
                    // Exit code 3 tells the caller at least one update is pending and 0 that none
                    // is; the form is never shown on this path.
                    Environment.Exit(updatesAvailable ? 3 : 0);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(string.Concat(StringTable.Get(13534), exc.Message));
                    Environment.Exit(-1);
                }
            }

            // Reached only when silentCheck is false; this path enables the lock timer but not the
            // startup timer.
            CheckLockStatus(this, null);
            tmrLockCheck.Enabled = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="fmUpdates"/> class for an unattended update.
        /// </summary>
        /// <param name="settingsDirectory">the settings directory</param>
        /// <param name="logDirectory">the directory of the log file</param>
        /// <param name="systemSettings">The system settings.</param>
        public fmUpdates(string settingsDirectory, string logDirectory, Engine.Cleanse.Params.CleanseSystemSettings systemSettings)
        {
            // The unattended update uses its own base address, and silentCheckFlag is forced on so
            // every error goes to the log and ends the process.
            downloadBaseAddress = StringTable.Get(13436);
            fmUpdates.settingsDirectory = settingsDirectory;
            fmUpdates.systemSettings = systemSettings;
            this.silentCheckFlag = true;

            InitializeComponent();

            // SetNotificationLogFile must run before anything that logs; a log folder that cannot
            // be created ends the process with -3.
            if (!SetNotificationLogFile(logDirectory))
            {
                Environment.Exit(-3);
            }
            try
            {
                SetHideCompletedButtonText();

                // get the download history, did we already download it.
                LoadDownloadHistory();

                // VerifyTempDirectory may still show its own message box before returning false;
                // the failure is then logged and the process exits with -1.
                if (!VerifyTempDirectory())
                {
                    WriteLog(string.Concat(StringTable.Get(13745), fmUpdates.systemSettings.Directories.DownloadTempDirectory, StringTable.Get(13804)));
                    Environment.Exit(-1);
                }

                // Same start-up as the interactive form: the startup tick loads the grid and,
                // because the silent flag is set, goes on to download.
                CheckLockStatus(this, null);
                defaultFormCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                this.tmrStartup.Enabled = true;
                this.tmrLockCheck.Enabled = true;
            }
            catch (Exception exc)
            {
                WriteLog(string.Concat(StringTable.Get(13790), exc.Message));
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Loads the download history.
        /// </summary>
        private void LoadDownloadHistory()
        {
            // The history file lives in the settings directory; if it is missing, the history
            // stays empty and every row counts as not yet downloaded.
            string fileName = Path.Combine(settingsDirectory, SydaVan.SwiftCleanse.UpdateHelper.UpdateCommandParser.DownloadsFileName);
            if (File.Exists(fileName) == false)
            {
                return;
            }

            StreamReader reader = File.OpenText(fileName);

            string line;
            string dateText = "";
            while ((line = reader.ReadLine()) != null)
            {
                try
                {
                    // Each line must hold at least three '|'-separated fields: size, file name and
                    // date; a shorter line throws and falls into the catch.
                    string[] sArray = line.Split(new char[] { '|' });

                    // The date is parsed with a fixed culture so the file reads the same on
                    // machines with different regional settings.
                    IFormatProvider provider = new CultureInfo(StringTable.Get(30093), true);
                    dateText = sArray[2];
                    DateTime fileDate = DateTime.Parse(dateText, provider);
                    // Each good line becomes one FileRecord, appended in file order, so the first
                    // entry of a name wins later de-duplication.
                    downloadHistory.Add(new FileRecord(Convert.ToInt64(sArray[0]), sArray[1], fileDate));
                }
                catch (Exception exc)
                {
                    // A line that fails is always dropped; the message appears only when its date
                    // text does not parse with a second culture either, so lines whose date is
                    // merely in that other format are skipped quietly.
                    try
                    {
                        DateTime.Parse(dateText, new CultureInfo(StringTable.Get(28997), true));
                    }
                    catch
                    {
                        MessageBox.Show(string.Concat(new string[] { StringTable.Get(29373), fileName, StringTable.Get(29318), exc.Message, StringTable.Get(29314) }), StringTable.Get(29407), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }

            // Duplicates are removed after the whole file is read, so the list holds one record
            // per stored file name.
            RemoveDuplicateDownloads();

            reader.Close();
        }

        /// <summary>
        /// Removes duplicate entries from the download history
        /// </summary>
        private void RemoveDuplicateDownloads()
        {
            string fileName = Path.Combine(settingsDirectory, SydaVan.SwiftCleanse.UpdateHelper.UpdateCommandParser.DownloadsFileName);
            try
            {
                // Keeps the first record of each FileName and drops later ones, in order; for
                // example a, b, a becomes a, b. The check compares full stored names, so two paths
                // with the same bare name both stay.
                List<FileRecord> newHistory = new List<FileRecord>();
                foreach (FileRecord file in downloadHistory)
                {
                    bool fileExists = false;
                    foreach (FileRecord existingFile in newHistory)
                    {
                        if (file.FileName == existingFile.FileName)
                        {
                            fileExists = true;
                            break;
                        }
                    }

                    if (!fileExists)
                    {
                        newHistory.Add(file);
                    }
                }
                // The list is replaced only after the whole pass, so a failure leaves the old
                // history in place.
                downloadHistory = newHistory;
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Concat(StringTable.Get(29246), fileName, StringTable.Get(32332), exc.Message), StringTable.Get(26184), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Saves the file download information.
        /// </summary>
        private void SaveFinalFileInfo()
        {
            // File.CreateText overwrites the file, so the history written here is the whole list
            // in memory, including the result of a cleared history.
            StreamWriter writer = File.CreateText(Path.Combine(settingsDirectory, SydaVan.SwiftCleanse.UpdateHelper.UpdateCommandParser.DownloadsFileName));
            IFormatProvider provider = new CultureInfo(StringTable.Get(27866), true);

            foreach (FileRecord file in downloadHistory)
            {
                DateTime downloadDate = file.LastModified;
                // Each record is written with historyLineFormat and a fixed date format so
                // LoadDownloadHistory can parse it back on the next start.
                writer.WriteLine(historyLineFormat, file.Size, file.FileName, downloadDate.ToString(StringTable.Get(28490), provider));
            }

            writer.Close();
        }

        /// <summary>
        /// Loads the updates once the form is shown and, for silent checks, starts the pending download.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void StartupTimer_Tick(object sender, EventArgs e)
        {
            // Switched off first so the timer acts as a one-shot; the slow load below would
            // otherwise be re-entered on later ticks.
            tmrStartup.Enabled = false;
            LoadUpdates(this, null);
            Cursor = defaultFormCursor;
            // Interactive use stops after the grid is loaded; the rest of this method runs only
            // for unattended updates.
            if (!silentCheckFlag)
            {
                return;
            }

            try
            {
                List<string> pendingFiles = new List<string>();
                WriteLog(StringTable.Get(20570));
                // The update list is fetched a second time here, apart from the one LoadUpdates
                // bound to the grid, to decide what is pending.
                DataTable updateTable;
                if (systemSettings.ResourceUpdates == Engine.Cleanse.Params.Enums.ResourceUpdateSource.Local)
                {
                    updateTable = GetUpdateVersions();
                }
                else
                {
                    updateTable = GetHttpUpdateVersions();
                    // ParseUpdateVersions sets versionFlagged and returns null; the http path logs
                    // this and exits with code 2.
                    if (versionFlagged)
                    {
                        WriteLog(StringTable.Get(20959));
                        Environment.Exit(2);
                    }
                }

                // On the local path a flagged version also yields null here, so it ends in the
                // nothing-pending exit with code 2.
                if (updateTable != null && updateTable.Rows.Count > 0)
                {
                    foreach (DataRow dr in updateTable.Rows)
                    {
                        if (Convert.ToString(dr[StringTable.Get(24320)]).ToLower() == StringTable.Get(24351) && !IsDownloaded(Convert.ToString(dr[StringTable.Get(22889)])))
                        {
                            // Only the bare file name of the first pending row is kept, because
                            // the loop breaks after one match.
                            pendingFiles.Add(Path.GetFileName(Convert.ToString(dr[StringTable.Get(22889)])));
                            break;
                        }
                    }
                }

                if (pendingFiles.Count > 0)
                {
                    // CheckPendingRows only adds check marks; rows that PopulateGrid already left
                    // checked stay checked, so ProcessUpdate starts every checked row. The process
                    // then runs until the last completion handler closes the form.
                    CheckPendingRows(pendingFiles);
                    ProcessUpdate(this, EventArgs.Empty);
                }
                else
                {
                    // Exit code 2 means there was nothing to download, the same code as a flagged
                    // version.
                    WriteLog(StringTable.Get(22852));
                    Environment.Exit(2);
                }
            }
            catch (Exception exc)
            {
                WriteLog(string.Concat(StringTable.Get(23207), exc.Message));
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Verifies the temporary directory exists and tries to create it if not.
        /// </summary>
        /// <returns><c>true</c> if the directory exists.</returns>
        private static bool VerifyTempDirectory()
        {
            // With no temp folder configured the system temp path is tested instead, which
            // normally exists, so the method returns true without creating anything.
            if (Directory.Exists(systemSettings.Directories.DownloadTempDirectory ?? Path.GetTempPath()))
            {
                return true;
            }

            try
            {
                // Creates the configured folder; any failure is turned into a warning and false,
                // which callers handle.
                Directory.CreateDirectory(systemSettings.Directories.DownloadTempDirectory);
                return true;
            }
            catch
            {
                MessageBox.Show(string.Concat(StringTable.Get(23239), systemSettings.Directories.DownloadTempDirectory, StringTable.Get(16953)), StringTable.Get(17003), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Deletes the files of the temporary download directory and resets their progress.
        /// </summary>
        private void DeleteTempFiles()
        {
            try
            {
                // With no temp folder configured, files go into the shared system temp folder, so
                // only files whose names match an update row are deleted there; a dedicated folder
                // is emptied completely.
                string sPath = systemSettings.Directories.DownloadTempDirectory ?? Path.GetTempPath();
                bool systemTemp = systemSettings.Directories.DownloadTempDirectory == null;
                if (!Directory.Exists(sPath))
                {
                    return;
                }

                FileInfo[] fiList = new DirectoryInfo(sPath).GetFiles();
                for (int i = 0; i < fiList.Length; i++)
                {
                    FileInfo fi = fiList[i];
                    if (systemTemp && !IsUpdateFile(fi.Name))
                    {
                        continue;
                    }
                    try
                    {
                        fi.Delete();
                        // A deleted file's row gets its progress reset to 0 so the grid no longer
                        // shows a partial download.
                        foreach (DataGridViewRow row in dgUpdates.Rows)
                        {
                            if (Convert.ToString(row.Cells[colFileName].Value) == fi.Name)
                            {
                                row.Cells[colProgress].Value = 0;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Each file's failure is reported on its own; interactively the loop goes
                        // on with the next file, while in silent mode ReportDeleteError exits the
                        // process.
                        ReportDeleteError(exc);
                    }
                }
            }
            catch (Exception exc)
            {
                ReportDeleteError(exc);
            }
        }

        /// <summary>
        /// Determines whether the file name belongs to an update row.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns><c>true</c> if a row has this file name.</returns>
        private bool IsUpdateFile(string name)
        {
            // Matches on the short name because temp files are saved under the bare file name.
            foreach (DataGridViewRow row in dgUpdates.Rows)
            {
                if (Convert.ToString(row.Cells[colShortName].Value) == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports an error raised while deleting temporary files.
        /// </summary>
        /// <param name="exc">The exception.</param>
        private void ReportDeleteError(Exception exc)
        {
            // In silent mode there is no user to answer, so the error is logged and the process
            // ends with -1.
            if (silentCheckFlag)
            {
                WriteLog(string.Concat(StringTable.Get(20155), exc.Message));
                Environment.Exit(-1);
            }
            else
            {
                MessageBox.Show(string.Concat(StringTable.Get(20155), exc.Message), StringTable.Get(20194), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Checks the download flag of the rows of the given files.
        /// </summary>
        /// <param name="fileNames">The file names.</param>
        private void CheckPendingRows(List<string> fileNames)
        {
            // Sets the download check for every row whose file name cell equals one of the names;
            // it never clears checks on other rows.
            foreach (string fileName in fileNames)
            {
                foreach (DataGridViewRow row in dgUpdates.Rows)
                {
                    if (Convert.ToString(row.Cells[colFileName].Value) == fileName)
                    {
                        row.Cells[colDownload].Value = true;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a byte count into readable text.
        /// </summary>
        /// <param name="bytes">The byte count.</param>
        /// <returns>System.String.</returns>
        private static string BytesToString(long bytes)
        {
            // Units run from largest to smallest, and each entry is a format string that takes the
            // number as its argument.
            string[] units = new string[]
            {
                Properties.Settings.Default.Terabytes,
                Properties.Settings.Default.Gigabytes,
                Properties.Settings.Default.Megabytes,
                Properties.Settings.Default.Kilobytes,
                Properties.Settings.Default.Bytes
            };
            // Starts at 1024 to the power 4, the size of one unit of the first entry, and is
            // divided by 1024 each time a smaller unit is tried.
            long divisor = (long)Math.Pow(1024d, units.Length - 1);

            for (int i = 0, count = units.Length; i < count; i++)
            {
                // A unit is chosen only when the count is strictly larger than one of that unit.
                // Example: 5,000,000 bytes skips the first two units, then 5,000,000 > 1,048,576
                // picks the third unit with value about 4.77. Exactly 1024 bytes does not pick the
                // fourth unit and is shown as 1024 in the last one.
                if (bytes <= divisor)
                {
                    divisor /= 1024L;
                }
                else
                {
                    string unit = units[i];
                    decimal value = decimal.Divide(bytes, divisor);
                    string text;
                    // Every unit but the last formats the quotient with a string-table format and
                    // the current culture; the last unit formats the whole count with another
                    // format.
                    if (i != count - 1)
                    {
                        text = value.ToString(StringTable.Get(13618), CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        text = value.ToString(StringTable.Get(13571));
                    }
                    return string.Format(unit, text);
                }
            }

            // Reached only when the count is 1 or less, including 0 and negative values: the
            // divisor falls to 0 after the last unit, so the raw count is formatted.
            return string.Format(Properties.Settings.Default.Bytes, bytes);
        }

        /// <summary>
        /// Gets the grid row of a download.
        /// </summary>
        /// <param name="id">The download id.</param>
        /// <param name="grid">The grid.</param>
        /// <returns>DataGridViewRow.</returns>
        private static DataGridViewRow GetVersionRow(Guid id, DataGridView grid)
        {
            // Linear search for the row whose id cell holds the Guid as text; null means no row
            // carries this download's id.
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Cells[colId].Value != null && Convert.ToString(row.Cells[colId].Value) == id.ToString())
                {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Progress event handler of the http downloader.
        /// </summary>
        /// <param name="sender">The downloader.</param>
        /// <param name="e">The progress data.</param>
        private void HttpDownloadStatus(object sender, ProgressChangedEventArgs e)
        {
            DataGridViewRow row = null;
            try
            {
                // The sender is the downloader whose Id was written into the row's id cell when it
                // started, which is how each event finds its row.
                HttpDownLoader downloader = (HttpDownLoader)sender;
                row = GetVersionRow(downloader.Id, dgUpdates);
                if (row == null)
                {
                    throw new Exception(string.Format(idMismatchText, downloader.Id));
                }

                // did the user cancel the download
                if ((bool)row.Tag)
                {
                    downloader.CancelAsync();
                    downloader.Cancelled = true;
                    row.Cells[colAction].Value = StringTable.Get(13677);
                    // The Contains check keeps the id from being removed twice, because the
                    // completion handler also removes it later.
                    if (!activeDownloads.Contains(downloader.Id))
                    {
                        return;
                    }
                    activeDownloads.Remove(downloader.Id);
                    // When the cancelled download was the last one running, the lock is freed at
                    // once rather than waiting for the completion event.
                    if (activeDownloads.Count == 0)
                    {
                        FreeLock();
                    }
                    return;
                }

                // The downloader reports one phase at a time: percent during the transfer, status
                // text while unpacking and moving, then done; only the http AllDone case also
                // fills the bar to 100.
                switch (downloader.Action)
                {
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionDownload:
                        row.Cells[colProgress].Value = Convert.ToInt32(downloader.Percent);
                        break;
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionUnzip:
                        row.Cells[colStatus].Value = Convert.ToString(e.UserState);
                        break;
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionMove:
                        row.Cells[colStatus].Value = movingText;
                        break;
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionAllDone:
                        row.Cells[colStatus].Value = doneText;
                        row.Cells[colProgress].Value = 100;
                        break;
                }
            }
            catch (Exception exc)
            {
                // In silent mode a broken progress report stops the whole run with -1;
                // interactively it is only shown.
                if (this.silentCheckFlag)
                {
                    WriteLog(string.Format(progressErrorText, exc.Message));
                    Environment.Exit(-1);
                }
                else
                {
                    MessageBox.Show(string.Format(progressErrorText, exc.Message));
                }
            }
        }

        /// <summary>
        /// Progress event handler of the local resource file downloader
        /// </summary>
        /// <param name="sender">The downloader.</param>
        /// <param name="e">The progress data.</param>
        private void LocalDownloadStatus(object sender, ProgressChangedEventArgs e)
        {
            DataGridViewRow row = null;
            try
            {
                // Works like HttpDownloadStatus for the local copy, except that AllDone sets only
                // the status text and leaves the progress value as it is.
                LocalDownLoader downloader = (LocalDownLoader)sender;
                row = GetVersionRow(downloader.Id, dgUpdates);
                if (row == null)
                {
                    throw new Exception(string.Format(idMismatchText, downloader.Id));
                }

                // did the user cancel the download
                if ((bool)row.Tag)
                {
                    downloader.CancelAsync();
                    downloader.Cancelled = true;
                    row.Cells[colAction].Value = StringTable.Get(13656);
                    if (!activeDownloads.Contains(downloader.Id))
                    {
                        return;
                    }
                    activeDownloads.Remove(downloader.Id);
                    if (activeDownloads.Count == 0)
                    {
                        FreeLock();
                    }
                    return;
                }

                switch (downloader.Action)
                {
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionDownload:
                        row.Cells[colProgress].Value = Convert.ToInt32(downloader.Percent);
                        break;
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionUnzip:
                        row.Cells[colStatus].Value = Convert.ToString(e.UserState);
                        break;
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionMove:
                        row.Cells[colStatus].Value = movingText;
                        break;
                    case SydaVan.SwiftCleanse.UpdateHelper.DownloadAction.DownloadActionAllDone:
                        row.Cells[colStatus].Value = doneText;
                        break;
                }
            }
            catch (Exception exc)
            {
                if (this.silentCheckFlag)
                {
                    WriteLog(string.Format(progressErrorText, exc.Message));
                    Environment.Exit(-1);
                }
                else
                {
                    MessageBox.Show(string.Format(progressErrorText, exc.Message));
                }
            }
        }

        /// <summary>
        /// Http download completed event handler.
        /// </summary>
        /// <param name="sender">The downloader.</param>
        /// <param name="e">The completion data.</param>
        private void HttpDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                HttpDownLoader downloader = (HttpDownLoader)sender;
                // The id may already be gone if the progress handler saw a cancel request and
                // removed it.
                if (activeDownloads.Contains(downloader.Id))
                {
                    activeDownloads.Remove(downloader.Id);
                }
                // Buttons, lock and colors are reset as soon as nothing runs, before this row's
                // result is known; RefreshRowColors does not see this file yet, so its own color
                // is set further down.
                if (activeDownloads.Count == 0)
                {
                    EnableIdleButtons();
                    FreeLock();
                    RefreshRowColors();
                }

                DataGridViewRow row = GetVersionRow(downloader.Id, dgUpdates);
                if (row == null)
                {
                    throw new Exception(string.Format(idMismatchText, downloader.Id));
                }

                // Checked in this order: a worker exception, a cancel, an error returned as the
                // result, and only then success.
                if (e.Error != null)
                {
                    row.Cells[colResult].Value = e.Error.Message;
                }
                else if (e.Cancelled)
                {
                    row.Cells[colResult].Value = cancelledText;
                    // A cancelled transfer that received any bytes leaves a file in the temp
                    // folder, so the row is colored as partly downloaded.
                    if (downloader.TotalBytesDownloaded > 0L)
                    {
                        row.DefaultCellStyle.BackColor = colorPartDownloaded;
                    }
                    if (silentCheckFlag)
                    {
                        WriteLog(string.Format(StringTable.Get(13971), row.Cells[colFileName].Value));
                    }
                }
                else if (e.Result is Exception)
                {
                    // an error prior to download was raised
                    Exception error = e.Result as Exception;
                    row.Cells[colResult].Value = error.Message;
                    WriteLog(string.Concat(StringTable.Get(14034), downloader.HttpArgs.DestTempFile, StringTable.Get(13885), error.Message));
                    if (this.silentCheckFlag)
                    {
                        Environment.Exit(-1);
                    }
                }
                else
                {
                    row.Cells[colResult].Value = completedText;
                    row.Cells[colDownload].Value = false;
                    row.Cells[colDownloadDate].Value = DateTime.Now.Date.ToShortDateString();
                    // The history records the full temp path; IsDownloaded compares only its bare
                    // name, which matches the row's short name.
                    downloadHistory.Add(new FileRecord(downloader.HttpArgs.Size, downloader.HttpArgs.DestTempFile, DateTime.Now));
                    row.DefaultCellStyle.BackColor = this.colorAlreadyDownloaded;
                    row.Cells[colAction].Value = StringTable.Get(12825);
                    WriteLog(string.Concat(StringTable.Get(12823), downloader.HttpArgs.DestTempFile));
                    WriteLog(string.Concat(StringTable.Get(12925), downloader.HttpArgs.DestFinalDir));
                }

                // Taken after every completion so a later sort restores the new result, action and
                // date cells.
                SnapshotGrid();
            }
            catch (Exception exc)
            {
                if (this.silentCheckFlag)
                {
                    WriteLog(string.Format(completeErrorText, exc.Message));
                    FreeLock();
                    Environment.Exit(-1);
                }
                else
                {
                    MessageBox.Show(string.Format(completeErrorText, exc.Message));
                }
            }

            // When no download is left, a silent run, or a user who ticked the close box, closes
            // the form, which in turn saves the history in FormClosing.
            if (activeDownloads.Count == 0)
            {
                if (this.silentCheckFlag || chkCloseWhenDone.Checked)
                {
                    FreeLock();
                    Close();
                }
            }
        }

        /// <summary>
        /// Local download completed event handler.
        /// </summary>
        /// <param name="sender">The downloader.</param>
        /// <param name="e">The completion data.</param>
        private void LocalDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Same flow as HttpDownloadCompleted, with the local downloader's arguments used
                // for the history record and the log.
                LocalDownLoader downloader = (LocalDownLoader)sender;
                if (activeDownloads.Contains(downloader.Id))
                {
                    activeDownloads.Remove(downloader.Id);
                }
                if (activeDownloads.Count == 0)
                {
                    EnableIdleButtons();
                    FreeLock();
                    RefreshRowColors();
                }

                DataGridViewRow row = GetVersionRow(downloader.Id, dgUpdates);
                if (row == null)
                {
                    throw new Exception(string.Format(idMismatchText, downloader.Id));
                }

                if (e.Error != null)
                {
                    row.Cells[colResult].Value = e.Error.Message;
                }
                else if (e.Cancelled)
                {
                    row.Cells[colResult].Value = cancelledText;
                    if (downloader.TotalBytesDownloaded > 0L)
                    {
                        row.DefaultCellStyle.BackColor = colorPartDownloaded;
                    }
                    if (silentCheckFlag)
                    {
                        WriteLog(string.Format(StringTable.Get(13226), row.Cells[colFileName].Value));
                    }
                }
                else if (e.Result is Exception)
                {
                    // an error prior to download was raised
                    Exception error = e.Result as Exception;
                    row.Cells[colResult].Value = error.Message;
                    WriteLog(string.Concat(StringTable.Get(13063), downloader.DownloadArgs.DestTempFile, StringTable.Get(13074), error.Message));
                    if (this.silentCheckFlag)
                    {
                        Environment.Exit(-1);
                    }
                }
                else
                {
                    row.Cells[colResult].Value = completedText;
                    row.Cells[colDownload].Value = false;
                    row.Cells[colDownloadDate].Value = DateTime.Now.Date.ToShortDateString();
                    downloadHistory.Add(new FileRecord(downloader.DownloadArgs.Size, downloader.DownloadArgs.DestTempFile, DateTime.Now));
                    row.DefaultCellStyle.BackColor = this.colorAlreadyDownloaded;
                    row.Cells[colAction].Value = StringTable.Get(13166);
                    WriteLog(string.Concat(StringTable.Get(13176), downloader.DownloadArgs.DestTempFile));
                    WriteLog(string.Concat(StringTable.Get(13126), downloader.DownloadArgs.DestFinalDir));
                }

                SnapshotGrid();
            }
            catch (Exception exc)
            {
                if (this.silentCheckFlag)
                {
                    WriteLog(string.Format(completeErrorText, exc.Message));
                    FreeLock();
                    Environment.Exit(-1);
                }
                else
                {
                    MessageBox.Show(string.Format(completeErrorText, exc.Message));
                }
            }

            if (activeDownloads.Count == 0)
            {
                if (this.silentCheckFlag || chkCloseWhenDone.Checked)
                {
                    FreeLock();
                    Close();
                }
            }
        }

        /// <summary>
        /// Enables the buttons that are available while no download runs.
        /// </summary>
        private void EnableIdleButtons()
        {
            // Puts the buttons back as they were before VerifyResourcesToObtain disabled them;
            // sorting stays off.
            btnUpdate.Enabled = true;
            btnCancel.Enabled = false;
            btnDeleteTemp.Enabled = true;
            btnClearHistory.Enabled = true;
        }

        /// <summary>
        /// Downloads the file over http.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="fileType">Type of the file.</param>
        private void DownloadFile(DataGridViewRow row, DownloadFileType fileType)
        {
            // Clears any earlier cancel request so the progress handler does not cancel the new
            // download at once.
            row.Tag = false;

            // get a unique id for the download so we can identify it for status updates
            Guid id = Guid.NewGuid();
            // The id is registered before any early return, so the no-destination branch below
            // must remove it again.
            activeDownloads.Add(id);
            row.Cells[colResult].Value = "";
            // The grid row and the downloader share this id; the event handlers rely on it to find
            // the row.
            row.Cells[colId].Value = id.ToString();

            // The size cell text must be a whole number within int range, or this throws to the
            // caller, which reports it.
            int size = Convert.ToInt32(Convert.ToString(row.Cells[colSize].Value));

            // get the file name and source
            string fileName = Convert.ToString(row.Cells[colFileName].Value);
            string address = Path.Combine(downloadBaseAddress, fileName);

            // setup the http downloader
            HttpDownLoader downloader = new HttpDownLoader(GetConnectionTimeout(), id, address, fileName);

            // get the specific download folder for the file type.
            string destinationFolder = GetSpecificDownloadFolder(fileType);

            // An empty destination means the file type has no folder configured; the download is
            // abandoned, the row's status is shown in red and the user or the log is told.
            if (string.IsNullOrEmpty(destinationFolder))
            {
                activeDownloads.Remove(id);
                if (activeDownloads.Count == 0)
                {
                    EnableIdleButtons();
                    FreeLock();
                }
                row.Cells[colAction].Value = StringTable.Get(13139);
                DataGridViewCell statusCell = row.Cells[colStatus];
                DataGridViewCellStyle style = new DataGridViewCellStyle();
                style.ForeColor = Color.Red;
                statusCell.Style = style;
                row.Cells[colStatus].Value = noDestinationText;
                if (!silentCheckFlag)
                {
                    MessageBox.Show(string.Format(StringTable.Get(15530), fileType), StringTable.Get(15597), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                WriteLog(string.Format(StringTable.Get(15603), fileType));
                return;
            }

            // if the destination directory does not exist, create it
            if (Directory.Exists(destinationFolder) == false)
            {
                Directory.CreateDirectory(destinationFolder);
            }

            // The file is saved under its bare name in the temp folder, the same path
            // GetPartialDownload checks to spot partial downloads.
            string tempDirectory = systemSettings.Directories.DownloadTempDirectory ?? Path.GetTempPath();
            HttpDownLoader.HttpDownLoaderArgs downloadArgs = new HttpDownLoader.HttpDownLoaderArgs(
                new Uri(address),
                Path.Combine(tempDirectory, Path.GetFileName(fileName)),
                destinationFolder,
                size);

            downloader.ProxySettings = systemSettings.Proxy;
            // Handlers are attached before RunWorkerAsync so no progress or completion event is
            // missed.
            downloader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(HttpDownloadCompleted);
            downloader.ProgressChanged += new ProgressChangedEventHandler(HttpDownloadStatus);
            downloader.RunWorkerAsync(downloadArgs);
        }

        /// <summary>
        /// Downloads local resource file
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="fileType">Type of the file.</param>
        private void DownloadLocalUpdate(DataGridViewRow row, DownloadFileType fileType)
        {
            row.Tag = false;

            // get a unique id for the download so we can identify it for status updates
            Guid id = Guid.NewGuid();
            activeDownloads.Add(id);
            row.Cells[colResult].Value = "";
            row.Cells[colId].Value = id.ToString();

            int size = Convert.ToInt32(Convert.ToString(row.Cells[colSize].Value));

            // get the file name and source
            string fileName = Convert.ToString(row.Cells[colFileName].Value);
            // The source file is read from the configured local update folder rather than a web
            // address.
            string filename = Path.Combine(systemSettings.ResourceUpdatePath, fileName);

            // setup the local file downloader
            LocalDownLoader downloader = new LocalDownLoader(id);

            string destinationFolder = "";

            // Same mapping as GetSpecificDownloadFolder, but an unknown type throws here instead
            // of giving an empty folder.
            switch (fileType)
            {
                case DownloadFileType.Xsl:
                    destinationFolder = systemSettings.Directories.Xsl;
                    break;
                case DownloadFileType.Help:
                    destinationFolder = AppDomain.CurrentDomain.BaseDirectory;
                    break;
                default:
                    throw new Exception(string.Format(StringTable.Get(15362), fileType));
            }

            // if the destination directory does not exist, create it
            if (Directory.Exists(destinationFolder) == false)
            {
                Directory.CreateDirectory(destinationFolder);
            }

            string tempDirectory = systemSettings.Directories.DownloadTempDirectory ?? Path.GetTempPath();
            LocalDownLoaderArgs downloadArgs = new LocalDownLoaderArgs(filename, Path.Combine(tempDirectory, Path.GetFileName(fileName)), destinationFolder, size);

            downloader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LocalDownloadCompleted);
            downloader.ProgressChanged += new ProgressChangedEventHandler(LocalDownloadStatus);
            downloader.RunWorkerAsync(downloadArgs);
        }

        /// <summary>
        /// Starts the downloads of all checked rows.
        /// </summary>
        private void VerifyResourcesToObtain()
        {
            // The lock is taken before any download starts so other processes see the update as
            // busy.
            AcquireLock();

            // disable update button, enable cancel button
            btnUpdate.Enabled = false;
            btnCancel.Enabled = true;
            btnDeleteTemp.Enabled = false;
            btnClearHistory.Enabled = false;
            // Sorting is switched off while downloads run; EnableIdleButtons does not switch it
            // back on.
            SetSortMode(DataGridViewColumnSortMode.NotSortable);

            foreach (DataGridViewRow row in this.dgUpdates.Rows)
            {
                bool isNewDownload = true;
                // A row whose id cell holds a running download's Guid is skipped, so pressing
                // Update again never restarts a download that is still going.
                foreach (Guid guid in activeDownloads)
                {
                    if (row.Cells[colId].Value != null &&
                        row.Cells[colId].Value != null && Convert.ToString(row.Cells[colId].Value) == guid.ToString())
                    {
                        isNewDownload = false;
                        break;
                    }
                }

                if (isNewDownload)
                {
                    string fileType = Convert.ToString(row.Cells[colFileType].Value);
                    // The file type text must name a DownloadFileType member; otherwise Enum.Parse
                    // throws and ProcessUpdate reports the error.
                    DownloadFileType dt = (DownloadFileType)Enum.Parse(typeof(DownloadFileType), fileType, true);
                    if ((bool)row.Cells[colDownload].Value)
                    {
                        // Only the Live source downloads over http; any other source copies from
                        // the local update folder.
                        if (systemSettings.ResourceUpdates == Engine.Cleanse.Params.Enums.ResourceUpdateSource.Live)
                        {
                            DownloadFile(row, dt);
                        }
                        else
                        {
                            DownloadLocalUpdate(row, dt);
                        }
                        // The action button text switches to the cancel text, so a click on it now
                        // cancels this row.
                        row.Cells[colAction].Value = StringTable.Get(15461);
                        RefreshRowColors();
                    }
                }
            }
        }

        /// <summary>
        /// Fills in the readable file sizes.
        /// </summary>
        /// <param name="rows">The rows.</param>
        private void ReloadHistory(DataGridViewRowCollection rows)
        {
            // Every row gets its readable size and a check mark; PopulateGrid then unchecks the
            // rows already downloaded.
            foreach (DataGridViewRow row in rows)
            {
                long size = Convert.ToInt64(Convert.ToString(row.Cells[colSize].Value));
                row.Cells[colReadableSize].Value = BytesToString(size);
                row.Cells[colDownload].Value = true;
            }

            // The readable size is also written into the table itself, for rows reached through
            // the table rather than the grid.
            foreach (DataRow row in this.downloadsTable.Rows)
            {
                long size = Convert.ToInt64(Convert.ToString(row[colSize]));
                row[colReadableSize] = BytesToString(size);
            }
        }

        /// <summary>
        /// Adds a column holding the download type to the table.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="fileType">The file type.</param>
        private static void AddFileTypeColumn(DataTable table, string columnName, string fileType)
        {
            // The column's type comes from a type name in the string table; each existing row is
            // then stamped with the given file type.
            table.Columns.Add(new DataColumn(columnName, Type.GetType(StringTable.Get(15484))));
            foreach (DataRow row in table.Rows)
            {
                row[StringTable.Get(15474)] = fileType;
            }
        }

        /// <summary>
        /// Adds and sets up the grid columns.
        /// </summary>
        /// <param name="columns">The columns.</param>
        private void ConfigureColumns(DataGridViewColumnCollection columns)
        {
            // Runs before the unbound columns are added, so the new info, download, action,
            // progress and media columns stay visible.
            HideUnusedColumns(columns);

            if (columns.Contains(colReadableSize))
            {
                columns[colReadableSize].HeaderText = headerReadableSize;
            }
            if (columns.Contains(colResult))
            {
                columns[colResult].HeaderText = headerResult;
            }
            if (columns.Contains(colStatus))
            {
                columns[colStatus].HeaderText = headerStatus;
            }
            if (columns.Contains(colProgress))
            {
                columns[colProgress].HeaderText = headerProgress;
            }

            // The info, download, action, progress and media columns are unbound and hold no table
            // data; this is why SnapshotGrid has to keep their values across a sort.
            DataGridViewImageColumn infoColumn = new DataGridViewImageColumn();
            infoColumn.Image = Properties.Resources.ResourceImageFour;
            infoColumn.HeaderText = headerInfo;
            infoColumn.Name = colInfo;
            columns.Add(infoColumn);

            DataGridViewCheckBoxColumn downloadColumn = new DataGridViewCheckBoxColumn(false);
            downloadColumn.HeaderText = headerDownload;
            downloadColumn.Name = colDownload;
            columns.Add(downloadColumn);

            DataGridViewButtonColumn actionColumn = new DataGridViewButtonColumn();
            actionColumn.HeaderText = headerAction;
            actionColumn.Name = colAction;
            columns.Add(actionColumn);

            dgvColDownloadProgress = new DataGridViewProgressBarXColumn();
            dgvColDownloadProgress.ChunkColor = Color.Green;
            dgvColDownloadProgress.ColorTable = eProgressBarItemColor.Normal;
            dgvColDownloadProgress.TextVisible = true;
            // Lets ProgressColumn_BeforeCellPaint set the percent text of each cell just before it
            // is painted.
            dgvColDownloadProgress.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(ProgressColumn_BeforeCellPaint);
            dgvColDownloadProgress.Style = eDotNetBarStyle.Office2010;
            dgvColDownloadProgress.ChunkColor2 = Color.LimeGreen;
            dgvColDownloadProgress.HeaderText = headerProgress;
            dgvColDownloadProgress.Name = colProgress;
            columns.Add(dgvColDownloadProgress);

            DataGridViewImageColumn mediaColumn = new DataGridViewImageColumn();
            // A null NullValue makes rows without a media flag show an empty cell instead of the
            // grid's missing-image picture.
            mediaColumn.DefaultCellStyle.NullValue = null;
            mediaColumn.HeaderText = headerMedia;
            mediaColumn.Name = colMedia;
            this.dgvColMedia = mediaColumn;
            columns.Add(dgvColMedia);

            // References are kept so event handlers can find the column index with IndexOf rather
            // than by name.
            dgvColAction = columns[colAction];
            dgvColDownload = columns[colDownload];
            dgvColInfo = columns[colInfo];

            columns[colId].SortMode = DataGridViewColumnSortMode.NotSortable;
            columns[colStatus].Width = 105;
            columns[colDetails].Width = 180;
            columns[colFileType].Width = 65;
            columns[colShortName].Width = 120;
            dgvColDownload.Width = 39;
            columns[colReadableSize].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            columns[colReadableSize].Width = 72;
            columns[colFileName].Width = 150;
            columns[colAction].Width = 55;
            columns[colDownloadDate].Width = 55;
            columns[colReadableSize].SortMode = DataGridViewColumnSortMode.NotSortable;
            columns[colReadableSize].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            columns[colProgress].Width = 95;
            columns[colProgress].SortMode = DataGridViewColumnSortMode.NotSortable;
            columns[colProgress].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // Every column is made read-only first and then the download check box alone is
            // reopened for editing.
            foreach (DataGridViewColumn column in columns)
            {
                column.ReadOnly = true;
            }
            columns[colDownload].ReadOnly = false;

            SetColumnOrder(columns);
        }

        /// <summary>
        /// Hides the columns that are not displayed.
        /// </summary>
        /// <param name="columns">The columns.</param>
        private void HideUnusedColumns(DataGridViewColumnCollection columns)
        {
            // Columns named here keep their state; any other bound column from the update file is
            // hidden.
            List<string> visibleColumns = new List<string>(new string[] { colDetails, colFileType, colInfo, colDownload, colAction, colReadableSize, colExtra, colStatus, colResult, colDownloadDate, colShortName, colMedia });
            foreach (DataGridViewColumn column in columns)
            {
                if (!visibleColumns.Contains(column.Name))
                {
                    column.Visible = false;
                }
            }
        }

        /// <summary>
        /// Sets the display order of the columns.
        /// </summary>
        /// <param name="columns">The columns.</param>
        private void SetColumnOrder(DataGridViewColumnCollection columns)
        {
            // Each DisplayIndex assignment shifts the other columns, so the order of these lines
            // matters; the last three positions, counted from the column count, end with status,
            // result and download date.
            columns[colShortName].DisplayIndex = 0;
            columns[colMedia].DisplayIndex = 8;
            columns[colInfo].DisplayIndex = 9;
            columns[colDownload].DisplayIndex = 10;
            columns[colAction].DisplayIndex = 11;
            columns[colProgress].DisplayIndex = 12;
            columns[colReadableSize].DisplayIndex = 13;
            int lastIndex = columns.Count - 1;
            columns[colResult].DisplayIndex = lastIndex - 1;
            columns[colStatus].DisplayIndex = lastIndex - 2;
            columns[colDownloadDate].DisplayIndex = lastIndex;
        }

        /// <summary>
        /// Sets the sort mode of the sortable columns.
        /// </summary>
        /// <param name="sortMode">The sort mode.</param>
        private void SetSortMode(DataGridViewColumnSortMode sortMode)
        {
            // Acts on the columns at collection positions 2, 3 and 4, not on display positions or
            // named columns.
            int index = 2;
            while (index < 5)
            {
                dgUpdates.Columns[index].SortMode = sortMode;
                index++;
            }
        }

        /// <summary>
        /// Reads the local resource update file
        /// </summary>
        /// <returns>DataTable</returns>
        private DataTable GetUpdateVersions()
        {
            Updates resourceUpdates = new Updates();

            try
            {
                // The check either returns true or throws, so a missing path or missing file goes
                // straight to the catch below.
                if (VerifyLocalResourceUpdateSettings())
                {
                    StreamReader reader = File.OpenText(Path.Combine(systemSettings.ResourceUpdatePath, StringTable.Get(15439)));

                    // The file is deserialized into an Updates object whose Tables hold the
                    // versions, downloads and help tables.
                    resourceUpdates = (Updates)new XmlSerializer(typeof(Updates)).Deserialize(reader);

                    reader.Close();
                }
            }
            catch (Exception exc)
            {
                if (silentCheckFlag)
                {
                    WriteLog(string.Concat(StringTable.Get(15450), exc.Message));
                    // A silent run cannot continue without the list, so it exits with -9;
                    // interactively null is returned and LoadUpdates skips the grid.
                    Environment.Exit(-9);
                }
                else
                {
                    MessageBox.Show(string.Concat(StringTable.Get(15450), exc.Message), StringTable.Get(15793), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
            }
            // Without the source folder set the catch has already returned or exited, so this
            // parses only a file that was read.
            return ParseUpdateVersions(resourceUpdates);
        }

        /// <summary>
        /// Verifies the local resource update settings.
        /// </summary>
        /// <returns></returns>
        private static bool VerifyLocalResourceUpdateSettings()
        {
            // Never returns false: a missing folder or update file throws, and the callers treat
            // that as the error.
            if (string.IsNullOrEmpty(systemSettings.ResourceUpdatePath))
            {
                throw new Exception(StringTable.Get(15774));
            }

            // does the resource updates file exist
            string updateFile = Path.Combine(systemSettings.ResourceUpdatePath, StringTable.Get(15809));
            if (File.Exists(updateFile) == false)
            {
                throw new Exception(string.Concat(StringTable.Get(15660), updateFile, StringTable.Get(15675)));
            }
            return true;
        }

        /// <summary>
        /// Downloads http resource file
        /// </summary>
        /// <returns>DataTable</returns>
        private DataTable GetHttpUpdateVersions()
        {
            Updates resourceUpdates = new Updates();

            try
            {
                string sPath = Path.Combine(Properties.Settings.Default.HttpUpdateLocation, Properties.Settings.Default.UpdateFile);
                // The client is given the configured timeout and the proxy from the settings
                // before the request is opened.
                SydaVan.SwiftCleanse.UpdateHelper.ExtendedWebClient webClient = new SydaVan.SwiftCleanse.UpdateHelper.ExtendedWebClient(new Uri(sPath)) { Timeout = GetConnectionTimeout() };

                webClient.Proxy = systemSettings.Proxy.HttpClientWebProxy();

                Stream responseStream = webClient.OpenRead(sPath);
                StreamReader reader = new StreamReader(responseStream);

                resourceUpdates = (Updates)new XmlSerializer(typeof(Updates)).Deserialize(reader);

                reader.Close();
                responseStream.Close();
            }
            catch (Exception exc)
            {
                if (silentCheckFlag)
                {
                    WriteLog(string.Concat(StringTable.Get(15630), exc.Message, StringTable.Get(15723)));
                    // Same failure handling as the local read: -9 in silent mode, null with a
                    // message otherwise.
                    Environment.Exit(-9);
                }
                else
                {
                    MessageBox.Show(string.Concat(StringTable.Get(15630), exc.Message, StringTable.Get(15723)), StringTable.Get(15706), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
            }

            return ParseUpdateVersions(resourceUpdates);
        }

        /// <summary>
        /// Adds the column holding the bare file name.
        /// </summary>
        /// <param name="table">The table.</param>
        private static void AddShortNameColumn(ref DataTable table)
        {
            // The new column is filled with the last path part of the file name column, the form
            // used for all history and temp file matching.
            table.Columns.Add(colShortName);
            foreach (DataRow row in table.Rows)
            {
                row[colShortName] = Path.GetFileName(Convert.ToString(row[colFileName]));
            }
        }

        /// <summary>
        /// Builds the downloads table from the update file.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <returns>DataTable.</returns>
        private DataTable ParseUpdateVersions(Updates updates)
        {
            // A versions table whose first cell, lowercased, equals a given text flags this
            // installation; the form then shows no updates at all.
            DataTable versionsTable = updates.Tables[StringTable.Get(16040)];

            if (versionsTable != null && versionsTable.Rows.Count > 0)
            {
                if (Convert.ToString(versionsTable.Rows[0][0]).ToLower() == StringTable.Get(16060))
                {
                    if (!silentCheckFlag)
                    {
                        MessageBox.Show(StringTable.Get(16062), StringTable.Get(16084), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    WriteLog(StringTable.Get(15930));
                    // The flag lets StartupTimer_Tick choose its exit, because null alone also
                    // means the fetch failed.
                    versionFlagged = true;
                    return null;
                }
            }

            DataTable downloads = updates.Tables[downloadsTableName];
            if (downloads != null)
            {
                // The constraint is removed and the type column added to each table before the
                // help rows are merged into the main downloads.
                downloads.Constraints.Remove(relationConstraintName);
                AddFileTypeColumn(downloads, colFileType, downloadsFileType);
            }

            DataTable helpDownloads = updates.Tables[helpTableName];
            if (helpDownloads != null)
            {
                helpDownloads.Constraints.Remove(relationConstraintName);
                AddFileTypeColumn(helpDownloads, colFileType, helpFileType);
            }

            // The help table is merged only when both tables exist; the downloads table is the one
            // returned.
            if (downloads != null && helpDownloads != null)
            {
                downloads.Merge(helpDownloads);
            }

            // Inactive rows go first and then rows outside this version's range.
            RemoveInactiveRows(ref downloads);
            ApplyRelevanceToTable(ref downloads);

            return downloads;
        }

        /// <summary>
        /// Gets the http download timeout
        /// </summary>
        /// <returns></returns>
        private static int GetConnectionTimeout()
        {
            // If the timeout setting cannot be read, 60 is used.
            try
            {
                return Properties.Settings.Default.Timeout;
            }
            catch
            {
                return 60;
            }
        }

        /// <summary>
        /// Removes the rows that are not active.
        /// </summary>
        /// <param name="table">The table.</param>
        private static void RemoveInactiveRows(ref DataTable table)
        {
            // Clone copies only the schema, so the survivors can be gathered here and copied back.
            DataTable read = table.Clone();

            if (!table.Columns.Contains(colActive))
            {
                return;
            }

            foreach (DataRow row in table.Rows)
            {
                // Rows are kept unless their lowercased active value equals a given text; a
                // missing or empty value keeps the row.
                if (Convert.ToString(row[colActive]).ToLower() != StringTable.Get(15944))
                {
                    // Rows are copied back as plain values, so the original table ends up with new
                    // rows in the same order.
                    read.Rows.Add(row.ItemArray);
                }
            }

            // clear the table
            table.Rows.Clear();

            foreach (DataRow row in read.Rows)
            {
                table.Rows.Add(row.ItemArray);
            }
        }

        /// <summary>
        /// Parses a version, returning null when the text is no version.
        /// </summary>
        /// <param name="versionText">The version text.</param>
        /// <returns>Version.</returns>
        private static Version ParseVersion(string versionText)
        {
            try
            {
                // Returns null instead of throwing for any text Version cannot parse: null, empty
                // text from a DBNull cell, a single number such as "1", or non-numeric parts such
                // as "1.x".
                return new Version(versionText);
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            return null;
        }

        /// <summary>
        /// Extract out any update rows that require higher or lower versions
        /// </summary>
        /// <param name="table"></param>
        private static void ApplyRelevanceToTable(ref DataTable table)
        {
            // get the current version
            Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

            DataTable read = table.Clone();

            foreach (DataRow row in table.Rows)
            {
                bool notRelevant = false;

                if (table.Columns.Contains(colMaxVersion))
                {
                    Version maximumVersion = ParseVersion(Convert.ToString(row[colMaxVersion]));
                    if (maximumVersion != null && currentVersion.CompareTo(maximumVersion) > 0)
                    {
                        notRelevant = true;
                    }
                }

                if (table.Columns.Contains(colMinVersion))
                {
                    Version minimumVersion = ParseVersion(Convert.ToString(row[colMinVersion]));
                    // A row is also dropped when the current version is strictly below its
                    // minimum; a null bound never drops a row.
                    if (minimumVersion != null && currentVersion.CompareTo(minimumVersion) < 0)
                    {
                        notRelevant = true;
                    }
                }

                if (!notRelevant)
                {
                    read.Rows.Add(row.ItemArray);
                }
            }

            // clear the table
            table.Rows.Clear();

            // add the updates back in only what matches the max and minimum versions
            foreach (DataRow row in read.Rows)
            {
                // Only the rows that passed both bounds are put back, as new rows in their
                // original order.
                table.Rows.Add(row.ItemArray);
            }
        }

        /// <summary>
        /// Determines whether the file was downloaded and gets the download date.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="downloadDate">The download date.</param>
        /// <returns><c>true</c> if downloaded.</returns>
        private bool IsDownloaded(string fileName, ref DateTime downloadDate)
        {
            foreach (FileRecord info in downloadHistory)
            {
                // The history holds full temp paths, so only their last part is compared with the
                // bare name; the first match supplies the date.
                if (Path.GetFileName(info.FileName) == fileName)
                {
                    downloadDate = info.LastModified;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the file was downloaded.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns><c>true</c> if downloaded.</returns>
        private bool IsDownloaded(string fileName)
        {
            // Same match as the overload above, for callers that need no date.
            foreach (FileRecord info in downloadHistory)
            {
                if (Path.GetFileName(info.FileName) == fileName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the partially downloaded file in the temporary directory.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>FileInfo.</returns>
        private static FileInfo GetPartialDownload(string file)
        {
            // With no temp folder configured the system temp folder is used, the same rule
            // DownloadFile applies when saving.
            string tempDirectory = systemSettings.Directories.DownloadTempDirectory;
            if (tempDirectory == null)
            {
                tempDirectory = Path.GetTempPath();
            }
            string sPath = Path.Combine(tempDirectory, Path.GetFileName(file));
            // Any file of that name counts as a partial download; its size is not checked against
            // the expected size.
            if (!File.Exists(sPath))
            {
                return null;
            }

            return new FileInfo(sPath);
        }

        #region Color Helpers

        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="colorName">Name of the color.</param>
        /// <param name="defaultColor">Color of the default.</param>
        private static void SetColor(out Color color, string colorName, Color defaultColor)
        {
            try
            {
                // Reads an HTML color text such as a hex code or a known color name; text
                // ColorTranslator rejects falls back to the default.
                color = ColorTranslator.FromHtml(colorName);
            }
            catch
            {
                color = defaultColor;
            }
        }

        /// <summary>
        /// Sets the control colors.
        /// </summary>
        private void SetControlColors()
        {
            // Defaults are light pink for downloaded, white for not downloaded and yellow for
            // partial rows.
            SetColor(out colorAlreadyDownloaded, Properties.Settings.Default.AlreadyDownloaded, Color.LightPink);
            SetColor(out colorNotDownloaded, Properties.Settings.Default.NotDownloaded, Color.White);
            SetColor(out colorPartDownloaded, Properties.Settings.Default.PartDownloaded, Color.Yellow);
        }

        #endregion

        /// <summary>
        /// Adds the download columns to the table and fills in the download dates.
        /// </summary>
        /// <param name="table">The table.</param>
        private void AddDownloadColumns(ref DataTable table)
        {
            // Added to the table before it is bound, so the grid creates these as bound columns.
            table.Columns.Add(colReadableSize);
            table.Columns.Add(colResult);
            table.Columns.Add(colDownloadDate);
            table.Columns.Add(colStatus);
            table.Columns.Add(colId);
            table.Columns.Add(colSortDate);

            foreach (DataRow row in table.Rows)
            {
                DateTime downloadDate = default(DateTime);
                if (IsDownloaded(Convert.ToString(row[colShortName]), ref downloadDate))
                {
                    // The display date and the sort date get the same short date text; rows not in
                    // the history leave both empty.
                    row[colDownloadDate] = downloadDate.Date.ToShortDateString();
                    row[colSortDate] = downloadDate.Date.ToShortDateString();
                }
            }
        }

        /// <summary>
        /// Populates the grid.
        /// </summary>
        /// <param name="table">The table.</param>
        private void PopulateGrid(DataTable table)
        {
            // Both column sets must be added before binding so the grid builds its columns from
            // the finished table.
            AddShortNameColumn(ref table);
            AddDownloadColumns(ref table);

            // set the colors
            SetControlColors();

            // Binds the downloadsTable field, which is the same table LoadUpdates passed in.
            this.dgUpdates.DataSource = downloadsTable;
            this.dgUpdates.Refresh();
            // Configured only after binding, because the bound columns it sizes and orders exist
            // only then.
            ConfigureColumns(this.dgUpdates.Columns);
            ReloadHistory(this.dgUpdates.Rows);

            // Each row is colored by history first, then by a partial file in the temp folder,
            // else as not downloaded; downloaded rows are unchecked and get their date.
            foreach (DataGridViewRow row in this.dgUpdates.Rows)
            {
                row.Cells[colAction].Value = StringTable.Get(16342);
                row.Cells[colDownloadDate].Value = "";
                string fileName = Convert.ToString(row.Cells[colShortName].Value);
                DateTime downloadDate = default(DateTime);

                if (IsDownloaded(fileName, ref downloadDate))
                {
                    row.DefaultCellStyle.BackColor = colorAlreadyDownloaded;
                    row.Cells[colDownload].Value = false;
                    row.Cells[colDownloadDate].Value = downloadDate.Date.ToShortDateString();
                    row.Cells[colAction].Value = StringTable.Get(16182);
                }
                else if (GetPartialDownload(fileName) != null)
                {
                    row.DefaultCellStyle.BackColor = colorPartDownloaded;
                    row.Cells[colAction].Value = StringTable.Get(16342);
                }
                else
                {
                    row.DefaultCellStyle.BackColor = colorNotDownloaded;
                }
            }

            this.dgUpdates.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            // The snapshot is taken before sorting, because the Sorted handler restores unbound
            // cell values from it.
            SnapshotGrid();
            // Sorting raises Sorted, which recolors the rows and restores the unbound values from
            // the snapshot just taken.
            this.dgUpdates.Sort(this.dgUpdates.Columns[colSortDate], ListSortDirection.Ascending);
            // Red status marks and media images are set after the sort so it does not clear them.
            MarkMissingDestinations();
            SetDefaultUpdateFlags();
        }

        /// <summary>
        /// Sets the media images of the flagged rows.
        /// </summary>
        private void SetDefaultUpdateFlags()
        {
            // The media flag column is optional in the update file; without it no image is set.
            if (!this.dgUpdates.Columns.Contains(colMediaFlag))
            {
                return;
            }

            foreach (DataGridViewRow row in this.dgUpdates.Rows)
            {
                if (Convert.ToString(row.Cells[colMediaFlag].Value).ToLower() == StringTable.Get(16140))
                {
                    ((DataGridViewImageCell)row.Cells[colMedia]).Value = Properties.Resources.ResourceImageOne;
                }
            }
        }

        /// <summary>
        /// Sets the row colors from the download history.
        /// </summary>
        private void RefreshRowColors()
        {
            // Downloaded rows are unchecked; the others are only recolored, and their check marks
            // are left as they are.
            foreach (DataGridViewRow row in this.dgUpdates.Rows)
            {
                string fileName = Convert.ToString(row.Cells[colShortName].Value);
                if (IsDownloaded(fileName))
                {
                    row.DefaultCellStyle.BackColor = colorAlreadyDownloaded;
                    row.Cells[colDownload].Value = false;
                    continue;
                }

                // try to get partial downloads
                FileInfo fi = GetPartialDownload(fileName);
                row.DefaultCellStyle.BackColor = fi != null ? colorPartDownloaded : colorNotDownloaded;
            }
        }

        /// <summary>
        /// Loads the available updates into the grid.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LoadUpdates(object sender, EventArgs e)
        {
            // Also runs as the hidden refresh button's Click handler; null means the fetch failed
            // or the version was flagged.
            this.downloadsTable = systemSettings.ResourceUpdates == Engine.Cleanse.Params.Enums.ResourceUpdateSource.Local ? GetUpdateVersions() : GetHttpUpdateVersions();

            if (downloadsTable != null)
            {
                PopulateGrid(downloadsTable);

                // The saved setting hides rows that already have a download date.
                if (systemSettings.HideCompletedUpdates)
                {
                    HideCompletedUpdates();
                }
                SnapshotGrid();
            }

            // Runs even when nothing was loaded, so an empty grid is hidden and the form shrinks.
            UpdateControlSizes();
        }

        /// <summary>
        /// Start Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProcessUpdate(object sender, System.EventArgs e)
        {
            // Downloads start only while no lock file exists, that is, while no other update holds
            // the lock.
            if (IsDownloadAvailable())
            {
                try
                {
                    // The temp folder is created here in case it went missing after start-up.
                    string path = systemSettings.Directories.DownloadTempDirectory ?? Path.GetTempPath();
                    if (Directory.Exists(path) == false)
                    {
                        Directory.CreateDirectory(path);
                    }

                    this.VerifyResourcesToObtain();
                }
                catch (Exception exc)
                {
                    if (silentCheckFlag)
                    {
                        WriteLog(string.Concat(StringTable.Get(16152), exc.Message));
                        Environment.Exit(-1);
                    }
                    else
                    {
                        MessageBox.Show(string.Concat(StringTable.Get(16152), exc.Message), StringTable.Get(14565), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                if (this.silentCheckFlag)
                {
                    WriteLog(StringTable.Get(9417));
                    // A silent run that finds the lock taken exits with -10; the return after it
                    // is never reached.
                    Environment.Exit(-10);
                    return;
                }

                MessageBox.Show(StringTable.Get(9266), StringTable.Get(9618), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Handles the action button and the information image of a row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProcessDownloadLink(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give a row index of -1 and are ignored.
            if (e.ColumnIndex == dgUpdates.Columns.IndexOf(dgvColAction))
            {
                if (e.RowIndex < 0)
                {
                    return;
                }

                DataGridViewRow row = dgUpdates.Rows[e.RowIndex];
                string action = Convert.ToString(row.Cells[colAction].Value);

                // The button text says what the row is doing: the start text starts a download,
                // the cancel text requests a stop, and the clear text forgets a finished download.
                if (action == StringTable.Get(9712))
                {
                    if (IsDownloadAvailable())
                    {
                        string fileType = Convert.ToString(row.Cells[colFileType].Value);
                        DownloadFileType dt = (DownloadFileType)Enum.Parse(typeof(DownloadFileType), fileType, true);
                        // The text changes before the download starts, so a second click on the
                        // same button cancels it.
                        row.Cells[colAction].Value = StringTable.Get(9679);
                        AcquireLock();

                        if (systemSettings.ResourceUpdates == Engine.Cleanse.Params.Enums.ResourceUpdateSource.Live)
                        {
                            DownloadFile(row, dt);
                            return;
                        }

                        DownloadLocalUpdate(row, dt);
                        return;
                    }

                    MessageBox.Show(StringTable.Get(9692), StringTable.Get(9582), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                if (action == StringTable.Get(9679))
                {
                    // cancel the download of the row
                    row.Tag = true;
                    return;
                }

                if (action == StringTable.Get(9670))
                {
                    ClearDownloadButton(e.RowIndex);
                }
            }
            else if (e.ColumnIndex == dgUpdates.Columns.IndexOf(dgvColInfo) && e.RowIndex >= 0)
            {
                ShowFileInfo(e.RowIndex);
            }
        }

        /// <summary>
        /// Cancels all downloads.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Marks every row, so each running download stops at its next progress report; rows
            // not running are reset when their next download starts.
            foreach (DataGridViewRow row in this.dgUpdates.Rows)
            {
                row.Tag = true;
            }
        }

        /// <summary>
        /// Handles the FormClosing event of the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        private void fmUpdates_FormClosing(object sender, FormClosingEventArgs e)
        {
            // do we have any downloads still active?
            if (activeDownloads.Count > 0 && MessageBox.Show(StringTable.Get(9548), StringTable.Get(9872), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }

            // Settings, history and lock are handled only on a normal close; Environment.Exit
            // skips this handler.
            SaveUpdateSettings();
            SaveFinalFileInfo();
            FreeLock();
            e.Cancel = false;
        }

        /// <summary>
        /// Saves the update settings.
        /// </summary>
        private void SaveUpdateSettings()
        {
            // The hide state is taken from the button text, which shows the second text while rows
            // are hidden.
            systemSettings.HideCompletedUpdates = btnHideCompleted.Text == Properties.Resources.ResourceTextTwo;
            string settingsFile = Path.Combine(settingsDirectory, StringTable.Get(9957));
            systemSettings.ToXmlFile(settingsFile);
        }

        /// <summary>
        /// Enables the update button when any row is checked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgUpdates_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // While downloads run the Update button stays disabled whatever the check marks say.
            if (activeDownloads.Count != 0)
            {
                return;
            }

            if (e.ColumnIndex != dgUpdates.Columns.IndexOf(dgvColDownload))
            {
                return;
            }

            bool downloadsRequired = false;
            foreach (DataGridViewRow row in dgUpdates.Rows)
            {
                // Null cells count as unchecked; the button is enabled when any row is checked.
                if (row.Cells[colDownload].Value != null && (bool)row.Cells[colDownload].Value)
                {
                    downloadsRequired = true;
                    break;
                }
            }

            btnUpdate.Enabled = downloadsRequired;
        }

        /// <summary>
        /// Commits the check box edits immediately.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dgUpdates_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing at once makes a click on a check box raise CellValueChanged right away
            // rather than when the cell loses focus. The isLoading guard skips this while Sorted
            // restores values.
            if (!isLoading)
            {
                if (dgUpdates.IsCurrentCellDirty)
                {
                    dgUpdates.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Restores the row colors and cell values after sorting.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dgUpdates_Sorted(object sender, EventArgs e)
        {
            // Sorting a bound grid rebuilds its rows, so row colors and unbound values are put
            // back here; isLoading keeps the restore from being treated as user edits.
            isLoading = true;
            RefreshRowColors();
            RestoreSnapshot();
            isLoading = false;
        }

        /// <summary>
        /// Copies the unbound grid cell values.
        /// </summary>
        private void SnapshotGrid()
        {
            // The table is rebuilt on each call so it holds only the current values.
            CreateSnapshotTable();

            foreach (DataGridViewRow row in dgUpdates.Rows)
            {
                DataRow snapshotRow = gridSnapshot.NewRow();
                // Null check marks are stored as false because the snapshot's download column is
                // typed bool.
                if (row.Cells[colDownload].Value != null)
                {
                    snapshotRow[colDownload] = row.Cells[colDownload].Value;
                }
                else
                {
                    snapshotRow[colDownload] = false;
                }
                snapshotRow[colFileName] = row.Cells[colFileName].Value;
                snapshotRow[colReadableSize] = row.Cells[colReadableSize].Value;
                snapshotRow[colStatus] = row.Cells[colStatus].Value;
                snapshotRow[colAction] = row.Cells[colAction].Value;
                snapshotRow[colDownloadDate] = row.Cells[colDownloadDate].Value;
                snapshotRow[colProgress] = row.Cells[colProgress].Value;
                gridSnapshot.Rows.Add(snapshotRow);
            }
        }

        /// <summary>
        /// Creates the table holding the grid snapshot.
        /// </summary>
        private void CreateSnapshotTable()
        {
            gridSnapshot = new DataTable();
            // Only the download column is typed; the others take the default string type.
            gridSnapshot.Columns.Add(colDownload, typeof(bool));
            gridSnapshot.Columns.Add(colFileName);
            gridSnapshot.Columns.Add(colReadableSize);
            gridSnapshot.Columns.Add(colStatus);
            gridSnapshot.Columns.Add(colProgress);
            gridSnapshot.Columns.Add(colAction);
            gridSnapshot.Columns.Add(colDownloadDate);
        }

        /// <summary>
        /// Restores the unbound grid cell values from the snapshot.
        /// </summary>
        private void RestoreSnapshot()
        {
            foreach (DataGridViewRow row in dgUpdates.Rows)
            {
                foreach (DataRow snapshotRow in gridSnapshot.Rows)
                {
                    if (row.Cells[colFileName].Value == snapshotRow[colFileName])
                    {
                        // Values are copied back through strings, so a stored false becomes
                        // "False" and then false again.
                        row.Cells[colDownload].Value = snapshotRow[colDownload] != null && Convert.ToBoolean(Convert.ToString(snapshotRow[colDownload]));
                        row.Cells[colReadableSize].Value = Convert.ToString(snapshotRow[colReadableSize]);
                        row.Cells[colStatus].Value = Convert.ToString(snapshotRow[colStatus]);
                        row.Cells[colProgress].Value = Convert.ToString(snapshotRow[colProgress]);
                        row.Cells[colAction].Value = Convert.ToString(snapshotRow[colAction]);
                        row.Cells[colDownloadDate].Value = Convert.ToString(snapshotRow[colDownloadDate]);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the temporary download files.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnDeleteTemp_Click(object sender, EventArgs e)
        {
            // The snapshot is retaken so the reset progress values survive the next sort.
            DeleteTempFiles();
            SnapshotGrid();
        }

        /// <summary>
        /// Handles the Click event of the btnHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens a topic by id from the help file named in the help provider.
            Help.ShowHelp(this, hpMain.HelpNamespace, HelpNavigator.TopicId, StringTable.Get(9968));
        }

        /// <summary>
        /// Clears the download history
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearDownloadsButton_Click(object sender, EventArgs e)
        {
            // Nothing is changed unless the user confirms with OK.
            if (MessageBox.Show(StringTable.Get(9934), StringTable.Get(9778), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
            {
                return;
            }

            try
            {
                string filename = Path.Combine(settingsDirectory, SydaVan.SwiftCleanse.UpdateHelper.UpdateCommandParser.DownloadsFileName);
                if (File.Exists(filename))
                {
                    // The file is deleted now, but FormClosing rewrites it from the in-memory
                    // list, which by then holds only downloads made after the clear.
                    File.Delete(filename);
                }

                // clear all the variables
                downloadHistory.Clear();
                for (int i = 0; i < dgUpdates.Rows.Count; i++)
                {
                    // Each row is reset to not downloaded and checked.
                    ResetRow(i);
                }

                MessageBox.Show(StringTable.Get(9839), StringTable.Get(9840), MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Concat(StringTable.Get(9797), exc.Message), StringTable.Get(9840), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            UpdateControlSizes();
        }

        /// <summary>
        /// Removes the download of a row from the history.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        private void ClearDownloadButton(int rowIndex)
        {
            // Removes the first history record whose stored name contains the row's short name,
            // then resets the row.
            string fileName = Convert.ToString(dgUpdates.Rows[rowIndex].Cells[colShortName].Value);
            int downloadIndex = -1;
            for (int i = 0; i < downloadHistory.Count; i++)
            {
                if (downloadHistory[i].FileName.Contains(fileName))
                {
                    downloadIndex = i;
                    break;
                }
            }

            if (downloadIndex > -1)
            {
                downloadHistory.RemoveAt(downloadIndex);
            }

            ResetRow(rowIndex);
        }

        /// <summary>
        /// Resets a row to not downloaded.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        private void ResetRow(int rowIndex)
        {
            // A reset row is checked for download again, shows the start text and has its
            // progress, status, result and date cleared.
            DataGridViewRow row = dgUpdates.Rows[rowIndex];
            row.DefaultCellStyle.BackColor = colorNotDownloaded;
            row.Cells[colResult].Value = "";
            row.Cells[colStatus].Value = "";
            row.Cells[colDownloadDate].Value = "";
            row.Cells[colDownload].Value = true;
            row.Cells[colAction].Value = StringTable.Get(10168);
            row.Cells[colProgress].Value = 0;
        }

        /// <summary>
        /// Handles the hide completed button click event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnHideCompleted_Click(object sender, EventArgs e)
        {
            // The button text holds the state: the first text means rows are shown, the second
            // that completed rows are hidden.
            if (btnHideCompleted.Text == Properties.Resources.ResourceTextOne)
            {
                // The current cell is cleared first because the grid refuses to hide the row that
                // holds it.
                dgUpdates.CurrentCell = null;
                foreach (DataGridViewRow row in this.dgUpdates.Rows)
                {
                    if (Convert.ToString(row.Cells[colDownloadDate].Value) != "")
                    {
                        row.Visible = false;
                    }
                }

                // change the button
                btnHideCompleted.Text = Properties.Resources.ResourceTextTwo;
                // The setting is written to disk only when the form closes.
                systemSettings.HideCompletedUpdates = true;
            }
            else
            {
                foreach (DataGridViewRow row in this.dgUpdates.Rows)
                {
                    row.Visible = true;
                }

                // change the button
                btnHideCompleted.Text = Properties.Resources.ResourceTextOne;
                systemSettings.HideCompletedUpdates = false;
            }

            UpdateControlSizes();
        }

        /// <summary>
        /// Hides the completed updates.
        /// </summary>
        private void HideCompletedUpdates()
        {
            // As in the button handler, the current cell must be cleared before its row can be
            // hidden.
            dgUpdates.CurrentCell = null;

            foreach (DataGridViewRow row in this.dgUpdates.Rows)
            {
                if (Convert.ToString(row.Cells[colDownloadDate].Value) != "")
                {
                    row.Visible = false;
                }
            }

            UpdateControlSizes();
        }

        /// <summary>
        /// Sets the file to log all log information during silent checks
        /// </summary>
        /// <param name="logDirectory"></param>
        /// <returns>bool</returns>
        private bool SetNotificationLogFile(string logDirectory)
        {
            bool validDirectory = true;
            // Holds the folder until it is replaced by the full log file path; an empty folder
            // leaves it empty, so WriteLog writes nothing and the method still returns true.
            logFile = logDirectory;

            // Can we write to this log directory
            try
            {
                if (logFile != "")
                {
                    if (!Directory.Exists(logFile))
                    {
                        Directory.CreateDirectory(logFile);
                    }
                    logFile = Path.Combine(logDirectory, StringTable.Get(10167));
                }
            }
            catch
            {
                // A folder that cannot be created returns false, and the constructor exits with
                // -3.
                validDirectory = false;
            }

            return validDirectory;
        }

        /// <summary>
        /// Appends a line to the log file.
        /// </summary>
        /// <param name="text">The text.</param>
        private void WriteLog(string text)
        {
            // Does nothing when no log file was set, which is the case in the interactive and
            // silent-check constructors.
            if (logFile == "")
            {
                return;
            }

            // Opens the file for appending on every call, so each line is written at once even if
            // the process exits right after.
            StreamWriter writer = new StreamWriter(logFile, true);
            writer.WriteLine(string.Format(StringTable.Get(10135), DateTime.Now, text));
            writer.Close();
        }

        /// <summary>
        /// Shows the information of a row.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        private void ShowFileInfo(int rowIndex)
        {
            // Opens the details of the row in a modal dialog.
            new fmInfo(dgUpdates.Rows[rowIndex]).ShowDialog();
        }

        /// <summary>
        /// Determines whether no other update holds the lock.
        /// </summary>
        /// <returns><c>true</c> if downloads may start.</returns>
        private static bool IsDownloadAvailable()
        {
            // The lock file's existence alone decides; this does not check which process created
            // it.
            return !File.Exists(Locking.SSResourcesLockFile());
        }

        /// <summary>
        /// Frees the update lock.
        /// </summary>
        private void FreeLock()
        {
            if (fileLock != null)
            {
                // Passes the stream from AcquireLock to the locking helper; with no stream held,
                // nothing happens.
                Locking.FreeLock(fileLock);
            }
        }

        /// <summary>
        /// Acquires the update lock.
        /// </summary>
        private void AcquireLock()
        {
            if (fileLock == null)
            {
                // Creates the lock only when this form holds none yet, so repeated starts share
                // one lock stream.
                fileLock = Locking.CreateResourceUpdateLock();
            }
        }

        /// <summary>
        /// Clears the grid selection.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void dgUpdates_SelectionChanged(object sender, EventArgs e)
        {
            // Selection is cleared on every change so the row background colors are never covered
            // by highlighting.
            dgUpdates.ClearSelection();
        }

        /// <summary>
        /// Shows the directory list.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnDirectories_Click(object sender, EventArgs e)
        {
            new fmDirectoryList(systemSettings).ShowDialog();
        }

        /// <summary>
        /// Sets the text of the progress cell.
        /// </summary>
        /// <param name="sender">The progress column.</param>
        /// <param name="e">The paint data.</param>
        private void ProgressColumn_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            // The column's Value and Text apply to the cell about to be painted, so they are set
            // per cell here.
            DataGridViewProgressBarXColumn column = sender as DataGridViewProgressBarXColumn;
            if (column == null)
            {
                return;
            }

            // A value of 0 shows an empty bar with no text, so rows that were never started do not
            // show "0" with the suffix.
            if (column.Value == 0)
            {
                column.Text = "";
                return;
            }

            int value = column.Value;
            column.Text = string.Concat(value.ToString(), StringTable.Get(10214));
            column.ColorTable = eProgressBarItemColor.Normal;
        }

        /// <summary>
        /// Restores the default cursor.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgUpdates_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Restores the default cursor whenever the pointer leaves any cell.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows the hand cursor over the information column.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgUpdates_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Only the info column shows the hand cursor, since its image opens the details
            // dialog.
            if (e.ColumnIndex == dgUpdates.Columns.IndexOf(dgvColInfo))
            {
                Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Updates the control sizes and position.
        /// </summary>
        private void UpdateControlSizes()
        {
            Size formSize = this.Size;
            int rows = 0;
            // Hidden rows are not counted, so hiding completed updates shrinks the form.
            foreach (DataGridViewRow row in dgUpdates.Rows)
            {
                if (row.Visible)
                {
                    rows++;
                }
            }

            // if up to 10 rows, then lets resize the datagrid
            if (rows <= 10)
            {
                // Up to 10 rows the grid is 27 pixels per row plus padding that shrinks as rows
                // grow: 4 rows give 108 + 11 = 119, and 0 rows give 14.
                dgUpdates.Height = (rows * 27);

                if (rows < 3)
                {
                    dgUpdates.Height = dgUpdates.Height + 14;
                }
                else if (rows < 4)
                {
                    dgUpdates.Height = dgUpdates.Height + 13;
                }
                else if (rows < 5)
                {
                    dgUpdates.Height = dgUpdates.Height + 11;
                }
                else if (rows < 6)
                {
                    dgUpdates.Height = dgUpdates.Height + 9;
                }
                else if (rows < 7)
                {
                    dgUpdates.Height = dgUpdates.Height + 8;
                }
                else
                {
                    dgUpdates.Height = dgUpdates.Height + 1;
                }

                // The form is 124 pixels taller than the grid, and the controls below are moved to
                // sit under its new bottom edge.
                int height = this.dgUpdates.Height + 124;
                formSize = new Size(this.Width, height);

                btnDirectories.Location = new Point(btnDirectories.Location.X, this.dgUpdates.Bottom + 10);
                lblUpdateStatus.Location = new Point(lblUpdateStatus.Location.X, this.dgUpdates.Bottom + 2);
                chkCloseWhenDone.Location = new Point(chkCloseWhenDone.Location.X, this.dgUpdates.Bottom + 10);
            }

            // With more than 10 rows the size stays as it is; setting minimum, maximum and size to
            // the same value fixes the form's size.
            this.dgUpdates.Visible = (rows > 0);
            this.MinimumSize = formSize;
            this.MaximumSize = formSize;
            this.Size = formSize;
        }

        /// <summary>
        /// Handles the Click event of the btnExit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Closing this way raises FormClosing, which saves the settings and the history.
            this.Close();
        }

        /// <summary>
        /// Shows the status label while another update holds the lock.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CheckLockStatus(object sender, EventArgs e)
        {
            // Called by the constructors and every tick of the lock timer.
            lblUpdateStatus.Visible = !IsDownloadAvailable();
        }

        /// <summary>
        /// Gets the specific download folder.
        /// </summary>
        /// <param name="dtype">The dtype.</param>
        private static string GetSpecificDownloadFolder(DownloadFileType dtype)
        {
            // Types other than Xsl and Help give an empty folder, and a missing Xsl setting gives
            // null or empty; callers treat both as no destination.
            string destinationFolder = "";

            switch (dtype)
            {
                case DownloadFileType.Xsl:
                    destinationFolder = systemSettings.Directories.Xsl;
                    break;
                case DownloadFileType.Help:
                    destinationFolder = AppDomain.CurrentDomain.BaseDirectory;
                    break;
            }

            return destinationFolder;
        }

        /// <summary>
        /// Marks the rows whose download type has no destination folder.
        /// </summary>
        private void MarkMissingDestinations()
        {
            foreach (DataGridViewRow row in dgUpdates.Rows)
            {
                string fileType = Convert.ToString(row.Cells[colFileType].Value);
                // The file type text must parse as a DownloadFileType, or Enum.Parse throws here.
                if (!string.IsNullOrEmpty(GetSpecificDownloadFolder((DownloadFileType)Enum.Parse(typeof(DownloadFileType), fileType, true))))
                {
                    continue;
                }

                row.Cells[colStatus].Value = noDestinationText;
                DataGridViewCell statusCell = row.Cells[colStatus];
                DataGridViewCellStyle style = new DataGridViewCellStyle();
                style.ForeColor = Color.Red;
                statusCell.Style = style;
            }
        }

        /// <summary>
        /// Sets the text of the hide completed button.
        /// </summary>
        private void SetHideCompletedButtonText()
        {
            // The button shows the second text when completed updates are set to be hidden.
            btnHideCompleted.Text = systemSettings.HideCompletedUpdates ? Properties.Resources.ResourceTextTwo : Properties.Resources.ResourceTextOne;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes both timers, so they stop ticking once the
            // form is gone.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and wires the controls: grid clicks go to ProcessDownloadLink, sorting to
        /// dgUpdates_Sorted, the startup timer to StartupTimer_Tick and the lock timer to
        /// CheckLockStatus. The refresh button is hidden but still bound to LoadUpdates, and the
        /// close-when-done box is read by the completion handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmUpdates));
            this.btnRefresh = new ButtonX();
            this.btnUpdate = new ButtonX();
            this.dgUpdates = new DataGridViewX();
            this.tmrStartup = new System.Windows.Forms.Timer(this.components);
            this.btnCancel = new ButtonX();
            this.btnDeleteTemp = new ButtonX();
            this.btnClearHistory = new ButtonX();
            this.btnHelp = new ButtonX();
            this.hpMain = new HelpProvider();
            this.btnHideCompleted = new ButtonX();
            this.chkCloseWhenDone = new CheckBoxX();
            this.btnDirectories = new ButtonX();
            this.btnExit = new ButtonX();
            this.lblUpdateStatus = new LabelX();
            this.tmrLockCheck = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgUpdates)).BeginInit();
            this.SuspendLayout();
            //
            // btnRefresh
            //
            this.btnRefresh.AccessibleRole = AccessibleRole.PushButton;
            this.btnRefresh.ColorTable = eButtonColor.BlueWithBackground;
            this.btnRefresh.Location = new Point(476, 302);
            this.btnRefresh.Name = StringTable.Get(10209);
            this.btnRefresh.Size = new Size(74, 23);
            this.btnRefresh.Style = eDotNetBarStyle.StyleManagerControlled;
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = StringTable.Get(10231);
            this.btnRefresh.Visible = false;
            this.btnRefresh.Click += new EventHandler(this.LoadUpdates);
            //
            // btnUpdate
            //
            this.btnUpdate.AccessibleRole = AccessibleRole.PushButton;
            this.btnUpdate.Location = new Point(12, 10);
            this.btnUpdate.Name = StringTable.Get(10180);
            this.btnUpdate.Size = new Size(106, 29);
            this.btnUpdate.TabIndex = 8;
            this.btnUpdate.Text = StringTable.Get(10200);
            this.btnUpdate.Click += new EventHandler(this.ProcessUpdate);
            //
            // dgUpdates
            //
            this.dgUpdates.AllowUserToAddRows = false;
            this.dgUpdates.AllowUserToDeleteRows = false;
            this.dgUpdates.AllowUserToResizeColumns = false;
            this.dgUpdates.AllowUserToResizeRows = false;
            this.dgUpdates.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = SystemColors.Control;
            columnHeaderStyle.Font = new Font(StringTable.Get(10199), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeaderStyle.ForeColor = SystemColors.ControlText;
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.ControlText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.dgUpdates.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dgUpdates.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font(StringTable.Get(10199), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.dgUpdates.DefaultCellStyle = cellStyle;
            this.dgUpdates.EnableHeadersVisualStyles = false;
            this.dgUpdates.GridColor = Color.FromArgb(208, 215, 229);
            this.dgUpdates.Location = new Point(12, 47);
            this.dgUpdates.Name = StringTable.Get(10044);
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font(StringTable.Get(10199), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = SystemColors.ControlText;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.ControlText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            this.dgUpdates.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.dgUpdates.RowHeadersVisible = false;
            this.dgUpdates.Size = new Size(962, 244);
            this.dgUpdates.TabIndex = 23;
            this.dgUpdates.CellContentClick += new DataGridViewCellEventHandler(this.ProcessDownloadLink);
            this.dgUpdates.CellMouseEnter += new DataGridViewCellEventHandler(this.dgUpdates_CellMouseEnter);
            this.dgUpdates.CellMouseLeave += new DataGridViewCellEventHandler(this.dgUpdates_CellMouseLeave);
            this.dgUpdates.CellValueChanged += new DataGridViewCellEventHandler(this.dgUpdates_CellValueChanged);
            this.dgUpdates.CurrentCellDirtyStateChanged += new EventHandler(this.dgUpdates_CurrentCellDirtyStateChanged);
            this.dgUpdates.SelectionChanged += new EventHandler(this.dgUpdates_SelectionChanged);
            this.dgUpdates.Sorted += new EventHandler(this.dgUpdates_Sorted);
            //
            // tmrStartup
            //
            this.tmrStartup.Interval = 50;
            this.tmrStartup.Tick += new EventHandler(this.StartupTimer_Tick);
            //
            // btnCancel
            //
            this.btnCancel.AccessibleRole = AccessibleRole.PushButton;
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new Point(124, 10);
            this.btnCancel.Name = StringTable.Get(9999);
            this.btnCancel.Size = new Size(106, 29);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = StringTable.Get(9987);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // btnDeleteTemp
            //
            this.btnDeleteTemp.AccessibleRole = AccessibleRole.PushButton;
            this.btnDeleteTemp.Location = new Point(328, 10);
            this.btnDeleteTemp.Name = StringTable.Get(10001);
            this.btnDeleteTemp.Size = new Size(106, 29);
            this.btnDeleteTemp.TabIndex = 27;
            this.btnDeleteTemp.Text = StringTable.Get(10108);
            this.btnDeleteTemp.Click += new EventHandler(this.btnDeleteTemp_Click);
            //
            // btnClearHistory
            //
            this.btnClearHistory.AccessibleRole = AccessibleRole.PushButton;
            this.btnClearHistory.Location = new Point(440, 10);
            this.btnClearHistory.Name = StringTable.Get(10062);
            this.btnClearHistory.Size = new Size(106, 29);
            this.btnClearHistory.TabIndex = 28;
            this.btnClearHistory.Text = StringTable.Get(10078);
            this.btnClearHistory.Click += new EventHandler(this.ClearDownloadsButton_Click);
            //
            // btnHelp
            //
            this.btnHelp.AccessibleRole = AccessibleRole.PushButton;
            this.btnHelp.Location = new Point(757, 10);
            this.btnHelp.Name = StringTable.Get(8364);
            this.btnHelp.Size = new Size(106, 29);
            this.btnHelp.TabIndex = 29;
            this.btnHelp.Text = StringTable.Get(8363);
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            //
            // hpMain
            //
            this.hpMain.HelpNamespace = StringTable.Get(8352);
            //
            // btnHideCompleted
            //
            this.btnHideCompleted.AccessibleRole = AccessibleRole.PushButton;
            this.btnHideCompleted.Location = new Point(552, 10);
            this.btnHideCompleted.Name = StringTable.Get(8378);
            this.btnHideCompleted.Size = new Size(106, 29);
            this.btnHideCompleted.TabIndex = 32;
            this.btnHideCompleted.Text = StringTable.Get(8331);
            this.btnHideCompleted.Click += new EventHandler(this.btnHideCompleted_Click);
            //
            // chkCloseWhenDone
            //
            this.chkCloseWhenDone.BackgroundStyle.CornerType = eCornerType.Square;
            this.chkCloseWhenDone.Location = new Point(624, 302);
            this.chkCloseWhenDone.Name = StringTable.Get(8346);
            this.chkCloseWhenDone.Size = new Size(259, 23);
            this.chkCloseWhenDone.Style = eDotNetBarStyle.StyleManagerControlled;
            this.chkCloseWhenDone.TabIndex = 33;
            this.chkCloseWhenDone.Text = StringTable.Get(8338);
            //
            // btnDirectories
            //
            this.btnDirectories.AccessibleRole = AccessibleRole.PushButton;
            this.btnDirectories.ColorTable = eButtonColor.BlueWithBackground;
            this.btnDirectories.Location = new Point(900, 302);
            this.btnDirectories.Name = StringTable.Get(8384);
            this.btnDirectories.Size = new Size(75, 23);
            this.btnDirectories.TabIndex = 35;
            this.btnDirectories.Text = StringTable.Get(8401);
            this.btnDirectories.Click += new EventHandler(this.btnDirectories_Click);
            //
            // btnExit
            //
            this.btnExit.AccessibleRole = AccessibleRole.PushButton;
            this.btnExit.Location = new Point(869, 10);
            this.btnExit.Name = StringTable.Get(8239);
            this.btnExit.Size = new Size(106, 29);
            this.btnExit.TabIndex = 36;
            this.btnExit.Text = StringTable.Get(8224);
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            //
            // lblUpdateStatus
            //
            this.lblUpdateStatus.AutoSize = true;
            this.lblUpdateStatus.BackColor = Color.Transparent;
            this.lblUpdateStatus.BackgroundStyle.CornerType = eCornerType.Square;
            this.lblUpdateStatus.Image = Properties.Resources.ResourceImageThree;
            this.lblUpdateStatus.Location = new Point(12, 297);
            this.lblUpdateStatus.Name = StringTable.Get(8254);
            this.lblUpdateStatus.Size = new Size(442, 36);
            this.lblUpdateStatus.TabIndex = 37;
            this.lblUpdateStatus.Text = StringTable.Get(8241);
            this.lblUpdateStatus.Visible = false;
            //
            // tmrLockCheck
            //
            this.tmrLockCheck.Interval = 10000;
            this.tmrLockCheck.Tick += new EventHandler(this.CheckLockStatus);
            //
            // fmUpdates
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(986, 334);
            this.Controls.Add(this.lblUpdateStatus);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnDirectories);
            this.Controls.Add(this.chkCloseWhenDone);
            this.Controls.Add(this.btnHideCompleted);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClearHistory);
            this.Controls.Add(this.btnDeleteTemp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgUpdates);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnRefresh);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject(StringTable.Get(8259))));
            this.MaximizeBox = false;
            this.MinimumSize = new Size(1002, 373);
            this.Name = StringTable.Get(8278);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.Get(8620);
            this.FormClosing += new FormClosingEventHandler(this.fmUpdates_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgUpdates)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
