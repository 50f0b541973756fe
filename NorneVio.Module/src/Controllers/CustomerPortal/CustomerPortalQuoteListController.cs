/*
 * Adds a "Download PDF" action to the limited quote list view. The action needs exactly one
 * selected quote and is enabled only for quotes matching the criteria PDF = true. When run, it
 * resolves the selection to a Quote in the view's object space, writes the stored quote file into
 * a memory stream and sends it to the web response under the file's stored name.
 */
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Web.SystemModule;
using NorneVio.Module.Helpers;
using System.IO;

namespace NorneVio.Module.Controllers.CustomerPortal
{
    public class CustomerPortalQuoteListController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private SimpleAction CustomerPortalDownloadQuote;

        public CustomerPortalQuoteListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Quote);
            TargetViewId = "Quote_ListView_Limited";
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void CustomerPortalDownloadQuote_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<Quote>(e.CurrentObject, ObjectSpace);

            using (var ms = new MemoryStream())
            {
                quote.QuoteFile.File.SaveToStream(ms);
                // SaveToStream leaves the position at the end, so without rewinding the response
                // would get no bytes.
                ms.Seek(0, SeekOrigin.Begin);
                ResponseWriter.WriteFileToResponse(ms, quote.QuoteFile.FileName);
            }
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
            components = new System.ComponentModel.Container();
            CustomerPortalDownloadQuote = new SimpleAction(components);
            CustomerPortalDownloadQuote.Caption = "Download PDF";
            CustomerPortalDownloadQuote.Category = "Edit";
            CustomerPortalDownloadQuote.ConfirmationMessage = null;
            CustomerPortalDownloadQuote.Id = "CustomerPortalDownloadQuote";
            CustomerPortalDownloadQuote.ImageName = "other.download";
            CustomerPortalDownloadQuote.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            CustomerPortalDownloadQuote.TargetObjectsCriteria = "PDF = true";
            CustomerPortalDownloadQuote.ToolTip = null;
            CustomerPortalDownloadQuote.Execute += new SimpleActionExecuteEventHandler(CustomerPortalDownloadQuote_Execute);
            Actions.Add(CustomerPortalDownloadQuote);
        }
    }
}
