// Stand-in for DevExpress.ExpressApp.TreeListEditors (+ .Win) (tree list editor for ITreeNode objects): only what NorneVio calls.
using System;
using System.Linq;
using System.Collections;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.TreeListEditors
{
    public class TreeListEditorsModuleBase : DevExpress.ExpressApp.ModuleBase
    {
        public TreeListEditorsModuleBase()
        {
        }
    }
}

namespace DevExpress.ExpressApp.TreeListEditors.Win
{
    /// <summary>Links a tree list to the list view's objects: the object space the nodes come from.</summary>
    public class TreeListEditorAdapter
    {
        public DevExpress.ExpressApp.IObjectSpace ObjectSpace { get; set; }
    }

    /// <summary>List editor showing ITreeNode objects in a tree list.</summary>
    public class TreeListEditor : DevExpress.ExpressApp.Editors.ListEditor, DevExpress.ExpressApp.Editors.IComplexViewItem
    {
        private readonly TreeListEditorAdapter adapter = new TreeListEditorAdapter();
        private DevExpress.XtraTreeList.TreeList treeList;

        public TreeListEditor(IModelListView model) : base(model)
        {
        }

        public TreeListEditorAdapter Adapter
        {
            get { return adapter; }
        }

        public DevExpress.XtraTreeList.TreeList TreeList
        {
            get { return treeList; }
        }

        public void Setup(DevExpress.ExpressApp.IObjectSpace objectSpace, DevExpress.ExpressApp.XafApplication application)
        {
            adapter.ObjectSpace = objectSpace;
            Application = application;
        }

        protected override object CreateControlsCore()
        {
            treeList = new DevExpress.XtraTreeList.TreeList();
            treeList.AfterSelect += (s, e) =>
            {
                FocusedObject = (treeList.SelectedNode?.Tag as DevExpress.XtraTreeList.Nodes.TreeListNode)?.Tag;
                OnSelectionChanged();
            };
            treeList.NodeMouseDoubleClick += (s, e) => OnProcessSelectedItem();
            treeList.VirtualTreeGetChildNodes += (s, e) => ShowChildren(e.Node);
            return treeList;
        }

        /// <summary>The nodes are the shown objects without a parent, each with its children under it (a node's Tag is its object).</summary>
        protected override void AssignDataSourceToControl(object dataSource)
        {
            if (treeList != null)
            {
                FillNodes();
                treeList.DataSource = dataSource;
            }
        }

        public override void Refresh()
        {
            if (treeList != null)
            {
                FillNodes();
            }
        }

        private void FillNodes()
        {
            treeList.Nodes.Clear();
            foreach (object obj in List)
            {
                DevExpress.Persistent.Base.General.ITreeNode node = obj as DevExpress.Persistent.Base.General.ITreeNode;
                if (node != null && node.Parent == null)
                {
                    AddNode(null, node);
                }
            }
        }

        private void AddNode(DevExpress.XtraTreeList.Nodes.TreeListNode parent, DevExpress.Persistent.Base.General.ITreeNode obj)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList.AppendNode(obj.Name, parent);
            node.Tag = obj;
            if (obj.Children != null)
            {
                foreach (object child in obj.Children)
                {
                    DevExpress.Persistent.Base.General.ITreeNode childNode = child as DevExpress.Persistent.Base.General.ITreeNode;
                    if (childNode != null)
                    {
                        AddNode(node, childNode);
                    }
                }
            }
            // Virtual mode: a node shows its expand button until it is first expanded.
            if (node.Nodes.Count == 0)
            {
                node.HasChildren = true;
            }
        }

        /// <summary>Virtual mode: when a node expands, its object's children not yet shown get their nodes; a node with none loses its button.</summary>
        private void ShowChildren(object obj)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = Find(treeList.Nodes, obj);
            DevExpress.Persistent.Base.General.ITreeNode item = obj as DevExpress.Persistent.Base.General.ITreeNode;
            if (node == null || item == null)
            {
                return;
            }
            if (item.Children != null)
            {
                foreach (DevExpress.Persistent.Base.General.ITreeNode child in item.Children.OfType<DevExpress.Persistent.Base.General.ITreeNode>())
                {
                    if (!node.Nodes.Any(x => x.Tag == child))
                    {
                        AddNode(node, child);
                    }
                }
            }
            if (node.Nodes.Count == 0)
            {
                node.HasChildren = false;
            }
        }

        private static DevExpress.XtraTreeList.Nodes.TreeListNode Find(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, object obj)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode n in nodes)
            {
                if (n.Tag == obj)
                {
                    return n;
                }
                DevExpress.XtraTreeList.Nodes.TreeListNode found = Find(n.Nodes, obj);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public sealed class TreeListEditorsWindowsFormsModule : DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase
    {
        public TreeListEditorsWindowsFormsModule()
        {
        }
    }
}
