// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Forms;

namespace DevComponents.AdvTree
{
    /// <summary>
    /// A node of an AdvTree. Cells[0] holds the node's own Text; more cells follow it on the line.
    /// </summary>
    public class Node
    {
        private readonly CellCollection _cells;
        private readonly NodeCollection _nodes;
        private readonly ColumnHeaderCollection _nodesColumns = new ColumnHeaderCollection();
        private bool _expanded;
        private string _name;

        public Node()
            : this("")
        {
        }

        public Node(string text)
        {
            _cells = new CellCollection(this);
            _cells.Add(new Cell(text));
            _nodes = new NodeCollection(null, this);
        }

        public string Text
        {
            get { return _cells[0].Text; }
            set { _cells[0].Text = value; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                if (TreeNode != null)
                {
                    TreeNode.Name = value ?? "";
                }
            }
        }

        public object Tag { get; set; }

        public CellCollection Cells
        {
            get { return _cells; }
        }

        public NodeCollection Nodes
        {
            get { return _nodes; }
        }

        /// <summary>The column headers over the child nodes. Kept, not drawn.</summary>
        public ColumnHeaderCollection NodesColumns
        {
            get { return _nodesColumns; }
        }

        public bool NodesColumnsHeaderVisible { get; set; }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                ApplyExpanded(false);
            }
        }

        /// <summary>The TreeView node that shows this node, while the node is in a shown tree.</summary>
        internal TreeNode TreeNode { get; private set; }

        internal void SetExpandedFromView(bool expanded)
        {
            _expanded = expanded;
        }

        internal TreeNode CreateTreeNode()
        {
            TreeNode = new TreeNode(LineText()) { Tag = this, Name = _name ?? "" };
            foreach (Node child in _nodes)
            {
                TreeNode.Nodes.Add(child.CreateTreeNode());
            }
            return TreeNode;
        }

        /// <summary>
        /// Opens or closes the TreeView node as Expanded says (and, if asked, those below it); called
        /// once the node is in the view.
        /// </summary>
        internal void ApplyExpanded(bool withChildren)
        {
            if (TreeNode == null || TreeNode.TreeView == null)
            {
                return;
            }
            if (_expanded)
            {
                TreeNode.Expand();
            }
            else
            {
                TreeNode.Collapse(true);
            }
            if (withChildren)
            {
                foreach (Node child in _nodes)
                {
                    child.ApplyExpanded(true);
                }
            }
        }

        internal void DropTreeNode()
        {
            TreeNode = null;
            foreach (Node child in _nodes)
            {
                child.DropTreeNode();
            }
        }

        internal void CellsChanged()
        {
            if (TreeNode != null)
            {
                TreeNode.Text = LineText();
            }
        }

        private string LineText()
        {
            StringBuilder line = new StringBuilder(_cells.Count > 0 ? _cells[0].Text : "");
            for (int i = 1; i < _cells.Count; i++)
            {
                line.Append(i == 1 ? ": " : ", ").Append(_cells[i].Text);
            }
            return line.ToString();
        }
    }

    /// <summary>
    /// The child nodes of an AdvTree or of a Node. Changes show in the tree's view at once.
    /// </summary>
    public class NodeCollection : Collection<Node>
    {
        private readonly AdvTree _ownerTree;
        private readonly Node _ownerNode;

        internal NodeCollection(AdvTree ownerTree, Node ownerNode)
        {
            _ownerTree = ownerTree;
            _ownerNode = ownerNode;
        }

        public void AddRange(IEnumerable<Node> nodes)
        {
            foreach (Node node in nodes)
            {
                Add(node);
            }
        }

        /// <summary>The TreeView nodes that show this collection, or null while it is not shown.</summary>
        private TreeNodeCollection ViewNodes
        {
            get
            {
                if (_ownerTree != null)
                {
                    return _ownerTree.View.Nodes;
                }
                return _ownerNode != null && _ownerNode.TreeNode != null ? _ownerNode.TreeNode.Nodes : null;
            }
        }

        protected override void InsertItem(int index, Node item)
        {
            base.InsertItem(index, item);
            TreeNodeCollection view = ViewNodes;
            if (view != null)
            {
                view.Insert(index, item.CreateTreeNode());
                item.ApplyExpanded(true);
                if (_ownerNode != null)
                {
                    // A node that was empty opens now if it is meant to be open.
                    _ownerNode.ApplyExpanded(false);
                }
            }
        }

        protected override void SetItem(int index, Node item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            Node old = this[index];
            base.RemoveItem(index);
            if (old.TreeNode != null)
            {
                old.TreeNode.Remove();
                old.DropTreeNode();
            }
        }

        protected override void ClearItems()
        {
            foreach (Node node in this)
            {
                node.DropTreeNode();
            }
            base.ClearItems();
            ViewNodes?.Clear();
        }
    }

    /// <summary>One text of a node's line.</summary>
    public class Cell
    {
        private string _text;

        public Cell(string text)
        {
            _text = text ?? "";
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? "";
                Owner?.CellsChanged();
            }
        }

        internal Node Owner { get; set; }
    }

    /// <summary>The cells of a node.</summary>
    public class CellCollection : Collection<Cell>
    {
        private readonly Node _owner;

        internal CellCollection(Node owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Cell item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.CellsChanged();
        }

        protected override void SetItem(int index, Cell item)
        {
            base.SetItem(index, item);
            item.Owner = _owner;
            _owner.CellsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.CellsChanged();
        }

        protected override void ClearItems()
        {
            foreach (Cell cell in this)
            {
                cell.Owner = null;
            }
            base.ClearItems();
            _owner.CellsChanged();
        }
    }

    /// <summary>A column header over a node's children.</summary>
    public class ColumnHeader
    {
        private readonly ColumnWidth _width = new ColumnWidth();

        public ColumnHeader(string text)
        {
            Text = text;
        }

        internal string Text { get; }

        public ColumnWidth Width
        {
            get { return _width; }
        }
    }

    /// <summary>The width of a column header.</summary>
    public class ColumnWidth
    {
        internal ColumnWidth()
        {
        }

        public int Absolute { get; set; }
    }

    /// <summary>The column headers of a node.</summary>
    public class ColumnHeaderCollection : Collection<ColumnHeader>
    {
        internal ColumnHeaderCollection()
        {
        }
    }
}
