// Stand-in for DevExpress.ExpressApp.Office (+ .Win) (rich text property editor and its actions): only what NorneVio calls.
using System;
using System.Linq;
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
            richEditControl.TextChanged += (s, e) => HtmlTextChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(richEditControl);
        }

        /// <summary>The edited text as HTML (the value the rich text property editor binds).</summary>
        public string HtmlText
        {
            get { return richEditControl.HtmlText; }
            set { richEditControl.HtmlText = value; }
        }

        public event EventHandler HtmlTextChanged;

        public DevExpress.XtraRichEdit.RichEditControl RichEditControl
        {
            get { return richEditControl; }
        }
    }

    /// <summary>Editor of string members with [EditorAlias("RichTextPropertyEditor")]: the HTML text in a RichEditorContainer.</summary>
    [DevExpress.ExpressApp.Editors.PropertyEditor(typeof(string), "RichTextPropertyEditor", false)]
    public class RichTextPropertyEditor : DevExpress.ExpressApp.Win.Editors.WinPropertyEditor
    {
        public RichTextPropertyEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model)
        {
            ControlBindingProperty = "HtmlText";
        }

        protected override object CreateControlCore()
        {
            return new RichEditorContainer { Height = 200 };
        }
    }

    /// <summary>Offers the Open and Save As actions of the rich text editor, in detail views that show one (members with [EditorAlias("RichTextPropertyEditor")]).</summary>
    public class RichEditActionsController : DevExpress.ExpressApp.ViewController
    {
        public RichEditActionsController()
        {
            OpenAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "RichEditOpen", "Edit");
            OpenAction.Caption = "Open";
            SaveAsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "RichEditSaveAs", "Edit");
            SaveAsAction.Caption = "Save As";
            TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            Active["RichTextEditor"] = View?.ObjectTypeInfo != null && View.ObjectTypeInfo.Members.Any(x =>
                x.FindAttribute<DevExpress.Persistent.Base.EditorAliasAttribute>()?.Alias == "RichTextPropertyEditor");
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
