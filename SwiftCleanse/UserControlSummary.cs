/*
 * Shows a cleanse job's setup as an outline in one AdvTree. InitializeComponent creates eight
 * fixed top-level section nodes, and the other methods fill them with child rows, each built by
 * MakeNode from an array of column texts. A caller passes input files, the output definition and
 * parameter options to either DisplayOptionsSummary overload, which empties every section and then
 * rebuilds them through the Build helpers. Results sit apart: DisplayResults appends under the
 * Results section and ClearResults empties it, though any DisplayOptionsSummary call clears it as
 * well.
 */
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftBase.DataDefinitions.Inputs;
using SydaVan.SwiftBase.DataDefinitions.Output;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SydaVan.SwiftCleanse
{
    public class UserControlSummary : UserControl
    {
        private IContainer components;
        private AdvTree treeSummary;
        private NodeConnector nodeConnector1;
        private Node nodeInputs;
        private Node nodeProcessOptions;
        private Node nodeInputMaps;
        private Node nodeParamOptions;
        private Node nodeOutputFile;
        private Node nodeOutputFileFields;
        private Node nodeOther;
        private ElementStyle elementStyle1;
        private Node nodeOtherInfo;

        public UserControlSummary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes only the child rows, keeping the eight section nodes, so a repeated summary call
        /// rebuilds rather than duplicates; Results is emptied here too.
        /// </summary>
        private void ClearAllNodes()
        {
            nodeInputs.Nodes.Clear();
            nodeProcessOptions.Nodes.Clear();
            nodeInputMaps.Nodes.Clear();
            nodeParamOptions.Nodes.Clear();
            nodeOutputFile.Nodes.Clear();
            nodeOutputFileFields.Nodes.Clear();
            nodeOther.Nodes.Clear();
            nodeOtherInfo.Nodes.Clear();
        }

        /// <summary>
        /// The first text becomes the node's own text and each later one a further column, so {
        /// "Name", "clean" } gives a node "Name" with a second column "clean"; an empty array
        /// throws.
        /// </summary>
        private Node MakeNode(string[] info)
        {
            Node x = new Node(info[0]);
            for (int i = 1; i < info.Length; i++)
            {
                x.Cells.Add(new Cell(info[i]));
            }
            return x;
        }

        /// <summary>
        /// Only the first item is used as the node text; a list with no items throws.
        /// </summary>
        private Node MakeNode(List<string> info)
        {
            return new Node(info[0]);
        }

        private void BuildSourceDataFileNodes(IEnumerable<InputDataFileCleanse> inputs)
        {
            // Reused for two per-file groups, first under Process Options and then under Input
            // Maps, so each input file appears once in each section.
            Node newConfigNode;
            foreach (var inputFileDefinition in inputs)
            {
                // Columns are the file name, its record count and its format.
                nodeInputs.Nodes.Add(MakeNode(new string[] { inputFileDefinition.FileDetails.FileName, 
                    inputFileDefinition.Definition.quantity ?? "",
                    inputFileDefinition.Definition.format ?? ""
                }));

                // Each key/value pair from the input definition becomes a two-column child row
                // under this file's group.
                var texts = AnalyserInputDefinition.ToStringList(inputFileDefinition.Definition);
                newConfigNode = MakeNode(new string[] { inputFileDefinition.FileDetails.FileName });
                nodeProcessOptions.Nodes.Add(newConfigNode);
                foreach (var option in texts)
                {
                    newConfigNode.Nodes.Add(MakeNode(new string[] { option.Key, option.Value }));
                }
                newConfigNode = MakeNode(new string[] { inputFileDefinition.FileDetails.FileName });
                nodeInputMaps.Nodes.Add(newConfigNode);
                foreach (var map in inputFileDefinition.Mapping.Maps)
                {
                    // Each map row shows the source field, the field it maps to and its official
                    // name as separate columns.
                    newConfigNode.Nodes.Add(MakeNode(new string[] { map.SourceField ?? "", map.AddressField ?? "", map.OfficialName ?? "" }));
                }
            }
        }

        /// <summary>
        /// The output's folder and file root give two rows, e.g. "C:\out" and "clean" give Name
        /// "clean" and Path "C:\out".
        /// </summary>
        private void BuildOutputFileNodes(Output outputData)
        {
            nodeOutputFile.Nodes.Add(MakeNode(new string[] { "Name", outputData.OutputOptions.FileRoot ?? "" }));
            nodeOutputFile.Nodes.Add(MakeNode(new string[] { "Path", outputData.OutputOptions.Folder ?? "" }));
        }

        /// <summary>
        /// This fills two sections: Other Info from the output options and Output Fields from the
        /// output fields.
        /// </summary>
        private void BuildOtherInputIfno(Output output)
        {
            // Values are coalesced to empty text, but keys are used as given.
            foreach (var stat in output.OutputOptions.MainOptionsToDictionary())
            {
                nodeOtherInfo.Nodes.Add(MakeNode(new string[] { stat.Key, stat.Value ?? "" }));
            }
            foreach (var field in output.OutputOptions.OutputFields)
            {
                // The length is shown as text in the middle column, between the field name and its
                // description.
                nodeOutputFileFields.Nodes.Add(MakeNode(new string[] { field.FieldName, field.Len.ToString(), field.Description ?? "" }));
            }
        }

        /// <summary>
        /// Flat form: each dictionary entry becomes one row directly under the section captioned
        /// "Other Input Files".
        /// </summary>
        public void DisplayOptionsSummary(List<InputDataFileCleanse> inputs, Output output, Dictionary<string, string> paramOptions)
        {
            ClearAllNodes();
            BuildSourceDataFileNodes(inputs);
            foreach (var paramOption in paramOptions)
            {
                nodeParamOptions.Nodes.Add(MakeNode(new string[] { paramOption.Key, paramOption.Value }));
            }
            BuildOutputFileNodes(output);
            BuildOtherInputIfno(output);
        }

        /// <summary>
        /// Grouped form: each header becomes a child of the section, with its matching dictionary's
        /// pairs nested beneath it.
        /// </summary>
        public void DisplayOptionsSummary(List<InputDataFileCleanse> inputs, Output output, List<string> paramOptionHeaders, List<Dictionary<string, string>> paramOptions)
        {
            ClearAllNodes();
            BuildSourceDataFileNodes(inputs);
            // Headers drive the loop, so paramOptions must hold at least as many dictionaries as
            // there are headers, or indexing it throws; extra dictionaries are ignored.
            for (int i = 0; i < paramOptionHeaders.Count; i++)
            {
                var x = MakeNode(new string[] { 
                            paramOptionHeaders[i],""});
                nodeParamOptions.Nodes.Add(x);
                foreach (var paramOption in paramOptions[i])
                {
                    x.Nodes.Add(MakeNode(new string[] { paramOption.Key, paramOption.Value }));
                }
            }
            BuildOutputFileNodes(output);
            BuildOtherInputIfno(output);
        }

        /// <summary>
        /// Appends without clearing, so calling ClearResults first avoids repeating earlier
        /// results.
        /// </summary>
        public void DisplayResults(List<string> results)
        {
            foreach (var result in results)
            {
                nodeOther.Nodes.Add(new Node(result));
            }
        }

        public void ClearResults()
        {
            nodeOther.Nodes.Clear();
        }
        /// <summary>
        /// components is never assigned in this class, so the null check keeps disposal from
        /// failing; child controls are left to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.treeSummary = new DevComponents.AdvTree.AdvTree();
            this.nodeInputs = new DevComponents.AdvTree.Node();
            this.nodeProcessOptions = new DevComponents.AdvTree.Node();
            this.nodeInputMaps = new DevComponents.AdvTree.Node();
            this.nodeParamOptions = new DevComponents.AdvTree.Node();
            this.nodeOutputFile = new DevComponents.AdvTree.Node();
            this.nodeOtherInfo = new DevComponents.AdvTree.Node();
            this.nodeOutputFileFields = new DevComponents.AdvTree.Node();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.nodeOther = new DevComponents.AdvTree.Node();
            ((System.ComponentModel.ISupportInitialize)(this.treeSummary)).BeginInit();
            this.SuspendLayout();
            // treeSummary
            this.treeSummary.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.treeSummary.AllowDrop = true;
            this.treeSummary.BackColor = System.Drawing.Color.White;
            this.treeSummary.BackgroundStyle.Class = "TreeBorderKey";
            this.treeSummary.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.treeSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeSummary.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.treeSummary.Location = new System.Drawing.Point(0, 0);
            this.treeSummary.Name = "treeSummary";
            this.treeSummary.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.nodeInputs,
            this.nodeProcessOptions,
            this.nodeInputMaps,
            this.nodeParamOptions,
            this.nodeOutputFile,
            this.nodeOtherInfo,
            this.nodeOutputFileFields,
            this.nodeOther});
            this.treeSummary.NodesConnector = this.nodeConnector1;
            this.treeSummary.NodeStyle = this.elementStyle1;
            this.treeSummary.PathSeparator = ";";
            this.treeSummary.Size = new System.Drawing.Size(208, 391);
            this.treeSummary.TabIndex = 0;
            this.treeSummary.Text = "treeSummary";
            // nodeInputs
            this.nodeInputs.Expanded = true;
            this.nodeInputs.Name = "nodeInputs";
            this.nodeInputs.Text = "Source Data Files";
            // nodeProcessOptions
            this.nodeProcessOptions.Expanded = true;
            this.nodeProcessOptions.Name = "nodeProcessOptions";
            this.nodeProcessOptions.Text = "Process Options";
            // nodeInputMaps
            this.nodeInputMaps.Expanded = true;
            this.nodeInputMaps.Name = "nodeInputMaps";
            this.nodeInputMaps.Text = "Input Maps";
            // nodeParamOptions
            this.nodeParamOptions.Expanded = true;
            this.nodeParamOptions.Name = "nodeParamOptions";
            this.nodeParamOptions.Text = "Other Input Files";
            // nodeOutputFile
            this.nodeOutputFile.Expanded = true;
            this.nodeOutputFile.Name = "nodeOutputFile";
            this.nodeOutputFile.Text = "Output File";
            // nodeOtherInfo
            this.nodeOtherInfo.Expanded = true;
            this.nodeOtherInfo.Name = "nodeOtherInfo";
            this.nodeOtherInfo.Text = "Other Info";
            // nodeOutputFileFields
            this.nodeOutputFileFields.Expanded = true;
            this.nodeOutputFileFields.Name = "nodeOutputFileFields";
            this.nodeOutputFileFields.Text = "Output Fields";
            // nodeConnector1
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // elementStyle1
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // nodeOther
            this.nodeOther.Name = "nodeOther";
            this.nodeOther.Text = "Results";
            // UserControlSummary
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeSummary);
            this.Name = "UserControlSummary";
            this.Size = new System.Drawing.Size(208, 391);
            ((System.ComponentModel.ISupportInitialize)(this.treeSummary)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
