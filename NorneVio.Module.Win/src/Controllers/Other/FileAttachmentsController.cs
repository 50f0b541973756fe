/*
 * Controls the open and save-to actions of the standard attachment controller for views of
 * InternalFileAttachment. Each time the selection changes, both actions are enabled and then
 * disabled if any selected attachment has a non-blank DropboxId. The handler is subscribed on
 * activation and removed on deactivation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.FileAttachments;
using DevExpress.ExpressApp.FileAttachments.Win;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controllers.Other
{
    public class FileAttachmentsController : ViewController
    {
        FileAttachmentController fileAttachmentController;
        IContainer components;
        public FileAttachmentsController()
        {
            InitializeComponent();
            this.TargetObjectType = typeof(InternalFileAttachment);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // The handler checks this for null, so views whose frame has no
            // FileAttachmentController are left alone.
            fileAttachmentController = Frame.GetController<FileAttachmentController>();
            View.SelectionChanged += View_SelectionChanged;
            View_SelectionChanged(View, EventArgs.Empty);
        }
        private void View_SelectionChanged(object sender, EventArgs e)
        {
            if (fileAttachmentController == null)
                return;
            // The "Dropbox" key is one entry in each action's Enabled list; the action stays
            // disabled while any entry is false. Resetting the entry first means that clearing a
            // cloud-stored file from the selection enables the actions again.
            fileAttachmentController.SaveToAction.Enabled["Dropbox"] = true;
            fileAttachmentController.OpenAction.Enabled["Dropbox"] = true;
            // Selected items can be the business object itself or list records from instant
            // feedback or data view modes. In those modes the object is fetched through the object
            // space by key or by record. Other item kinds leave internalFile null and are skipped.
            foreach (var item in View.SelectedObjects)
            {
                InternalFileAttachment internalFile = null;
                if (item is InternalFileAttachment)
                    internalFile = (InternalFileAttachment)item;
                else if (item is XafInstantFeedbackRecord)
                    internalFile = ObjectSpace.GetObjectByKey<InternalFileAttachment>(((XafInstantFeedbackRecord)item).ObjectKeyValue);
                else if (item is XafDataViewRecord)
                    internalFile = (InternalFileAttachment)ObjectSpace.GetObject(item);
                // A single cloud-stored file disables both actions for the whole selection. For
                // example, selecting three files where one has a DropboxId disables both Open and
                // Save To.
                if (internalFile != null && !internalFile.DropboxId.IsNullOrWhiteSpace())
                {
                    fileAttachmentController.SaveToAction.Enabled["Dropbox"] = false;
                    fileAttachmentController.OpenAction.Enabled["Dropbox"] = false;
                }
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            // Unsubscribing before the base call keeps the handler from firing for a view this
            // controller no longer serves.
            View.SelectionChanged -= View_SelectionChanged;
            base.OnDeactivated();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
