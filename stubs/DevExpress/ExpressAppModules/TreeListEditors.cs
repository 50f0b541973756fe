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
    public sealed class TreeListEditorsWindowsFormsModule : DevExpress.ExpressApp.TreeListEditors.TreeListEditorsModuleBase
    {
        public TreeListEditorsWindowsFormsModule()
        {
        }
    }
}
