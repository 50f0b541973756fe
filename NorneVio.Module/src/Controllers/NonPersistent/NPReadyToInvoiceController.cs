/*
 * Builds the in-memory list of customers ready to invoice, and turns a picked row into a new
 * invoice. When the list view activates, the controller fills the non-persistent object space
 * through its ObjectsGetting event and takes over what happens when a row is opened; the refresh
 * at activation makes that event run. Rows come from two queries over translation jobs, merged by
 * customer and currency, then numbered. Opening a row copies its jobs into a fresh object space
 * and shows an invoice built from them there.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using DevExpress.Utils;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.DataProcessing;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public class NPReadyToInvoiceController : ViewController<ListView>
    {
        private IObjectSpace jobsObjectSpace;
        public NPReadyToInvoiceController()
        {
            TargetObjectType = typeof(NPReadyToInvoice);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // ObjectsGetting exists only on a non-persistent object space, so the cast is guarded
            // by the type check.
            if (this.ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)(this.ObjectSpace)).ObjectsGetting += NPReadyToInvoiceController_ObjectsGetting;
            ListViewProcessCurrentObjectController pc = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (pc != null)
            {
                // Taking over selected-item processing means that opening a row creates an invoice
                // instead of showing the row's own detail view.
                pc.CustomProcessSelectedItem += Pc_CustomProcessSelectedItem;
            }
            // Refreshing after the handler is attached makes the object space ask for its objects
            // again, so the list is filled by the method below.
            View.ObjectSpace.Refresh();
        }

        private void NPReadyToInvoiceController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Jobs are read through a separate object space, so each row's Jobs list holds objects
            // that belong to it and not to the view's space.
            if (jobsObjectSpace != null)
                jobsObjectSpace.Dispose();
            IObjectSpace os = jobsObjectSpace = Application.CreateObjectSpace();
            // First source: sent jobs that still have an uninvoiced part, from customers with a
            // positive invoicing amount, grouped per customer and currency. A group is kept only
            // when its AmountBase total exceeds the customer's threshold. For example, a threshold
            // of 1000 with jobs of 600 and 500 gives 1100, so the group stays. Its Amount is the
            // summed remainder, Amount minus InvoicedAmount.
            var customerGroups = os.GetObjects<TranslationJob>().Where(x => x.Status == BusinessObjects.Enums.ProjectStatus.Sent).Where(x => x.Customer.InvoicingAmount > 0).Where(x => x.InvoicedAmount < x.Amount).GroupBy(x => new { x.Customer.Id, x.Customer.Name, x.Customer.Logo, x.Customer.InvoicingAmount, x.Currency }).Where(g1 => g1.Sum(x => x.AmountBase) > g1.Key.InvoicingAmount).Select(g1 => new { g1.Key.Id, g1.Key.Name, g1.Key.Logo, g1.Key.Currency, Amount = g1.Sum(x => x.Amount - x.InvoicedAmount), Jobs = g1 });
            List<NPReadyToInvoice> list = new List<NPReadyToInvoice>();
            // Each row's AmountBase is its remainder converted into the user's base currency at
            // the current time.
            Guid baseCurrencyId = Helpers.Helpers.GetUserBaseCurrencyId(os);
            foreach (var cust in customerGroups.ToList())
            {
                list.Add(new NPReadyToInvoice()
                {
                    CustomerName = cust.Name,
                    CustomerId = cust.Id,
                    CustomerLogo = cust.Logo,
                    Currency = cust.Currency,
                    Amount = cust.Amount,
                    AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, cust.Amount, cust.Currency.Id, baseCurrencyId),
                    Jobs = new BindingList<BusinessObjects.Doc.TranslationJob>(cust.Jobs.ToList())
                });
            }
            // Second source: partly invoiced jobs of any customer, grouped the same way but with
            // no threshold test.
            var listedJobs = new HashSet<TranslationJob>(list.SelectMany(x => x.Jobs));
            var partlyInvoicedGroups = os.GetObjects<TranslationJob>().Where(x => x.StatusPayment == BusinessObjects.Enums.JobStatusPayment.PartiallyInvoiced).Where(x => !listedJobs.Contains(x)).GroupBy(x => new { x.Customer.Id, x.Customer.Name, x.Customer.Logo, x.Currency }).Select(g1 => new { g1.Key.Id, g1.Key.Name, g1.Key.Logo, g1.Key.Currency, Amount = g1.Sum(x => x.Amount - x.InvoicedAmount), Jobs = g1 }).ToList();
            foreach (var cust in partlyInvoicedGroups.ToList())
            {
                // Rows merge on customer id plus currency id, so one customer with jobs in two
                // currencies keeps two rows.
                var existing = list.FirstOrDefault(x => x.CustomerId == cust.Id && x.Currency.Id == cust.Currency.Id);
                if (existing == null)
                {
                    list.Add(new NPReadyToInvoice() { CustomerId = cust.Id, CustomerName = cust.Name, CustomerLogo = cust.Logo, Currency = cust.Currency, Amount = cust.Amount, AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, cust.Amount, cust.Currency.Id, baseCurrencyId), Jobs = new BindingList<BusinessObjects.Doc.TranslationJob>(cust.Jobs.ToList()) });
                }
                else
                {
                    // On a match the remainders add, for example 300 plus 200 gives 500. The base
                    // amount is then converted again from the new total rather than summed.
                    existing.Amount += cust.Amount;
                    existing.AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, existing.Amount, existing.Currency.Id, baseCurrencyId);
                    existing.Jobs.AddRange(cust.Jobs.ToList());
                }
            }
            // IDs run 1, 2, 3 in list order and are reassigned on every fetch, so they identify a
            // row only within one load.
            int i = 1;
            foreach (var item in list)
            {
                item.ID = i;
                i++;
            }
            e.Objects = list;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        private void Pc_CustomProcessSelectedItem(object sender, CustomProcessListViewSelectedItemEventArgs e)
        {
            // Handled is set first, so the default processing is suppressed even when the method
            // returns early below.
            e.Handled = true;
            if (View == null)
                return;
            NPReadyToInvoice npri = (NPReadyToInvoice)e.InnerArgs.CurrentObject;
            if (npri == null)
                return;
            // The invoice gets its own object space, separate from the list's space and from the
            // one the jobs were read in.
            IObjectSpace os = Application.CreateObjectSpace();
            Invoice inv = os.CreateObject<Invoice>();
            List<TranslationJob> jobs = new List<TranslationJob>();
            foreach (TranslationJob tempJob in npri.Jobs)
            {
                // Jobs are looked up again by key because objects from another object space can't
                // be linked to the invoice. A job that is no longer found is skipped.
                TranslationJob job = os.GetObjectByKey<TranslationJob>(tempJob.Id);
                if (job != null)
                {
                    jobs.Add(job);
                }
            }
            inv.CreateOnBasisOfTranslationProject(jobs);
            DetailView dv = Application.CreateDetailView(os, inv);
            // The detail view carries the new object space and is shown with the current frame as
            // its source.
            Application.ShowViewStrategy.ShowView(new ShowViewParameters(dv),new ShowViewSource(Frame, null));
        }

        protected override void OnDeactivated()
        {
            // Detaching the same handlers undoes OnActivated, so a reactivated controller doesn't
            // subscribe twice.
            if (this.ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)(this.ObjectSpace)).ObjectsGetting -= NPReadyToInvoiceController_ObjectsGetting;
            ListViewProcessCurrentObjectController pc = Frame.GetController<ListViewProcessCurrentObjectController>();
            if (pc != null)
            {
                pc.CustomProcessSelectedItem -= Pc_CustomProcessSelectedItem;
            }
            if (jobsObjectSpace != null)
            {
                jobsObjectSpace.Dispose();
                jobsObjectSpace = null;
            }
            base.OnDeactivated();
        }
    }
}
