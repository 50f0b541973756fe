/*
 * Keeps one invoice row in step with its linked translation job and its parent invoice, as an XPO
 * persistent object. Every property set through SetPropertyValue raises Changed, and
 * InvoiceDetail_Changed sends each change on by property name. Linking a job calls LoadJobData,
 * which sets PartialFactor and Description; those setters re-enter the handler. CalculateAmount
 * sets Amount, and an Amount change makes the parent invoice recompute its totals and update its
 * job availability.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [VisibleInReports()]
    [VisibleInDashboards()]
    [XafDisplayName("Invoice item")]
    [FriendlyKeyProperty("Sort")]
    public class InvoiceDetail : EntityBase
    {
        public InvoiceDetail(DevExpress.Xpo.Session session)
            : base(session)
        {
            // Subscribed once per instance, so every later property change on this object goes
            // through the handler below.
            Changed += InvoiceDetail_Changed;
        }

        #region Private atributes...
        Invoice fInvoice;
        int fSort;
        TranslationJob fTranslationJob;
        string fDescription;
        decimal fPartialFactor;
        WorkingType fWorkType;
        decimal fQuantity;
        Unit fUnit;
        decimal fPrice;
        decimal fAmount;
        string fNotes;
        #endregion

        #region EventObjectChanged
        private void InvoiceDetail_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Skips work when editing is restricted, when no property name is given, or when the
            // row is deleted.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;

            if (e.PropertyName == nameof(Invoice))
            {
                Invoice oNewInvoice = (Invoice)e.NewValue;
                if (oNewInvoice != null)
                {
                    // Numbers the row from the new invoice's current row count; with three rows
                    // already listed, Sort becomes 4.
                    Sort = oNewInvoice.InvoiceDetailCollection.Count + 1;
                }
            }
            else if (e.PropertyName == nameof(TranslationJob))
            {
                TranslationJob oNewTranslationJob = (TranslationJob)e.NewValue;
                if (oNewTranslationJob != null)
                {
                    // LoadJobData sets PartialFactor, Amount and Description, and each setter
                    // re-enters this handler.
                    LoadJobData();
                    // TranslationJobDesc and LinkedWithJob are not persisted and depend on
                    // TranslationJob, so their change is raised by hand to refresh bound views.
                    RaisePropertyChangedEvent(nameof(TranslationJobDesc));
                    RaisePropertyChangedEvent(nameof(LinkedWithJob));
                }
            }
            else if (e.PropertyName == nameof(Description) || e.PropertyName == nameof(Notes))
            {
                // Text changes only affect how the parent invoice prints, so no amounts are
                // recalculated.
                Invoice?.UpdateRowsToPrint();
            }
            else if (e.PropertyName == nameof(PartialFactor) && TranslationJob != null)
            {
                // For a row without a job, PartialFactor is not used by CalculateAmount, so its
                // changes are ignored.
                CalculateAmount();
            }
            else if (e.PropertyName == nameof(Quantity) || e.PropertyName == nameof(Price))
            {
                CalculateAmount();
            }
            else if (e.PropertyName == nameof(Amount))
            {
                if (Invoice != null)
                {
                    Invoice.CalculateAmountDetails();
                    // TranslationJob may be null here for a row without a job.
                    Invoice.UpdateAvailableJob(TranslationJob);
                }
            }
        }
        #endregion

        #region Properties
        [Association]
        public Invoice Invoice
        {
            get => fInvoice;
            set => SetPropertyValue(nameof(Invoice), ref fInvoice, value);
        }

        public int Sort
        {
            get => fSort;
            set => SetPropertyValue(nameof(Sort), ref fSort, value);
        }

        [Association]
        [XafDisplayName("Job")]
        [DataSourceCriteria("Customer='@This.Invoice.Customer'")]
        public TranslationJob TranslationJob
        {
            get => fTranslationJob;
            set => SetPropertyValue(nameof(TranslationJob), ref fTranslationJob, value);
        }

        [NonPersistent]
        [XafDisplayName("Job contents")]
        public string TranslationJobDesc
        {
            get
            {
                if (TranslationJob == null) return string.Empty;
                // Receivables take precedence: a job with both receivables and tasks reports only
                // the receivables count.
                if (TranslationJob.TranslationJobReceivableCollection.Any())
                    return $"Receivables: {TranslationJob.TranslationJobReceivableCollection.Count}";
                if (TranslationJob.TranslationJobDetailCollection.Any())
                    return $"Job tasks: {TranslationJob.TranslationJobDetailCollection.Count}";
                return string.Empty;
            }
        }

        [Size(4000)]
        public string Description
        {
            get => fDescription;
            set => SetPropertyValue(nameof(Description), ref fDescription, value);
        }

        /// <summary>
        /// Percentage of the job amount this row invoices; 100 means the whole job.
        /// </summary>
        [XafDisplayName("Partial factor")]
        [RuleRange(0, 100)]
        public decimal PartialFactor
        {
            get => fPartialFactor;
            set => SetPropertyValue(nameof(PartialFactor), ref fPartialFactor, value);
        }

        [Association]
        [XafDisplayName("Work type")]
        public WorkingType WorkType
        {
            get => fWorkType;
            set => SetPropertyValue(nameof(WorkType), ref fWorkType, value);
        }

        public decimal Quantity
        {
            get => fQuantity;
            set => SetPropertyValue(nameof(Quantity), ref fQuantity, value);
        }

        [Association]
        public Unit Unit
        {
            get => fUnit;
            set => SetPropertyValue(nameof(Unit), ref fUnit, value);
        }

        public decimal Price
        {
            get => fPrice;
            set => SetPropertyValue(nameof(Price), ref fPrice, value);
        }

        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        [Size(4000)]
        public string Notes
        {
            get => fNotes;
            set => SetPropertyValue(nameof(Notes), ref fNotes, value);
        }

        [NonPersistent]
        [XafDisplayName("PO and date")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports()]
        public string POAndDate
        {
            get
            {
                if (TranslationJob == null) return string.Empty;

                var res = TranslationJob.PONumber;
                // The date uses the current culture's short date pattern.
                if (TranslationJob.PODate.HasValue) res += " (" + TranslationJob.PODate.Value.ToString("d") + ")";

                return res;
            }
        }

        [NonPersistent]
        [XafDisplayName("Linked with job")]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [ToolTip("Flag showing if an invoice item is linked with translation job or not. If row is linked with job, you can't edit Quantity, Unit, Price and Amount fields.")]
        public bool LinkedWithJob => TranslationJob != null;
        #endregion

        #region Public methods
        public void CalculateAmount()
        {
            // Two decimals apply when there is no invoice or customer.
            var round = 2;
            if (Invoice?.Customer != null) round = Invoice.Customer.Round;
            // With a job amount of 1000 and PartialFactor 37.5, the amount is 375. Without a job,
            // 3 × 12.345 = 37.035 rounds to 37.04, since midpoints round away from zero.
            if (TranslationJob != null)
                Amount = Math.Round(TranslationJob.Amount * PartialFactor / 100, round, MidpointRounding.AwayFromZero);
            else
                Amount = Math.Round(Quantity * Price, round, MidpointRounding.AwayFromZero);

            // Setting Amount above already reaches the invoice through the handler. This call also
            // covers the case where Amount did not change.
            Invoice?.CalculateAmountDetails();
        }

        public void LoadJobData()
        {
            if (TranslationJob == null) return;

            decimal nPart = 0;
            try
            {
                // Counts only this job's rows on other invoices, so rows on this invoice,
                // including this one, never reduce the factor.
                var oInvoiceDetail = TranslationJob.InvoiceDetailCollection.Where(x => x.Invoice != Invoice);
                if (oInvoiceDetail.Any() && TranslationJob.Amount > 0)
                    nPart = (oInvoiceDetail.Sum(x => x.Amount) / TranslationJob.Amount) * 100;

                PartialFactor = 100 - nPart;
            }
            catch
            {
                // Any failure while reading the job's rows falls back to invoicing the full job.
                PartialFactor = 100;
            }

            CalculateAmount();
            // A null project name becomes an empty description.
            Description = TranslationJob.ProjectName??"";
        }
        #endregion
    }
}
