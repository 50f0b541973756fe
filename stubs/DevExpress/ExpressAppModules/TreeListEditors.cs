// Stand-in for DevExpress.ExpressApp.TreeListEditors (+ .Win) (tree list editor for ITreeNode objects): only what NorneVio calls.
using System;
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
            return treeList;
        }

        protected override void AssignDataSourceToControl(object dataSource)
        {
            if (treeList != null)
            {
                treeList.DataSource = dataSource;
            }
        }
    }

    public sealed class TreeListEditorsWindowsFormsModule : DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase
    {
        public TreeListEditorsWindowsFormsModule()
        {
        }
    }
}
