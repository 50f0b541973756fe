// Stand-in for DevExpress.ExpressApp.FileAttachments (+ .Win) (open / save file-data attachments): only what NorneVio calls.
using System;

namespace DevExpress.ExpressApp.FileAttachments
{
    public sealed class FileAttachmentsModule : DevExpress.ExpressApp.ModuleBase
    {
        public FileAttachmentsModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.FileAttachments.Win
{
    /// <summary>Offers the Open and Save To actions in views of objects holding a file ([FileAttachment] classes).</summary>
    public class FileAttachmentController : DevExpress.ExpressApp.ViewController
    {
        public FileAttachmentController()
        {
            // Open and Save To get no Execute handlers in this stub, so running either action does
            // nothing; in XAF's FileAttachmentController, Open shows the attached file and Save To
            // writes it to a chosen path.
            OpenAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "Open", "RecordEdit");
            OpenAction.Caption = "Open";
            SaveToAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "SaveTo", "RecordEdit");
            SaveToAction.Caption = "Save To...";
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            Type type = View?.ObjectTypeInfo?.Type;
            Active["FileAttachment"] = type != null && type.IsDefined(typeof(DevExpress.Persistent.Base.FileAttachmentAttribute), true);
        }

        public DevExpress.ExpressApp.Actions.SimpleAction OpenAction { get; private set; }
        public DevExpress.ExpressApp.Actions.SimpleAction SaveToAction { get; private set; }
    }

    /// <summary>Settings of the file data editor: the value (an IFileData) is shown by its file name.</summary>
    public class RepositoryItemFileDataEdit : DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit
    {
        public RepositoryItemFileDataEdit()
        {
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete));
        }

        protected override string FormatValue(object editValue)
        {
            return (editValue as DevExpress.Persistent.Base.IFileData)?.FileName ?? string.Empty;
        }
    }

    /// <summary>The file data editor's control: the file name, "..." to open a file, "x" to clear it.</summary>
    public class FileDataEdit : DevExpress.XtraEditors.ButtonEdit
    {
        public new RepositoryItemFileDataEdit Properties
        {
            get { return (RepositoryItemFileDataEdit)base.Properties; }
        }

        protected override DevExpress.XtraEditors.Repository.RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemFileDataEdit();
        }

        protected override object ParseText(string text)
        {
            return EditValue;
        }
    }

    /// <summary>
    /// Editor of IFileData members: "..." opens a file (an OpenFileDialog), creates the value in the
    /// view's object space when it is empty and loads the file into it (IFileData.LoadFromStream);
    /// the clear button empties the value's file (IFileData.Clear).
    /// </summary>
    [DevExpress.ExpressApp.Editors.PropertyEditor(typeof(DevExpress.Persistent.Base.IFileData), true)]
    public class FileDataPropertyEditor : DevExpress.ExpressApp.Win.Editors.DXPropertyEditor, DevExpress.ExpressApp.Editors.IComplexViewItem
    {
        private DevExpress.ExpressApp.IObjectSpace objectSpace;

        public FileDataPropertyEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model)
        {
        }

        public void Setup(DevExpress.ExpressApp.IObjectSpace objectSpace, DevExpress.ExpressApp.XafApplication application)
        {
            this.objectSpace = objectSpace;
        }

        protected override object CreateControlCore()
        {
            var edit = new FileDataEdit();
            edit.Properties.ButtonClick += Edit_ButtonClick;
            return edit;
        }

        protected override DevExpress.XtraEditors.Repository.RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemFileDataEdit();
        }

        private void Edit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (CurrentObject == null || !AllowEdit.ResultValue)
            {
                return;
            }
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                (PropertyValue as DevExpress.Persistent.Base.IFileData)?.Clear();
            }
            else
            {
                using (var dialog = new System.Windows.Forms.OpenFileDialog())
                {
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    var fileData = PropertyValue as DevExpress.Persistent.Base.IFileData;
                    if (fileData == null)
                    {
                        fileData = (DevExpress.Persistent.Base.IFileData)objectSpace.CreateObject(MemberType);
                        PropertyValue = fileData;
                    }
                    using (System.IO.Stream stream = System.IO.File.OpenRead(dialog.FileName))
                    {
                        fileData.LoadFromStream(System.IO.Path.GetFileName(dialog.FileName), stream);
                    }
                }
            }
            objectSpace?.SetModified(CurrentObject);
            ReadValue();
        }
    }

    public sealed class FileAttachmentsWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public FileAttachmentsWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.FileAttachments.FileAttachmentsModule));
        }
    }
}
