/*
 * Adds a Download PDF action to the portal's limited invoice list. The action is enabled only when
 * exactly one invoice is selected and that invoice matches the criteria PDF = true. Execute writes
 * the invoice's stored file into a memory stream and sends it to the browser through
 * ResponseWriter, using the stored file name.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Web.SystemModule;
using System.IO;

namespace NorneVio.Module.Controllers.CustomerPortal
{
    public partial class CustomerPortalInvoiceListController : ViewController
    {
        public CustomerPortalInvoiceListController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(Invoice);
            TargetViewId = "Invoice_ListView_Limited";
        }

        protected override void OnActivated()
        {
            base.OnActivated();

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void CustomerPortalDownloadInvoice_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Gets the selected invoice from the current object through this view's object space,
            // so its InvoiceFile can be read.
            var curInvoice = Helpers.Helpers.GetSelectedObjectByType<Invoice>(e.CurrentObject, ObjectSpace);
            using (MemoryStream ms = new MemoryStream())
            {
                curInvoice.InvoiceFile.File.SaveToStream(ms);
                // SaveToStream leaves the stream position at the end. Rewinding to 0 lets the
                // response writer read the file from its first byte.
                ms.Seek(0, SeekOrigin.Begin);

                // The memory stream is disposed only after the file has been written to the
                // response, because the using block closes around this call.
                ResponseWriter.WriteFileToResponse(ms, curInvoice.InvoiceFile.FileName);
            }
        }
    }
}
