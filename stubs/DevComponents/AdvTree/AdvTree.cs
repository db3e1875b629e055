// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    /// <summary>
    /// A tree of Nodes, each with one or more Cells. It is shown by a WinForms TreeView inside it:
    /// each node's line reads its cells' texts, and adding, removing or changing nodes and cells
    /// updates the view; Expanded follows the view both ways. Node column headers are kept but not
    /// drawn.
    /// </summary>
    public class AdvTree : Control, ISupportInitialize
    {
        private readonly TreeView _view = new TreeView();
        private readonly NodeCollection _nodes;
        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        private readonly ElementStyleCollection _styles = new ElementStyleCollection();
        private NodeConnector _nodesConnector;

        public AdvTree()
        {
            _view.Dock = DockStyle.Fill;
            _view.HideSelection = false;
            _view.BackColor = BackColor;
            _view.AfterExpand += (s, e) => SetExpandedFromView(e.Node, true);
            _view.AfterCollapse += (s, e) => SetExpandedFromView(e.Node, false);
            Controls.Add(_view);
            _nodes = new NodeCollection(this, null);
        }

        public NodeCollection Nodes
        {
            get { return _nodes; }
        }

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }

        public ElementStyleCollection Styles
        {
            get { return _styles; }
        }

        public ElementStyle NodeStyle { get; set; }

        public NodeConnector NodesConnector
        {
            get { return _nodesConnector; }
            set
            {
                _nodesConnector = value;
                ApplyConnector();
            }
        }

        public string PathSeparator
        {
            get { return _view.PathSeparator; }
            set { _view.PathSeparator = value; }
        }

        public string LicenseKey { get; set; }

        internal TreeView View
        {
            get { return _view; }
        }

        public void BeginInit()
        {
            _view.BeginUpdate();
        }

        public void EndInit()
        {
            ApplyConnector();
            _view.EndUpdate();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _view.BackColor = BackColor;
        }

        private void ApplyConnector()
        {
            if (_nodesConnector != null && !_nodesConnector.LineColor.IsEmpty)
            {
                _view.LineColor = _nodesConnector.LineColor;
            }
        }

        private static void SetExpandedFromView(TreeNode treeNode, bool expanded)
        {
            Node node = treeNode.Tag as Node;
            if (node != null)
            {
                node.SetExpandedFromView(expanded);
            }
        }
    }

    /// <summary>The styles an AdvTree holds.</summary>
    public class ElementStyleCollection : Collection<ElementStyle>
    {
        internal ElementStyleCollection()
        {
        }
    }

    /// <summary>The lines drawn between nodes.</summary>
    public class NodeConnector
    {
        public System.Drawing.Color LineColor { get; set; }
    }

    /// <summary>Data of a cancelable node event.</summary>
    public class AdvTreeNodeCancelEventArgs : CancelEventArgs
    {
        internal AdvTreeNodeCancelEventArgs(Node node)
        {
            Node = node;
        }

        public Node Node { get; }
    }
}
