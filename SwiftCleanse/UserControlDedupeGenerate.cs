/*
 * Runs a cleanse job in the background and shows its progress in two views: a per-project tree of
 * counts and a log with the newest line on top. KickOffProcessing attaches the handlers for
 * CleanseApi's static events and starts _bwDedupe with the current UserOptions and SystemSettings.
 * The engine raises its events on its own thread, and they are forwarded through ReportProgress to
 * BW_ProgressChanged on the UI thread. That method writes the log and calls SetProjectProgress or
 * SetOutputProgress, which grow or update the tree. When the job ends, RunWorkerCompleted logs the
 * outcome and calls StartMonitorSwiftCore. The toolbar buttons open outputs, save the options as
 * XML, cancel the job or close the panel.
 */
namespace SydaVan.SwiftCleanse
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DevComponents.AdvTree;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.DotNetBar.Rendering;
    using SydaVan.Engine.Cleanse.Api;
    using SydaVan.Engine.Cleanse.Api.ApiMessages;
    using SydaVan.Engine.Cleanse.Logging;
    using SydaVan.Engine.Cleanse.Params;
    using SydaVan.SwiftBase.Engine;

    /// <summary>
    /// Panel that starts a cleanse job on a BackgroundWorker and shows its progress as a
    /// per-project tree of counts and a log with the newest line first.
    /// </summary>
    public class UserControlDedupeGenerate : UserControl
    {
        /// <summary>
        /// Called before a job starts and again when it completes, whether it succeeded, failed or
        /// threw.
        /// </summary>
        public ProcedureCallbackType StopMonitorSwiftCore;
        /// <summary>
        /// Called from each of the three branches of RunWorkerCompleted, after the outcome has been
        /// logged. It is checked for null first, so it may be left unset.
        /// </summary>
        public ProcedureCallbackType StartMonitorSwiftCore;

        /// <summary>
        /// Must be set before KickOffProcessing, ShowInPreview or the save button are used, because
        /// those read it without a null check. GetOutputDescription is the only reader here that
        /// tolerates null.
        /// </summary>
        public UserOptionsCleanse UserOptions;
        /// <summary>
        /// Supplies DataOutput for the output paths and ProjectDefinitions as the starting folder
        /// of the save dialog.
        /// </summary>
        public CleanseSystemSettings SystemSettings;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
        private DevComponents.DotNetBar.Controls.TextBoxX _TextOut;
        private DevComponents.DotNetBar.ExpandableSplitter _ExpandableSplitterLeft;
        /// <summary>
        /// The one worker that runs jobs. Its IsBusy is the busy state that Processing, IsBusy and
        /// the close button all read.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _bwDedupe;
        private System.Windows.Forms.SaveFileDialog _saveDialog;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevComponents.DotNetBar.ExpandableSplitter _ExpandableSplitter1;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.Controls.GroupPanel panelEx1;
        private DevComponents.DotNetBar.ButtonX _bwAdvancedSettings;
        private DevComponents.DotNetBar.ButtonX _bwMicroAnalysis;
        private DevComponents.DotNetBar.ButtonX _bwPrefixReport;
        private DevComponents.DotNetBar.ButtonX _bwViewInGrid;
        private DevComponents.DotNetBar.ButtonX _bwViewInOffice;
        private DevComponents.DotNetBar.ButtonX _bwCloseWindow;
        private DevComponents.DotNetBar.LabelX _labelX1;
        private DevComponents.DotNetBar.LabelX _labelX2;
        /// <summary>
        /// Filled only through the DisplayOptionsSummary overloads. It sits under _labelX1 and is
        /// resized by UserControlView_SizeChanged.
        /// </summary>
        private UserControlSummary _userControlSummary1;
        /// <summary>
        /// Each top-level node stands for one project or output index. SetProjectProgress and
        /// SetOutputProgress treat the node count as the next index to create.
        /// </summary>
        private DevComponents.AdvTree.AdvTree _AdvTree1;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;

        public bool DeleteTempFiles = true;

        private enum ProgressLevel
        {
            Low = 0,
            Medium = 1,
            High = 2,
        }
        
        private enum SortOrder2
        {
            Ascending = 0,
            Descending = 1,
        }
        
        /// <summary>
        /// The last progress text logged for each kind of progress event, so repeated identical
        /// reports add no new log line.
        /// </summary>
        private string lastProjectProgress = "";
        /// <summary>
        /// Neither field is reset by ClearProcessingInformation. If the first report of a new job
        /// has the same text as the last report of the previous job, it is not logged.
        /// </summary>
        private string lastOutputProgress = "";

        /// <summary>
        /// The engine reports no error counts with a project's progress, so its error group
        /// stays empty.
        /// </summary>
        private static readonly List<FileCount> NoCounts = new List<FileCount>();

        /// <summary>
        /// Only the controls are built here. The engine handlers are attached later, in
        /// KickOffProcessing.
        /// </summary>
        public UserControlDedupeGenerate()
        {
            InitializeComponent();
        }

        public string ApplicationName { get; set; }

        public string ConfigLocation { get; set; }
        
        /// <summary>
        /// Clearing the tree resets its node count to 0. Without this, the first progress event of
        /// a new job, with index 0, would update the old job's node instead of creating a new one.
        /// </summary>
        public void ClearProcessingInformation()
        {
            _AdvTree1.Nodes.Clear();
            _TextOut.Text = "";
        }

        /// <summary>
        /// Same value as IsBusy. True from RunWorkerAsync until RunWorkerCompleted has run.
        /// </summary>
        public bool Processing()
        {
            return _bwDedupe.IsBusy;
        }

        #region control events

        /// <summary>
        /// Output types other than tab-delimited are opened as they are. Tab-delimited output is
        /// first converted through the temp directory with the spreadsheet extension.
        /// </summary>
        private void ShowInPreview(object sender, EventArgs e)
        {
            // Path.GetFullPath makes the directory absolute before it is passed as the conversion
            // source.
            string outputDirectory = Path.GetFullPath(Definition.GetOutputDirectoryFromOptions(UserOptions.Output, SystemSettings.Directories.DataOutput));
            string outputFile = ProcessOutput.OutputFilename(UserOptions.Output, SystemSettings.Directories.DataOutput);

            // The comparison is against a literal tab. Any other delimiter, such as a comma, takes
            // the direct-open path.
            if (UserOptions.Output.OutputOptions.FieldDelimiter != "\t")
            {
                // Before the direct-open path starts the file, it checks that the file exists and
                // shows a warning with the path if it does not.
                if (!File.Exists(outputFile))
                {
                    MessageBox.Show(outputFile + Environment.NewLine + "File Not found, try running the job again", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                System.Diagnostics.Process.Start(outputFile);

                return;
            }

            // The arguments are the output directory, the system temp path, the spreadsheet
            // extension and the output file name.
            string error = Definition.ConvertForPreview(outputDirectory, Path.GetTempPath(),
                FixedFilenameComponents.SpreadsheetExtension, outputFile);

            // A null result from the conversion means it worked. Any other value is the error text
            // to show.
            if (error == null)
            {
                System.Diagnostics.Process.Start(outputFile);

                return;
            }

            // The error text is appended directly to the dialog text, with no separator.
            MessageBox.Show(Strings.DialogFileWriterInvalid() + error);
        }
        
        /// <summary>
        /// Raised on the engine's thread. ReportProgress hands the message to the UI thread, where
        /// BW_ProgressChanged can update the controls.
        /// </summary>
        private void BW_Progress(object sender, AuditMessageEventArgs message)
        {
            // The percent is 0 because BW_ProgressChanged reads only UserState.
            _bwDedupe.ReportProgress(0, message);
        }

        /// <summary>
        /// The engine polls this. CancelAsync only sets CancellationPending, so the job stops only
        /// when the engine checks this flag.
        /// </summary>
        private void TestForCancellation(out bool cancel)
        {
            // The engine calls this through the CleanseCancelled event and reads the out value.
            // Without that subscription, CancelAsync would never reach the engine.
            cancel = _bwDedupe.CancellationPending;
        }

        /// <summary>
        /// Runs on the UI thread. Each log line is placed before the existing text, so the newest
        /// entry is always at the top.
        /// </summary>
        private void BW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState is tested against three event types in turn, and the first match wins. A
            // UserState of any other type leaves the log and the tree unchanged.
            var m = e.UserState as AuditMessageEventArgs;

            if (m != null) 
            {
                // Example: if the log holds "10:01 | B" and message C arrives at 10:02, the text
                // becomes "10:02 | C", a line break, then "10:01 | B".
                _TextOut.Text = string.Format("{0} | {1}{2}{3}", ModuleFunctions.GetDateTimeOfDay(), LogMessageFilter.MillSecondsToString(m), Environment.NewLine, _TextOut.Text);
            }
            else
            {
                var m1 = e.UserState as ProjectProgressEventArgs;

                if (m1 != null)
                {
                    // The log text and the duplicate check both use the string from
                    // LogMessageFilter.MillSecondsToString, not the raw event.
                    string m2 = LogMessageFilter.MillSecondsToString(m1);

                    // Only the log line is skipped when the text repeats. The tree is still
                    // updated with the new counts.
                    if (m2 != lastProjectProgress) //don't duplicate
                    {
                        _TextOut.Text = string.Format("{0} | {1}{2}{3}", ModuleFunctions.GetDateTimeOfDay(), m2, Environment.NewLine, _TextOut.Text);

                        lastProjectProgress = m2;
                    }

                    // This runs on every project event, including repeats, so counts that change
                    // without changing the text still reach the tree.
                    SetProjectProgress(m1);
                }
                else
                {
                    var m4 = e.UserState as OutputProgressEventArgs;

                    if (m4 != null)
                    {
                        // Output events are filtered the same way as project events, but against
                        // their own last text. The two kinds therefore never suppress each other.
                        string m3 = LogMessageFilter.MillSecondsToString(m4);

                        if (m3 != lastOutputProgress) //not to duplicate
                        {
                            _TextOut.Text = string.Format("{0} | {1}{2}{3}", ModuleFunctions.GetDateTimeOfDay(), m3, Environment.NewLine, _TextOut.Text);

                            lastOutputProgress = m3;
                        }

                        // As with projects, the tree update runs even when the log line was
                        // skipped.
                        SetOutputProgress(m4);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. Because DoWork never sets e.Cancel, a
        /// cancelled job also ends here through Result.
        /// </summary>
        private void _bwDedupe_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions are delivered through Result rather than e.Error because DoWork catches
            // them itself.
            if (e.Result is Exception result)
            {
                // Example: for an AggregateException around an IOException, the aggregate's
                // message is written first and the IOException's message is then placed above it.
                _TextOut.Text = string.Format("{0} | {1}{2}{3}", ModuleFunctions.GetDateTimeOfDay(), result.Message, Environment.NewLine, _TextOut.Text);

                // Each inner message is placed above the previous one, so the innermost cause ends
                // up at the top of the log.
                while ((result = result.InnerException) != null)
                {
                    _TextOut.Text = string.Format("{0} | {1}{2}{3}", ModuleFunctions.GetDateTimeOfDay(), result.Message, Environment.NewLine, _TextOut.Text);
                }

                if (StartMonitorSwiftCore != null)
                {
                    StartMonitorSwiftCore();
                }
            }
            else if (e.Result is CleanseExitCode exitCode)
            {
                // On failure, the exit code's text follows the failure message after a space.
                string msg = exitCode == CleanseExitCode.Success ? Strings.MessageCloudBatchDone() : string.Format("{0} {1}", Strings.MessageCloudBatchFailure(), exitCode);

                // Called directly so the final status uses the same timestamped log format as the
                // engine's messages.
                BW_ProgressChanged(this, new ProgressChangedEventArgs(100, new AuditMessageEventArgs(msg)));
                
                if (StartMonitorSwiftCore != null)
                {
                    StartMonitorSwiftCore();
                }
            }
            else
            {
                // Any other result, including null after an unexpected completion, is written to
                // the log as text.
                _TextOut.Text = string.Format("{0} | {1}{2}{3}", ModuleFunctions.GetDateTimeOfDay(), e.Result, Environment.NewLine, _TextOut.Text);

                // The final StartMonitorSwiftCore call is the same in every branch, so the monitor
                // is restarted however the job ended.
                if (StartMonitorSwiftCore != null)
                {
                    StartMonitorSwiftCore();
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread, so it must not touch controls. It blocks on the engine task
        /// until the task finishes.
        /// </summary>
        private void _bwDedupe_DoWork(object sender, DoWorkEventArgs e)
        {
            // KickOffProcessing always passes a CleanseOptionsHolder with the options and settings
            // captured when the job started.
            var param = (CleanseOptionsHolder) e.Argument;

            try
            {
                // While this task runs, the engine raises its static events. Those events reach
                // the UI through the handlers attached in KickOffProcessing.
                Task<CleanseExitCode> task = CleanseApi.Run(param.Options, param.Settings);

                // Wait wraps a failure from the task in an AggregateException. The real cause is
                // therefore an inner exception, which RunWorkerCompleted walks through.
                task.Wait();

                // Wait has already returned, so reading Result does not block again.
                e.Result = task.Result;
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, is stored as Result. RunWorkerCompleted
                // then tells it apart by type, not through e.Error.
                e.Result = ex;
            }
        }
        #endregion
        
        /// <summary>
        /// Order matters here. The monitor is stopped and the old output is cleared before the
        /// worker starts, and the handlers are attached before the engine can raise events.
        /// </summary>
        public void KickOffProcessing()
        {
            // The ?. operator makes a missing callback a no-op.
            StopMonitorSwiftCore?.Invoke();

            // This must run before the worker starts. Otherwise early events with index 0 would
            // land on the previous job's tree nodes.
            ClearProcessingInformation();

            // A handler is added only when the event has no subscribers. Repeated runs then reuse
            // one handler instead of logging each message twice. If another subscriber already
            // exists, this control's handler is not added.
            if (CleanseApi.AuditMessageReceived == null)
            {
                CleanseApi.AuditMessageReceived += new AuditMessageReceivedHandler(BW_Progress);
            }

            // Whether cancellation works depends on this subscription, because TestForCancellation
            // is the only link from CancelAsync to the engine.
            if (CleanseApi.CleanseCancelled == null)
            {
                CleanseApi.CleanseCancelled += new CleanseCancelledHandler(TestForCancellation);
            }

            // Both progress handlers only forward their events to ReportProgress. All tree work
            // happens later, on the UI thread.
            if (CleanseApi.ProjectProgress == null)
            {
                CleanseApi.ProjectProgress += new ProjectProgressHandler(Api_ProjectProgress);
            }

            if (CleanseApi.OutputProgress == null)
            {
                CleanseApi.OutputProgress += new OutputProgressHandler(Api_OutputProgress);
            }

            ModuleFunctions.SleepAndKeepWorking(ParentForm);

            // The holder is built from the UserOptions and SystemSettings references as they are
            // at this moment.
            CleanseOptionsHolder param = new CleanseOptionsHolder(UserOptions, SystemSettings);

            // Throws InvalidOperationException if the worker is still busy, so callers check
            // IsBusy first.
            _bwDedupe.RunWorkerAsync(param);
        }

        private void Api_OutputProgress(OutputProgressEventArgs m1)
        {
            // The percent is 0 here too. BW_ProgressChanged tells messages apart only by the type
            // of UserState.
            _bwDedupe.ReportProgress(0, m1);
        }

        private void Api_ProjectProgress(ProjectProgressEventArgs m1)
        {
            _bwDedupe.ReportProgress(0, m1);
        }

        /// <summary>
        /// Returns the same value as Processing().
        /// </summary>
        public bool IsBusy => _bwDedupe.IsBusy;

        /// <summary>
        /// Closing is refused while a job runs, so the worker never reports to a disposed control.
        /// </summary>
        private void _bwStop_Click(System.Object sender, System.EventArgs e)
        {
            // The MessageBox shows only the text, with no title or icon.
            if (_bwDedupe.IsBusy)
            {
                MessageBox.Show(Strings.MessageStopProcess());

                return;
            }

            // Disposing runs this class's override, which detaches the engine handlers before the
            // base class disposes the controls.
            Dispose();
        }
        
        /// <summary>
        /// Adds a row with the title in the first cell and the count text in the second cell, and
        /// returns it so the caller can set Tag.
        /// </summary>
        private static Node AddNode(NodeCollection parentNodes, string title, string result)
        {
            // The Node constructor makes the title the first cell. The added Cell becomes index 1,
            // which is what every update reads as Cells[1].
            Node node = new Node(title);

            Cell cell = new Cell(result);

            node.Cells.Add(cell);

            parentNodes.Add(node);

            return node;
        }

        /// <summary>
        /// These group nodes share a layout: two column headers, 150 and 80 pixels wide, with the
        /// group expanded.
        /// </summary>
        private static Node AddNodeParent()
        {
            // The group's title is Strings.DedupeLabel. Its children are the summary rows, indexed
            // 0 under every project and output node.
            Node node = new Node(Strings.DedupeLabel);

            node.Expanded = true;

            DevComponents.AdvTree.ColumnHeader title = new DevComponents.AdvTree.ColumnHeader(Strings.DedupeSummaryNodeColumn1());

            title.Width.Absolute = 150;

            DevComponents.AdvTree.ColumnHeader count = new DevComponents.AdvTree.ColumnHeader(Strings.DedupeSummaryNodeColumn2());

            count.Width.Absolute = 80;

            // Shows the column headers above this node's children, so the two cells of each row
            // line up under them.
            node.NodesColumnsHeaderVisible = true;

            // The headers are added in the same order as AddNode's cells: title first, then count.
            node.NodesColumns.Add(title);
            node.NodesColumns.Add(count);

            return node;
        }
        
        /// <summary>
        /// The deduping group is used only by SetProjectProgress, at child index 1. It holds the
        /// input and sent record rows.
        /// </summary>
        private static Node AddNodeParent2()
        {
            Node node = new Node(Strings.DedupingTitle());

            node.Expanded = true;

            DevComponents.AdvTree.ColumnHeader title = new DevComponents.AdvTree.ColumnHeader(Strings.SummaryItemColumn());

            title.Width.Absolute = 150;

            DevComponents.AdvTree.ColumnHeader count = new DevComponents.AdvTree.ColumnHeader(Strings.SummaryCountColumn());

            count.Width.Absolute = 80;

            node.NodesColumnsHeaderVisible = true;
            
            node.NodesColumns.Add(title);
            node.NodesColumns.Add(count);
            
            return node;
        }
        
        /// <summary>
        /// Project nodes place this group at index 2, where NoCounts keeps it empty. Output nodes
        /// place it at index 1 and fill it with OutputFiles rows.
        /// </summary>
        private static Node AddNodeParent3()
        {
            Node node = new Node(Strings.M_SummaryError());

            node.Expanded = true;

            DevComponents.AdvTree.ColumnHeader title = new DevComponents.AdvTree.ColumnHeader(Strings.M_SummaryMessage());

            title.Width.Absolute = 150;

            DevComponents.AdvTree.ColumnHeader count = new DevComponents.AdvTree.ColumnHeader(Strings.M_SummaryCount());

            count.Width.Absolute = 80;

            node.NodesColumnsHeaderVisible = true;
            
            node.NodesColumns.Add(title);
            node.NodesColumns.Add(count);
            
            return node;
        }

        /// <summary>
        /// Top-level tree nodes are indexed by e.Project. When the index equals the node count, a new
        /// node is added. Any other index updates the existing node. Its children are a summary
        /// group at 0 and a message group at 1.
        /// </summary>
        private Node SetOutputProgress(OutputProgressEventArgs e)
        {
            // Output nodes share the tree's top level with project nodes, so e.Project is counted
            // against the same list. Example: with 2 nodes, index 2 adds a node and index 1
            // updates node 1. Index 5 falls to the update branch, where Nodes[5] has no node and
            // the indexer throws.
            if (_AdvTree1.Nodes.Count == e.Project)
            {
                if (_AdvTree1.Nodes.Count > 0)
                {
                    // Collapses the previous output so only the newest one stays expanded.
                    _AdvTree1.Nodes[_AdvTree1.Nodes.Count - 1].Expanded = false;
                }

                var n = new Node(e.Message);

                n.Expanded = true;

                _AdvTree1.Nodes.Add(n);

                n.Nodes.Add(AddNodeParent());
                n.Nodes.Add(AddNodeParent3());

                // Input rows get no Tag, so later updates match them only by description.
                foreach (FileCount f in e.InputFiles)
                {
                    AddNode(n.Nodes[0].Nodes, f.Description, f.Records.ToString());
                }

                foreach (FileCount f in e.OutputFiles)
                {
                    AddNode(n.Nodes[1].Nodes, f.Description, f.Records.ToString());
                }

                return n;
            }
            else
            {
                //***Output Summary
                Node node = _AdvTree1.Nodes[e.Project];

                //***Summary
                foreach (Node f in node.Nodes[0].Nodes)
                {
                    // Rows with a Tag are matched by Id. Rows without one are matched by their
                    // description.
                    FileCount count = f.Tag == null
                        ? FindByDescription(f.Text, e.InputFiles)
                        : FindById((string)f.Tag, e.InputFiles);

                    if (count == null)
                    {
                        // A summary row with no count in this event is treated as an error and
                        // thrown on the UI thread.
                        throw new Exception(Strings.MessageProgram());
                    }

                    // The text is compared before it is set, so an unchanged count leaves the
                    // cell's text as it is.
                    if (f.Cells[1].Text != count.Records.ToString())
                    {
                        f.Cells[1].Text = count.Records.ToString();
                    }
                }

                //***Deduping
                Node nodeParent = node.Nodes[1];

                foreach (Node f in nodeParent.Nodes)
                {
                    // Output rows have no Tag, so they are matched by description only.
                    FileCount count = FindByDescription(f.Text, e.OutputFiles);

                    if (count == null)
                    {
                        // The message box appears once for each row with no count, and the loop
                        // then moves on.
                        MessageBox.Show(Strings.MessageProgram());
                    }
                    else if (f.Cells[1].Text != count.Records.ToString())
                    {
                        f.Cells[1].Text = count.Records.ToString();
                    }
                }
                
                //***Deduping Summary report
                foreach (FileCount f in e.OutputFiles)
                {
                    // FindNode compares the first cell's text, which holds the title. Each
                    // description not yet shown is appended after the existing rows.
                    if (FindNode(nodeParent, f.Description) == null)
                    {
                        AddNode(nodeParent.Nodes, f.Description, f.Records.ToString());
                    }
                }

                // BW_ProgressChanged does not use the returned node.
                return node;
            }
        }

        /// <summary>
        /// Top-level nodes are indexed by ProjectId, so projects are expected to arrive as 0, 1, 2
        /// in order. The children are summary at 0, deduping at 1 and errors at 2.
        /// </summary>
        private Node SetProjectProgress(ProjectProgressEventArgs e)
        {
            // Example: with 0 nodes, ProjectId 0 creates the first node. A second event with
            // ProjectId 0 updates that node, and ProjectId 1 adds a second node and collapses the
            // first.
            if (_AdvTree1.Nodes.Count == e.ProjectId)
            {
                if (e.ProjectId > 0)
                {
                    _AdvTree1.Nodes[e.ProjectId - 1].Expanded = false;
                }

                Node n = new Node(e.ProjectName);

                n.Expanded = true;

                _AdvTree1.Nodes.Add(n);

                n.Nodes.Add(AddNodeParent());
                n.Nodes.Add(AddNodeParent2());
                n.Nodes.Add(AddNodeParent3());

                foreach (FileCount f in e.Messages)
                {
                    // The Id is stored in Tag so later updates match by Id even if the description
                    // text changes.
                    AddNode(n.Nodes[0].Nodes, f.Description, f.Records.ToString()).Tag = f.FilePath;
                }

                // A value of -1 means the count does not apply, and no row is created for it.
                if (e.InputRecords != -1)
                {
                    // The input row is added before the sent row, so with both counts present they
                    // are rows 0 and 1 of the deduping group.
                    AddNode(n.Nodes[1].Nodes, Strings.NormalLabel(), e.InputRecords.ToString());
                }

                if (e.SentRecords != -1)
                {
                    AddNode(n.Nodes[1].Nodes, Strings.AlternateLabel(), e.SentRecords.ToString());
                }

                // NoCounts is empty, so the error group is created without any rows.
                foreach (FileCount f in NoCounts)
                {
                    AddNode(n.Nodes[2].Nodes, f.Description, f.Records.ToString());
                }

                return n;
            }
            else
            {
                Node node = _AdvTree1.Nodes[e.ProjectId];

                //***Summary
                Node summaryNode = node.Nodes[0];

                foreach (Node f in summaryNode.Nodes)
                {
                    FileCount count = f.Tag == null
                        ? FindByDescription(f.Text, e.Messages)
                        : FindById((string)f.Tag, e.Messages);

                    // Unlike in SetOutputProgress, a summary row with no matching count is skipped
                    // silently.
                    if (count != null && f.Cells[1].Text != count.Records.ToString())
                    {
                        f.Cells[1].Text = count.Records.ToString();
                    }
                }

                //***Dedupe summary report
                foreach (FileCount f in e.Messages)
                {
                    if (FindNode(summaryNode, f.Description) == null)
                    {
                        // New summary rows are tagged with their path, like those created with the
                        // node, so later updates match them by path.
                        AddNode(node.Nodes[0].Nodes, f.Description, f.Records.ToString()).Tag = f.FilePath;
                    }
                }

                //***Deduping
                Node nodeParent = node.Nodes[1];

                //***Exact masters (a count of -1 has no row, as above)
                if (e.InputRecords != -1)
                {
                    // The input count goes to the first row of the deduping group, and the sent
                    // count to the last. With only one row present, both refer to the same node.
                    Node subNode1A = nodeParent.Nodes[0];

                    if (subNode1A.Cells[1].Text != e.InputRecords.ToString())
                    {
                        subNode1A.Cells[1].Text = e.InputRecords.ToString();
                    }
                }

                if (e.SentRecords != -1)
                {
                    Node subNode2A = nodeParent.Nodes[nodeParent.Nodes.Count - 1];

                    if (subNode2A.Cells[1].Text != e.SentRecords.ToString())
                    {
                        subNode2A.Cells[1].Text = e.SentRecords.ToString();
                    }
                }

                // The error group has no rows, because NoCounts is empty, so neither of the loops
                // below does anything.
                Node errorNode = node.Nodes[2];

                foreach (Node f in errorNode.Nodes)
                {
                    FileCount count = FindByDescription(f.Text, NoCounts);

                    if (count == null)
                    {
                        MessageBox.Show(Strings.MessageProgram());
                    }
                    else if (f.Cells[1].Text != count.Records.ToString())
                    {
                        f.Cells[1].Text = count.Records.ToString();
                    }
                }

                foreach (FileCount f in NoCounts)
                {
                    if (FindNode(errorNode, f.Description) == null)
                    {
                        AddNode(errorNode.Nodes, f.Description, f.Records.ToString());
                    }
                }

                return node;
            }
        }

        /// <summary>
        /// Matches on the first cell, which holds the node's title text.
        /// </summary>
        private static object FindNode(Node parent, string name)
        {
            // The result is typed as object, and callers only compare it with null.
            return parent.Nodes.Cast<Node>().FirstOrDefault(n => n.Cells[0].Text == name);
        }

        private static FileCount FindByDescription(string description, IEnumerable<FileCount> counts)
        {
            // If several counts share a description, the first one in the sequence always wins.
            return counts.FirstOrDefault(c => c.Description == description);
        }

        private static FileCount FindById(string id, IEnumerable<FileCount> counts)
        {
            // Compares against FilePath, the value that SetProjectProgress stores in each summary
            // row's Tag.
            return counts.FirstOrDefault(c => c.FilePath == id);
        }

        /// <summary>
        /// Cancelling only asks the job to stop. The engine sees the request through
        /// TestForCancellation.
        /// </summary>
        private void _bwCancel_Click(object sender, EventArgs e)
        {
            // Answering No leaves the job running untouched. This handler is attached to
            // _bwViewInOffice in InitializeComponent.
            if (MessageBox.Show(Strings.DialogCancelCleanseMessage(), Application.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _bwDedupe.CancelAsync();
            }
        }

        /// <summary>
        /// A failure to start the file is shown as errorMessage. A missing file is reported with
        /// its path instead.
        /// </summary>
        protected void LaunchFile(string filename, string errorMessage)
        {
            // Directories are accepted too, which lets ShowMicroAnalysis open the output folder.
            if (File.Exists(filename) || Directory.Exists(filename))
            {
                try
                {
                    System.Diagnostics.Process.Start(filename);
                }
                catch
                {
                    // The bare catch maps every failure of Process.Start to the same
                    // caller-supplied message.
                    MessageBox.Show(errorMessage);
                }
            }
            else
            {
                // The missing path is appended directly after the message text.
                MessageBox.Show(Strings.DialogFileMissingMessage() + filename);
            }
        }

        #region preview

        private void ShowMicroAnalysis(object sender, EventArgs e)
        {
            // Unlike ShowInPreview, the directory is passed on as returned, without
            // Path.GetFullPath.
            string outputDirectory = Definition.GetOutputDirectoryFromOptions(UserOptions.Output, SystemSettings.Directories.DataOutput);

            LaunchFile(outputDirectory, Strings.DialogMessageAnalysisIssue());
        }

        private void ShowCensusPrefixReport(object sender, EventArgs e) 
        {
            // If the prefix output file is missing, a notice is shown and nothing is started.
            if (!Definition.FileExists(UserOptions.Output.CensusPrefixOptions.PrefixOutputFile))
            {
                MessageBox.Show(Strings.MessagePrefixReportNotSelected());

                return;
            }

            System.Diagnostics.Process.Start(UserOptions.Output.CensusPrefixOptions.PrefixOutputFile);
        }

        /// <summary>
        /// Gets a description from the output options otherwise an empty string
        /// </summary>
        private string GetOutputDescription()
        {
            if (UserOptions?.Output?.Project == null)
            {
                return "";
            }

            // If both Description and Client are empty, the result is "" even when Id is set.
            if (Strings.Isnull(UserOptions.Output.Project.Description) && Strings.Isnull(UserOptions.Output.Project.Client))
            {
                return "";
            }

            string defaultInput = "";

            // Parts are joined in the order Description, Id, Client, with ", " between them.
            // Example: Description "Mail", Id "42" and Client "C1" give "Mail, 42, C1". An empty
            // Description, Id "7" and Client "C1" give "7, C1".
            if (!Strings.Isnull(UserOptions.Output.Project.Description))
            {
                defaultInput = UserOptions.Output.Project.Description;
            }

            if (!Strings.Isnull(UserOptions.Output.Project.Id))
            {
                if (defaultInput == "")
                {
                    defaultInput = UserOptions.Output.Project.Id;
                }
                else
                {
                    defaultInput = defaultInput + ", " + UserOptions.Output.Project.Id;
                }
            }

            if (!Strings.Isnull(UserOptions.Output.Project.Client))
            {
                if (defaultInput == "")
                {
                    defaultInput = UserOptions.Output.Project.Client;
                }
                else
                {
                    defaultInput = defaultInput + ", " + UserOptions.Output.Project.Client;
                }
            }

            return defaultInput;
        }

        #endregion

        #region save

        /// <summary>
        /// Passes null for the EventArgs. The handler never reads them.
        /// </summary>
        public void SaveDefinition(object sender)
        {
            // Forwards to the save button's handler, so saving from outside shows the same dialog.
            _bwAdvancedSettings_Click(sender, null);
        }

        private void _bwAdvancedSettings_Click(object sender, EventArgs e)
        {
            _saveDialog.InitialDirectory = SystemSettings.Directories.ProjectDefinitions;
            // The suggested file name comes from the project's description, id and client. It is
            // empty when no project is set.
            _saveDialog.FileName = GetOutputDescription();
            // With the dialog's default AddExtension setting, a name typed without an extension
            // gets .xml appended.
            _saveDialog.DefaultExt = ".xml";

            // If the user cancels the dialog, nothing is saved.
            if (DialogResult.OK != _saveDialog.ShowDialog())
            {
                return;
            }

            try
            {
                // Writes the current UserOptions, whatever state they are in. A job does not have
                // to have run.
                UserOptionsCleanse.ToXmlFile(UserOptions, _saveDialog.FileName);

                // The file name is shown in Text only after a successful save.
                Text = Application.ProductName + " - " + Path.GetFileName(_saveDialog.FileName);
            }
            catch (Exception exceptionObject)
            {
                // The file name and the whole exception object are passed as the two format
                // arguments of the error text.
                MessageBox.Show(string.Format(Strings.DialogMessageSaveSetupError(), _saveDialog.FileName, exceptionObject), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
        
        #region Summary

        public void DisplayOptionsSummary(UserOptionsCleanse options)
        {
            // The Params object is turned into a list of headers and a list of dictionaries, then
            // passed to the four-argument overload of the summary control.
            _userControlSummary1.DisplayOptionsSummary(options.Inputs, options.Output, options.Params.DictionaryHeaders(), options.Params.ToDictionaries());
        }

        /// <summary>
        /// Forwards unchanged to the summary control's overload that takes a single dictionary of
        /// options.
        /// </summary>
        public void DisplayOptionsSummary(List<InputDataFileCleanse> inputs, SydaVan.SwiftBase.DataDefinitions.Output.Output output, Dictionary<string, string> paramOptions)
        {
            _userControlSummary1.DisplayOptionsSummary(inputs, output, paramOptions);
        }
        
        public void DisplayOptionsSummary(List<InputDataFileCleanse> inputs, SydaVan.SwiftBase.DataDefinitions.Output.Output output, List<string> paramOptionHeaders, List<Dictionary<string, string>> paramOptions)
        {
            _userControlSummary1.DisplayOptionsSummary(inputs, output, paramOptionHeaders, paramOptions);
        }
        #endregion
        
        /// <summary>
        /// Places the tree and the summary below their header labels and fills the rest of
        /// groupPanel1's height.
        /// </summary>
        private void UserControlView_SizeChanged(object sender, EventArgs e)
        {
            // Example: with _labelX2 at Top 0 and Height 23 and a client height of 345, the tree
            // gets Top 23 and Height 322. The summary is placed the same way under _labelX1.
            _AdvTree1.Top = _labelX2.Top + _labelX2.Height;
            _AdvTree1.Height = groupPanel1.ClientSize.Height - _labelX2.Height;

            _userControlSummary1.Top = _labelX1.Top + _labelX1.Height;
            _userControlSummary1.Height = groupPanel1.ClientSize.Height - _labelX1.Height;
        }

        /// <summary>
        /// The controls created in InitializeComponent are owned through Controls and are disposed
        /// by base.Dispose. The engine's handlers are let go, so the next panel subscribes its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the branch
            // below does work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                // A new delegate with the same target and method equals the one that was added, so
                // -= removes it. If the handler was never added because the event already had a
                // subscriber, nothing is removed.
                CleanseApi.AuditMessageReceived -= new AuditMessageReceivedHandler(BW_Progress);
                CleanseApi.CleanseCancelled -= new CleanseCancelledHandler(TestForCancellation);
                CleanseApi.ProjectProgress -= new ProjectProgressHandler(Api_ProjectProgress);
                CleanseApi.OutputProgress -= new OutputProgressHandler(Api_OutputProgress);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The log box is docked at the bottom under a splitter. The main panel
        /// fills the rest, with the button bar at the top, the summary on the left and the tree on
        /// the right. It also wires the worker's three events, the button clicks and groupPanel1's
        /// SizeChanged. The constructor calls it before any other member can use these controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDedupeGenerate));
            this.groupPanel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this._TextOut = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._ExpandableSplitterLeft = new DevComponents.DotNetBar.ExpandableSplitter();
            this._bwDedupe = new System.ComponentModel.BackgroundWorker();
            this._saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this._ExpandableSplitter1 = new DevComponents.DotNetBar.ExpandableSplitter();
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this._labelX1 = new DevComponents.DotNetBar.LabelX();
            this._labelX2 = new DevComponents.DotNetBar.LabelX();
            this._userControlSummary1 = new SydaVan.SwiftCleanse.UserControlSummary();
            this._AdvTree1 = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.panelEx1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this._bwAdvancedSettings = new DevComponents.DotNetBar.ButtonX();
            this._bwMicroAnalysis = new DevComponents.DotNetBar.ButtonX();
            this._bwPrefixReport = new DevComponents.DotNetBar.ButtonX();
            this._bwViewInGrid = new DevComponents.DotNetBar.ButtonX();
            this._bwViewInOffice = new DevComponents.DotNetBar.ButtonX();
            this._bwCloseWindow = new DevComponents.DotNetBar.ButtonX();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupPanel3.SuspendLayout();
            this.groupPanel2.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._AdvTree1)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPanel3
            // 
            this.groupPanel3.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel3.Controls.Add(this._TextOut);
            this.groupPanel3.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupPanel3.Location = new System.Drawing.Point(0, 425);
            this.groupPanel3.Name = "groupPanel3";
            this.groupPanel3.Size = new System.Drawing.Size(740, 86);
            this.groupPanel3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel3.Style.BackColorGradientAngle = 90;
            this.groupPanel3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderBottomWidth = 1;
            this.groupPanel3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderLeftWidth = 1;
            this.groupPanel3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderRightWidth = 1;
            this.groupPanel3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderTopWidth = 1;
            this.groupPanel3.Style.CornerDiameter = 4;
            this.groupPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel3.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel3.TabIndex = 0;
            this.groupPanel3.Text = "groupPanel3";
            // 
            // _TextOut
            // 
            this._TextOut.BackColor = System.Drawing.SystemColors.Control;
            this._TextOut.Border.Class = "TextBoxBorder";
            this._TextOut.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._TextOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TextOut.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TextOut.Location = new System.Drawing.Point(0, 0);
            this._TextOut.Multiline = true;
            this._TextOut.Name = "_TextOut";
            this._TextOut.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._TextOut.Size = new System.Drawing.Size(734, 65);
            this._TextOut.TabIndex = 2;
            this._TextOut.WordWrap = false;
            // 
            // _ExpandableSplitterLeft
            // 
            this._ExpandableSplitterLeft.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitterLeft.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitterLeft.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._ExpandableSplitterLeft.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._ExpandableSplitterLeft.ExpandableControl = this.groupPanel3;
            this._ExpandableSplitterLeft.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitterLeft.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitterLeft.ExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._ExpandableSplitterLeft.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._ExpandableSplitterLeft.GripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._ExpandableSplitterLeft.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._ExpandableSplitterLeft.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this._ExpandableSplitterLeft.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this._ExpandableSplitterLeft.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61)))));
            this._ExpandableSplitterLeft.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94)))));
            this._ExpandableSplitterLeft.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this._ExpandableSplitterLeft.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this._ExpandableSplitterLeft.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitterLeft.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitterLeft.HotExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._ExpandableSplitterLeft.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._ExpandableSplitterLeft.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitterLeft.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitterLeft.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this._ExpandableSplitterLeft.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this._ExpandableSplitterLeft.Location = new System.Drawing.Point(0, 419);
            this._ExpandableSplitterLeft.Name = "_ExpandableSplitterLeft";
            this._ExpandableSplitterLeft.Size = new System.Drawing.Size(740, 6);
            this._ExpandableSplitterLeft.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this._ExpandableSplitterLeft.TabIndex = 1;
            this._ExpandableSplitterLeft.TabStop = false;
            // 
            // _bwDedupe
            // 
            this._bwDedupe.WorkerReportsProgress = true;
            this._bwDedupe.WorkerSupportsCancellation = true;
            this._bwDedupe.DoWork += new System.ComponentModel.DoWorkEventHandler(this._bwDedupe_DoWork);
            this._bwDedupe.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BW_ProgressChanged);
            this._bwDedupe.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._bwDedupe_RunWorkerCompleted);
            // 
            // _saveDialog
            // 
            this._saveDialog.Title = "Save Config Settings";
            // 
            // groupPanel2
            // 
            this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel2.Controls.Add(this._ExpandableSplitter1);
            this.groupPanel2.Controls.Add(this.groupPanel1);
            this.groupPanel2.Controls.Add(this.panelEx1);
            this.groupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel2.Location = new System.Drawing.Point(0, 0);
            this.groupPanel2.Name = "groupPanel2";
            this.groupPanel2.Size = new System.Drawing.Size(740, 419);
            this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel2.Style.BackColorGradientAngle = 90;
            this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderBottomWidth = 1;
            this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderLeftWidth = 1;
            this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderRightWidth = 1;
            this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderTopWidth = 1;
            this.groupPanel2.Style.CornerDiameter = 4;
            this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel2.TabIndex = 28;
            // 
            // _ExpandableSplitter1
            // 
            this._ExpandableSplitter1.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitter1.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitter1.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._ExpandableSplitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this._ExpandableSplitter1.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitter1.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitter1.ExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._ExpandableSplitter1.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._ExpandableSplitter1.GripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._ExpandableSplitter1.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._ExpandableSplitter1.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this._ExpandableSplitter1.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this._ExpandableSplitter1.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61)))));
            this._ExpandableSplitter1.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94)))));
            this._ExpandableSplitter1.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this._ExpandableSplitter1.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this._ExpandableSplitter1.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitter1.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitter1.HotExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._ExpandableSplitter1.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._ExpandableSplitter1.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this._ExpandableSplitter1.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._ExpandableSplitter1.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this._ExpandableSplitter1.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this._ExpandableSplitter1.Location = new System.Drawing.Point(0, 68);
            this._ExpandableSplitter1.Name = "_ExpandableSplitter1";
            this._ExpandableSplitter1.Size = new System.Drawing.Size(734, 6);
            this._ExpandableSplitter1.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this._ExpandableSplitter1.TabIndex = 46;
            this._ExpandableSplitter1.TabStop = false;
            this._ExpandableSplitter1.Expanded = false;
            // 
            // groupPanel1
            // 
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this._labelX1);
            this.groupPanel1.Controls.Add(this._labelX2);
            this.groupPanel1.Controls.Add(this._userControlSummary1);
            this.groupPanel1.Controls.Add(this._AdvTree1);
            this.groupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel1.Location = new System.Drawing.Point(0, 68);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(734, 345);
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.TabIndex = 45;
            this.groupPanel1.SizeChanged += new System.EventHandler(this.UserControlView_SizeChanged);
            // 
            // _labelX1
            // 
            this._labelX1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this._labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._labelX1.Location = new System.Drawing.Point(0, 0);
            this._labelX1.Name = "_labelX1";
            this._labelX1.Size = new System.Drawing.Size(398, 23);
            this._labelX1.TabIndex = 41;
            this._labelX1.Text = "File(s) being cleansed";
            this._labelX1.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // _labelX2
            // 
            this._labelX2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this._labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._labelX2.Location = new System.Drawing.Point(399, 0);
            this._labelX2.Name = "_labelX2";
            this._labelX2.Size = new System.Drawing.Size(338, 23);
            this._labelX2.TabIndex = 39;
            this._labelX2.Text = "Results";
            this._labelX2.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // _userControlSummary1
            // 
            this._userControlSummary1.Location = new System.Drawing.Point(0, 24);
            this._userControlSummary1.Name = "_userControlSummary1";
            this._userControlSummary1.Size = new System.Drawing.Size(398, 294);
            this._userControlSummary1.TabIndex = 40;
            // 
            // _AdvTree1
            // 
            this._AdvTree1.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this._AdvTree1.AllowDrop = true;
            this._AdvTree1.BackColor = System.Drawing.SystemColors.Window;
            this._AdvTree1.BackgroundStyle.Class = "TreeBorderKey";
            this._AdvTree1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._AdvTree1.LicenseKey = "LICENSE-KEY-PLACEHOLDER";
            this._AdvTree1.Location = new System.Drawing.Point(399, 24);
            this._AdvTree1.Name = "_AdvTree1";
            this._AdvTree1.NodesConnector = this.nodeConnector1;
            this._AdvTree1.NodeStyle = this.elementStyle1;
            this._AdvTree1.PathSeparator = ";";
            this._AdvTree1.Size = new System.Drawing.Size(338, 294);
            this._AdvTree1.Styles.Add(this.elementStyle1);
            this._AdvTree1.TabIndex = 42;
            this._AdvTree1.Text = "advTree1";
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this._bwAdvancedSettings);
            this.panelEx1.Controls.Add(this._bwMicroAnalysis);
            this.panelEx1.Controls.Add(this._bwPrefixReport);
            this.panelEx1.Controls.Add(this._bwViewInGrid);
            this.panelEx1.Controls.Add(this._bwViewInOffice);
            this.panelEx1.Controls.Add(this._bwCloseWindow);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(734, 68);
            this.panelEx1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.BackColorGradientAngle = 90;
            this.panelEx1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BorderBottomWidth = 1;
            this.panelEx1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.BorderLeftWidth = 1;
            this.panelEx1.Style.BorderRightWidth = 1;
            this.panelEx1.Style.BorderTopWidth = 1;
            this.panelEx1.Style.CornerDiameter = 4;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.panelEx1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.panelEx1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.panelEx1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.panelEx1.TabIndex = 44;
            // 
            // _bwAdvancedSettings
            // 
            this._bwAdvancedSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._bwAdvancedSettings.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._bwAdvancedSettings.Image = ((System.Drawing.Image)(resources.GetObject("_bwAdvancedSettings.Image")));
            this._bwAdvancedSettings.Location = new System.Drawing.Point(267, 8);
            this._bwAdvancedSettings.Name = "_bwAdvancedSettings";
            this._bwAdvancedSettings.Size = new System.Drawing.Size(50, 50);
            this._bwAdvancedSettings.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._bwAdvancedSettings.TabIndex = 46;
            this._bwAdvancedSettings.Tooltip = "Save Cleanse Configuration";
            this._bwAdvancedSettings.Click += new System.EventHandler(this._bwAdvancedSettings_Click);
            // 
            // _bwMicroAnalysis
            // 
            this._bwMicroAnalysis.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._bwMicroAnalysis.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._bwMicroAnalysis.Image = ((System.Drawing.Image)(resources.GetObject("_bwMicroAnalysis.Image")));
            this._bwMicroAnalysis.Location = new System.Drawing.Point(636, 8);
            this._bwMicroAnalysis.Name = "_bwMicroAnalysis";
            this._bwMicroAnalysis.Size = new System.Drawing.Size(50, 50);
            this._bwMicroAnalysis.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._bwMicroAnalysis.TabIndex = 45;
            this._bwMicroAnalysis.Tooltip = "View Analysis";
            this._bwMicroAnalysis.Click += new System.EventHandler(this.ShowMicroAnalysis);
            // 
            // _bwPrefixReport
            // 
            this._bwPrefixReport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._bwPrefixReport.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._bwPrefixReport.Image = ((System.Drawing.Image)(resources.GetObject("_bwPrefixReport.Image")));
            this._bwPrefixReport.Location = new System.Drawing.Point(546, 8);
            this._bwPrefixReport.Name = "_bwPrefixReport";
            this._bwPrefixReport.Size = new System.Drawing.Size(50, 50);
            this._bwPrefixReport.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._bwPrefixReport.TabIndex = 44;
            this._bwPrefixReport.Tooltip = "Prefix Report";
            this._bwPrefixReport.Click += new System.EventHandler(this.ShowCensusPrefixReport);
            // 
            // _bwViewInGrid
            // 
            this._bwViewInGrid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._bwViewInGrid.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._bwViewInGrid.Image = ((System.Drawing.Image)(resources.GetObject("_bwViewInGrid.Image")));
            this._bwViewInGrid.Location = new System.Drawing.Point(456, 8);
            this._bwViewInGrid.Name = "_bwViewInGrid";
            this._bwViewInGrid.Size = new System.Drawing.Size(50, 50);
            this._bwViewInGrid.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._bwViewInGrid.TabIndex = 43;
            this._bwViewInGrid.Tooltip = "View File In Grid";
            this._bwViewInGrid.Click += new System.EventHandler(this.ShowInPreview);
            // 
            // _bwViewInOffice
            // 
            this._bwViewInOffice.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._bwViewInOffice.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._bwViewInOffice.Image = ((System.Drawing.Image)(resources.GetObject("_bwViewInOffice.Image")));
            this._bwViewInOffice.Location = new System.Drawing.Point(177, 8);
            this._bwViewInOffice.Name = "_bwViewInOffice";
            this._bwViewInOffice.Size = new System.Drawing.Size(50, 50);
            this._bwViewInOffice.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._bwViewInOffice.TabIndex = 42;
            this._bwViewInOffice.Tooltip = "Save Configuration";
            this._bwViewInOffice.Click += new System.EventHandler(this._bwCancel_Click);
            // 
            // _bwCloseWindow
            // 
            this._bwCloseWindow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._bwCloseWindow.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._bwCloseWindow.Image = ((System.Drawing.Image)(resources.GetObject("_bwCloseWindow.Image")));
            this._bwCloseWindow.Location = new System.Drawing.Point(87, 8);
            this._bwCloseWindow.Name = "_bwCloseWindow";
            this._bwCloseWindow.Size = new System.Drawing.Size(50, 50);
            this._bwCloseWindow.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._bwCloseWindow.TabIndex = 41;
            this._bwCloseWindow.Tooltip = "Close cleanse";
            this._bwCloseWindow.Click += new System.EventHandler(this._bwStop_Click);
            // 
            // UserControlView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupPanel2);
            this.Controls.Add(this._ExpandableSplitterLeft);
            this.Controls.Add(this.groupPanel3);
            this.Name = "UserControlView";
            this.Size = new System.Drawing.Size(740, 511);
            this.groupPanel3.ResumeLayout(false);
            this.groupPanel2.ResumeLayout(false);
            this.groupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._AdvTree1)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
