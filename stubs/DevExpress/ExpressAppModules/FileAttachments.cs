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

    public sealed class FileAttachmentsWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public FileAttachmentsWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.FileAttachments.FileAttachmentsModule));
        }
    }
}
