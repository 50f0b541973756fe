// Stand-in for DevExpress.XtraTreeList (tree list control, nodes, columns, node events): only what NorneVio calls.
// TreeList is a TreeView; each TreeListNode owns the TreeNode that shows it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a tree list; Tag usually holds the business object.</summary>
    public class TreeListNode
    {
        private readonly TreeNode viewNode;
        private bool hasChildren;

        internal TreeListNode(TreeList treeList, TreeListNode parentNode, object data)
        {
            TreeList = treeList;
            ParentNode = parentNode;
            Data = data;
            viewNode = new TreeNode(GetText(data)) { Tag = this };
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public object Data { get; private set; }
        public object Tag { get; set; }
        internal TreeNode ViewNode { get { return viewNode; } }

        /// <summary>Whether the given node stands above this one in the tree.</summary>
        public bool HasAsParent(TreeListNode node)
        {
            for (TreeListNode parent = ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent == node) { return true; }
            }
            return false;
        }

        public string Text
        {
            get { return viewNode.Text; }
            set { viewNode.Text = value; }
        }

        public bool Expanded
        {
            get { return viewNode.IsExpanded; }
            set
            {
                if (value) { viewNode.Expand(); }
                else { viewNode.Collapse(); }
            }
        }

        /// <summary>Whether the node shows an expand button even before its children are loaded.</summary>
        public bool HasChildren
        {
            get { return Nodes.Count > 0 || hasChildren; }
            set
            {
                hasChildren = value;
                bool hasPlaceholder = viewNode.Nodes.Count > 0 && viewNode.Nodes[0].Tag == null;
                if (value && viewNode.Nodes.Count == 0) { viewNode.Nodes.Add(new TreeNode(string.Empty)); }
                else if (!value && hasPlaceholder) { viewNode.Nodes.RemoveAt(0); }
            }
        }

        internal void RemovePlaceholder()
        {
            if (viewNode.Nodes.Count > 0 && viewNode.Nodes[0].Tag == null) { viewNode.Nodes.RemoveAt(0); }
        }

        private static string GetText(object data)
        {
            if (data is object[] values) { return values.Length == 0 ? string.Empty : Convert.ToString(values[0]); }
            return Convert.ToString(data);
        }
    }

    /// <summary>Child nodes of a tree list or of a node.</summary>
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly TreeList treeList;
        private readonly TreeListNode owner;

        public TreeListNodes(TreeList treeList, TreeListNode owner)
        {
            this.treeList = treeList;
            this.owner = owner;
        }

        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return nodes[index]; } }

        public TreeListNode Add(object nodeData)
        {
            var node = new TreeListNode(treeList, owner, nodeData);
            nodes.Add(node);
            if (owner != null)
            {
                owner.RemovePlaceholder();
                owner.ViewNode.Nodes.Add(node.ViewNode);
            }
            else
            {
                treeList.AddRootViewNode(node.ViewNode);
            }
            return node;
        }

        public void Remove(TreeListNode node)
        {
            if (!nodes.Remove(node)) { return; }
            node.ViewNode.Remove();
        }

        public void Clear()
        {
            foreach (TreeListNode node in nodes.ToList()) { Remove(node); }
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list; only imported by NorneVio files.</summary>
    public class TreeListColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum NodeChangeTypeEnum { Add, Remove, Expanded, Collapsed, CellChanged, Tag, HasChildren, ImageIndex }

    public enum DragNodesMode { None, Single, Multiple }

    public class TreeListOptionsBehavior
    {
        public DefaultBoolean AllowPixelScrolling { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
    }

    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType) : base(node)
        {
            ChangeType = changeType;
        }

        public NodeChangeTypeEnum ChangeType { get; private set; }
    }

    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node)
        {
            CanExpand = true;
        }

        public bool CanExpand { get; set; }
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class VirtualTreeGetChildNodesInfo : EventArgs
    {
        public VirtualTreeGetChildNodesInfo(object node)
        {
            Node = node;
        }

        public object Node { get; private set; }
        public IList Children { get; set; }
    }

    public delegate void VirtualTreeGetChildNodesEventHandler(object sender, VirtualTreeGetChildNodesInfo e);

    public class CalcNodeDragImageIndexEventArgs : EventArgs
    {
        public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point pt, DragEventArgs dragArgs)
        {
            Node = node;
            PtClient = pt;
            DragArgs = dragArgs;
        }

        public TreeListNode Node { get; private set; }
        public Point PtClient { get; private set; }
        public DragEventArgs DragArgs { get; private set; }
        public int ImageIndex { get; set; }
    }

    public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; set; }
    }

    /// <summary>Tree of nodes; Nodes holds the root nodes.</summary>
    public class TreeList : TreeView
    {
        private object dataSource;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsDragAndDrop = new TreeListOptionsDragAndDrop();
            HideSelection = false;
        }

        public new TreeListNodes Nodes { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; private set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                // Setting DataSource here only raises DataSourceChanged and builds no nodes.
                // DevExpress creates nodes from a bound data source.
                dataSource = value;
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public TreeListNode FocusedNode
        {
            get { return SelectedNode?.Tag as TreeListNode; }
            set { SelectedNode = value?.ViewNode; }
        }

        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeChangedEventHandler NodeChanged;
        public event VirtualTreeGetChildNodesEventHandler VirtualTreeGetChildNodes;
        public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex;
        public event EventHandler DataSourceChanged;

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            return parentNode == null ? Nodes.Add(nodeData) : parentNode.Nodes.Add(nodeData);
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            return new TreeListHitInfo { Node = GetNodeAt(point)?.Tag as TreeListNode };
        }

        public void Refresh(bool keepNodesState)
        {
            Refresh();
        }

        internal void AddRootViewNode(TreeNode node)
        {
            base.Nodes.Add(node);
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            if (!(e.Node?.Tag is TreeListNode node)) { return; }
            var args = new BeforeExpandEventArgs(node);
            BeforeExpand?.Invoke(this, args);
            // Children that a VirtualTreeGetChildNodes handler fills in are never read in this
            // stub, so no nodes are created from them, unlike DevExpress virtual mode.
            e.Cancel = !args.CanExpand;
            // Virtual mode: the children are asked for once the node may expand.
            if (args.CanExpand) { VirtualTreeGetChildNodes?.Invoke(this, new VirtualTreeGetChildNodesInfo(node.Tag)); }
        }

        /// <summary>
        /// NodeChanged is raised here only for expand and collapse. It is not raised when nodes are
        /// added or removed or change in other ways, as it is in DevExpress.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            if (e.Node?.Tag is TreeListNode node) { NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.Expanded)); }
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            if (e.Node?.Tag is TreeListNode node) { NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.Collapsed)); }
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (OptionsDragAndDrop.DragNodesMode == DragNodesMode.None || !(e.Item is TreeNode treeNode) || !(treeNode.Tag is TreeListNode node)) { return; }
            AllowDrop = true;
            // Only the drag is started here. The stub handles no drop, so nodes are not moved
            // unless a handler moves them, unlike DevExpress, which moves dropped nodes itself.
            DoDragDrop(new DataObject(typeof(TreeListNode).FullName, node), DragDropEffects.Move);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (CalcNodeDragImageIndex != null)
            {
                Point point = PointToClient(new Point(e.X, e.Y));
                CalcNodeDragImageIndex(this, new CalcNodeDragImageIndexEventArgs(CalcHitInfo(point).Node, point, e));
            }
        }
    }
}
