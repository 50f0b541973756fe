/*
 * Turns the rows of a batch-invoicing dialog into invoices when the dialog's accept action runs.
 * For every customer-and-currency row it collects the matching sent, not fully invoiced
 * translation jobs up to the limit date and builds one numbered invoice from them. It then
 * commits, posts the invoices' transactions and commits again. When requested it exports each
 * invoice to PDF in the chosen folder and opens Explorer there. The dialog object is loaded once
 * its controls exist and is refilled whenever its limit date changes.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.XtraReports.UI;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPBatchInvoicingController : ViewController<DetailView>
    {
        public NPBatchInvoicingController()
        {
            InitializeComponent();
            //https://documentation.devexpress.com/eXpressAppFramework/113292/Concepts/BusinessObjects/NonPersistentObjects/Controller-and-ListView-for-NonPersistent-Objects
            TargetObjectType = typeof(NPBatchInvoicing);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            
        }

        private void AcceptAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The wait form is shown only for the Windows client, and every exit path below closes
            // it again under the same check.
            if (Application is WinApplication)
            {
                SplashScreenManager.ShowDefaultWaitForm();
            }
            
            var currentObject = (NPBatchInvoicing)View.CurrentObject;
            if (currentObject != null)
            {
                // With no rows nothing is created and no message is shown.
                if (!currentObject.JobCollection.Any())
                {
                    if (Application is WinApplication)
                    {
                        SplashScreenManager.CloseDefaultWaitForm();
                    }
                    return;
                }

                // Settings are saved before any invoice is built, so they are kept even if
                // creation fails later.
                currentObject.SaveSettings();

                // Invoices are created in a separate object space, not the dialog's own one; both
                // commits below go through it.
                using (var os = Application.CreateObjectSpace(typeof(Invoice)))
                {
                    NumberingSystem numberingSystem = SessionParametersUser.NumberingSystem;
                    Dictionary<Guid, int> customerNumbers = new Dictionary<Guid, int>();

                    // Used only by SeparateByOrganization numbering: the first invoice gets this
                    // number and each following one the next, e.g. 15, 16, 17.
                    int initialNumber = Invoice.GetNewNumber(((XPObjectSpace)os).Session, DateTime.Now);
                    List<Invoice> createdInvoices = new List<Invoice>();

                    foreach (var job in currentObject.JobCollection)
                    {
                        // Jobs are queried again here, so only jobs that still qualify at accept
                        // time go into the invoice; the row supplies just the customer, currency
                        // and term.
                        var jobDoc = os.GetObjects<TranslationJob>().Where(x => x.InvoicedAmount < x.Amount && x.Date <= currentObject.LimitDate && x.Status == ProjectStatus.Sent && x.Customer != null && x.Customer.Id == job.CustomerId && x.Currency != null && x.Currency.Id == job.CurrencyId);
                        List<TranslationJob> toInv = jobDoc.ToList();
                        Invoice invoice = os.CreateObject<Invoice>();
                        invoice.CreateOnBasisOfTranslationProject(toInv);
                        invoice.Date = currentObject.InvoiceDate;
                        invoice.Term = job.Term;
                        if (numberingSystem == NumberingSystem.SeparateByOrganization)
                        {
                            invoice.DocNum = initialNumber;
                            initialNumber++;
                        }
                        else
                        {
                            // In the other numbering mode numbers run per customer: the first
                            // invoice for a customer keeps the DocNum it already has and that
                            // value is remembered, and later invoices for the same customer in
                            // this batch, e.g. in another currency, get the remembered value plus
                            // one, so 7 then 8.
                            if (customerNumbers.ContainsKey(invoice.Customer.Id))
                            {
                                invoice.DocNum = customerNumbers[invoice.Customer.Id] + 1;
                                customerNumbers[invoice.Customer.Id] += 1;
                            }
                            else
                            {
                                customerNumbers.Add(invoice.Customer.Id, invoice.DocNum);
                            }
                        }
                        invoice.UpdateNumber();

                        invoice.Save();
                        createdInvoices.Add(invoice);
                    }
                    // The first commit stores the invoices; if it fails the method stops before
                    // any transactions are posted.
                    try
                    {
                        os.CommitChanges();
                    }
                    catch (Exception ex)
                    {
                        if (Application is WinApplication)
                        {
                            SplashScreenManager.CloseDefaultWaitForm();
                        }
                        Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Captions\\batchinv", "Error_during_creataing_invoices", true);
                        Helpers.Helpers.ProcessException(ex);
                        return;
                    }

                    //Transactions
                    foreach (var invoice in createdInvoices)
                    {
                        // Transactions are posted only after the invoices were committed and are
                        // saved by a second commit; if that one fails, the invoices from the first
                        // commit stay stored.
                        invoice.DoTransactions();
                    }
                    try
                    {
                        os.CommitChanges();
                    }
                    catch (Exception ex)
                    {
                        if (Application is WinApplication)
                        {
                            SplashScreenManager.CloseDefaultWaitForm();
                        }
                        Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Captions\\batchinv", "Error_during_creataing_invoices", true);
                        Helpers.Helpers.ProcessException(ex);
                        return;
                    }
                    if (Application is WinApplication)
                    {
                        SplashScreenManager.CloseDefaultWaitForm();
                    }
                    // Counts only PDFs exported without an exception; it becomes the second number
                    // in the success message.
                    int fileCounter = 0;
                    if (currentObject.GeneratePDF)
                    {
                        if (!Directory.Exists(currentObject.FilePath))
                        {
                            Directory.CreateDirectory(currentObject.FilePath);
                        }
                        if (Application is WinApplication)
                        {
                            SplashScreenManager.ShowDefaultWaitForm();
                        }
                        string file = "";
                        foreach (var invoice in createdInvoices)
                        {
                            XtraReport rep = HelpersReports.GenerateInvoice(invoice);
                            HelpersReports.AttachInvoiceFile(os, invoice, rep);
                            try
                            {
                                // Each file is named after the report's DisplayName, so reports
                                // with the same name target the same path; export errors are
                                // swallowed and the next invoice is tried.
                                file = Path.Combine(currentObject.FilePath, rep.DisplayName + ".pdf");
                                rep.ExportToPdf(file);
                                fileCounter++;
                            }
                            catch
                            {
                            }
                        }
                        // AttachInvoiceFile leaves saving to its caller: the invoices' files are stored here.
                        os.CommitChanges();

                        if (Application is WinApplication)
                        {
                            SplashScreenManager.CloseDefaultWaitForm();
                        }

                        // file holds the last path attempted, so Explorer opens the folder with
                        // the last invoice's file selected; a failure to start Explorer is
                        // ignored.
                        var args = "/select, \"" + file + "\"";

                        try
                        {
                            System.Diagnostics.Process.Start("explorer.exe", args);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    string successString = CaptionHelper.GetLocalizedText("Captions\\batchinv", "Success");
                    // The message reports the number of dialog rows, one invoice per row, and the
                    // number of PDFs written.
                    Helpers.Helpers.ShowMessage(Application, string.Format(successString, currentObject.JobCollection.Count, fileCounter), InformationType.Success, closeView: true);
                    if (Application is WinApplication)
                    {
                        // Open invoice list views in other windows are refreshed so the new
                        // invoices show up; views are matched by their object type name containing
                        // Invoice.
                        foreach (var frame in ((WinApplication)Application).ShowViewStrategy.Windows)
                        {
                            if (frame.View != null && frame.View.ObjectTypeInfo != null && frame.View.ObjectTypeInfo.Name.Contains("Invoice") && frame.View is ListView)
                            {
                                frame.View.Refresh(true);
                            }
                        }
                    }
                    return;
                }
            }
        }

        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new limit date changes which jobs qualify, so the rows are rebuilt and the view
            // redrawn.
            if (e.PropertyName == nameof(NPBatchInvoicing.LimitDate))
            {
                var currentObject = (NPBatchInvoicing)View.CurrentObject;
                if (currentObject != null)
                {
                    currentObject.FillData();
                    View.Refresh();
                }

            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            var currentObject = (NPBatchInvoicing)View.CurrentObject;
            if (currentObject != null)
            {
                // ReadInitialData runs before FillData, and the handler is attached only
                // afterwards, so changes made while loading do not trigger a second fill.
                currentObject.ReadInitialData();
                currentObject.FillData();
                currentObject.PropertyChanged -= Entry_PropertyChanged;
                currentObject.PropertyChanged += Entry_PropertyChanged;
            }

            var dialogController = Frame.GetController<DialogController>();
            if (dialogController != null)
            {
                // Invoicing runs as an extra handler on the dialog's standard accept action rather
                // than as an action of its own.
                dialogController.AcceptAction.Execute -= AcceptAction_Execute;
                dialogController.AcceptAction.Execute += AcceptAction_Execute;
            }

        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

        }
    }
}
