// Stand-in for DevExpress.ExpressApp.Office (+ .Win) (rich text property editor and its actions): only what NorneVio calls.
using System;
using System.Windows.Forms;

namespace DevExpress.ExpressApp.Office
{
    public sealed class OfficeModule : DevExpress.ExpressApp.ModuleBase
    {
        public OfficeModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Office.Win
{
    /// <summary>The control a rich text property editor shows: a panel holding the rich edit control.</summary>
    public class RichEditorContainer : UserControl
    {
        private readonly DevExpress.XtraRichEdit.RichEditControl richEditControl;

        public RichEditorContainer()
        {
            richEditControl = new DevExpress.XtraRichEdit.RichEditControl();
            richEditControl.Dock = DockStyle.Fill;
            Controls.Add(richEditControl);
        }

        public DevExpress.XtraRichEdit.RichEditControl RichEditControl
        {
            get { return richEditControl; }
        }
    }

    /// <summary>Offers the Open and Save As actions of the rich text editor.</summary>
    public class RichEditActionsController : DevExpress.ExpressApp.ViewController
    {
        public RichEditActionsController()
        {
            OpenAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "RichEditOpen", "Edit");
            OpenAction.Caption = "Open";
            SaveAsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "RichEditSaveAs", "Edit");
            SaveAsAction.Caption = "Save As";
        }

        public DevExpress.ExpressApp.Actions.SimpleAction OpenAction { get; private set; }
        public DevExpress.ExpressApp.Actions.SimpleAction SaveAsAction { get; private set; }
    }

    public sealed class OfficeWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public OfficeWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Office.OfficeModule));
        }
    }
}
