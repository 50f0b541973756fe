/*
 * Builds the rows of a "ready to invoice" list, one per customer and currency, from translation
 * jobs that still have an uninvoiced remainder. GetList opens one object space and runs two
 * queries against it. The first keeps sent jobs of customers whose jobs' total base-currency
 * amount in that currency exceeds the customer's InvoicingAmount. The second takes partially
 * invoiced jobs and either folds them into the row with the same customer and currency or adds a
 * new row. Each row's remainder is converted to the user's base currency at the current time, and
 * the row keeps the jobs behind it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data;
using DevExpress.DataProcessing;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Controllers;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.NonPersistent {
    [DomainComponent]
    [XafDisplayName("Ready to invoice")]
    public class NPReadyToInvoice : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged {
        /// <summary>
        /// Set by XAF through IObjectSpaceLink; nothing else in the class reads it.
        /// </summary>
        private IObjectSpace objectSpace = null;
        private String fCustomerName;
        private Guid fCustomerId;
        private Byte[] fCustomerLogo;
        private Decimal fAmount;
        private Currency fCurrency;
        private Decimal fAmountBase;

        /// <summary>
        /// Every setter calls this with its own property name so bound list and detail views
        /// refresh.
        /// </summary>
        private void OnPropertyChanged(String propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Jobs starts as an empty list, so an instance made without an initializer still has a
        /// list that jobs can be added to.
        /// </summary>
        public NPReadyToInvoice()
            : base() {
            Jobs = new BindingList<TranslationJob>();
        }
        /// <summary>
        /// Hidden key that XAF needs to identify a non-persistent object; GetList does not assign
        /// it.
        /// </summary>
        [Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public Int32 ID { get; set; }
        [XafDisplayName("Customer")]
        public String CustomerName {
            get {
                return fCustomerName;
            }
            set {
                fCustomerName = value;
                OnPropertyChanged("CustomerName");
            }
        }
        /// <summary>
        /// Hidden, but GetList matches on it together with the currency when merging partially
        /// invoiced jobs into existing rows.
        /// </summary>
        [Browsable(false)]
        public Guid CustomerId {
            get {
                return fCustomerId;
            }
            set {
                fCustomerId = value;
                OnPropertyChanged("CustomerId");
            }
        }
        [XafDisplayName("Logo")]
        [ImageEditor(ListViewImageEditorCustomHeight = 30, DetailViewImageEditorFixedHeight = 100, ImageSizeMode = ImageSizeMode.Zoom)]
        public Byte[] CustomerLogo {
            get {
                return fCustomerLogo;
            }
            set {
                fCustomerLogo = value;
                OnPropertyChanged("CustomerLogo");
            }
        }
        [XafDisplayName("Amount")]
        public Decimal Amount {
            get {
                return fAmount;
            }
            set {
                fAmount = value;
                OnPropertyChanged("Amount");
            }
        }
        [XafDisplayName("Currency")]
        public Currency Currency {
            get {
                return fCurrency;
            }
            set {
                fCurrency = value;
                OnPropertyChanged("Currency");
            }
        }
        /// <summary>
        /// Amount converted to the user's base currency at the time the list is built; after a
        /// merge it is recomputed from the whole new Amount rather than by adding two converted
        /// parts.
        /// </summary>
        [XafDisplayName("Amount (base cur)")]
        public Decimal AmountBase {
            get {
                return fAmountBase;
            }
            set {
                fAmountBase = value;
                OnPropertyChanged("AmountBase");
            }
        }

        /// <summary>
        /// The jobs summed into Amount; after a merge it holds jobs from both queries.
        /// </summary>
        public BindingList<TranslationJob> Jobs { get; set; }

        void IXafEntityObject.OnCreated() {
        }
        void IXafEntityObject.OnLoaded() {
        }
        void IXafEntityObject.OnSaving() {
        }
        IObjectSpace IObjectSpaceLink.ObjectSpace {
            get {
                return objectSpace;
            }
            set {
                objectSpace = value;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the first query applies the InvoicingAmount threshold, and it compares the sum of
        /// full AmountBase values with it. For example, with InvoicingAmount 100 and jobs of
        /// AmountBase 60 and 50, the total of 110 qualifies, while a single job of 60 yields no row
        /// from that query.
        /// </summary>
        public static List<NPReadyToInvoice> GetList(XafApplication app) {
            IObjectSpace os = app.CreateObjectSpace();
            {
                //grouped by customer (ID, name, logo) & currency
                var customers = os.GetObjects<TranslationJob>()
                    .Where(x => x.Status == ProjectStatus.Sent)
                    .Where(x => x.Customer.InvoicingAmount > 0)
                    .Where(x => x.InvoicedAmount < x.Amount)
                    .GroupBy(x => new { x.Customer.Id, x.Customer.Name, x.Customer.Logo, x.Customer.InvoicingAmount, x.Currency })
                    .Where(g1 => g1.Sum(x => x.AmountBase) > g1.Key.InvoicingAmount)
                    .Select(g1 => new {
                        g1.Key.Id,
                        g1.Key.Name,
                        g1.Key.Logo,
                        g1.Key.Currency,
                        Amount = g1.Sum(x => x.Amount - x.InvoicedAmount),
                        g1
                    });
                // Rows are collected here so the second pass can look up and extend rows created
                // by the first.
                List<NPReadyToInvoice> l = new List<NPReadyToInvoice>();
                // The base currency is read once and used as the target of every conversion below.
                Guid baseCur = Helpers.Helpers.GetUserBaseCurrencyId(os);
                // Amount is the sum of remainders, not of full amounts: a job of 200 with 50
                // invoiced and a job of 100 with nothing invoiced give 150 + 100 = 250.
                foreach (var custIDNameLogoCur in customers.ToList()) {//converted to List to avoid error in DC model - Cannot retrieve the type's information for parsing
                    l.Add(new NPReadyToInvoice {
                        CustomerName = custIDNameLogoCur.Name,
                        CustomerId = custIDNameLogoCur.Id,
                        CustomerLogo = custIDNameLogoCur.Logo,
                        Currency = custIDNameLogoCur.Currency,
                        Amount = custIDNameLogoCur.Amount,
                        AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, custIDNameLogoCur.Amount, custIDNameLogoCur.Currency.Id, baseCur),
                        Jobs = new BindingList<TranslationJob>(custIDNameLogoCur.g1.ToList())
                    });
                }
                // group by customer (ID, name, logo) & currency
                var partiallyInvoiced = os.GetObjects<TranslationJob>()
                    .Where(x => x.StatusPayment == JobStatusPayment.PartiallyInvoiced)
                    .GroupBy(x => new { x.Customer.Id, x.Customer.Name, x.Customer.Logo, x.Currency })
                    .Select(g1 => new {
                        g1.Key.Id,
                        g1.Key.Name,
                        g1.Key.Logo,
                        g1.Key.Currency,
                        Amount = g1.Sum(x => x.Amount - x.InvoicedAmount),
                        g1
                    });
                // Partially invoiced jobs are listed even when their customer's total is below
                // InvoicingAmount.
                foreach (var cust in partiallyInvoiced.ToList()) {
                    // Rows match only on the same customer and the same currency Id, so a customer
                    // billed in two currencies keeps two separate rows.
                    var row = l.FirstOrDefault(x => x.CustomerId == cust.Id && x.Currency.Id == cust.Currency.Id);
                    if (row == null) {
                        l.Add(new NPReadyToInvoice {
                            CustomerName = cust.Name,
                            CustomerId = cust.Id,
                            CustomerLogo = cust.Logo,
                            Currency = cust.Currency,
                            Amount = cust.Amount,
                            AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, cust.Amount, cust.Currency.Id, baseCur),
                            Jobs = new BindingList<TranslationJob>(cust.g1.ToList())
                        });
                    } else {
                        // The partially invoiced remainder is added to the existing row, and the
                        // base amount is then converted again from the new total.
                        var newJobs = cust.g1.Where(x => !row.Jobs.Contains(x)).ToList();
                        row.Amount += newJobs.Sum(x => x.Amount - x.InvoicedAmount);
                        row.AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, row.Amount, row.Currency.Id, baseCur);
                        row.Jobs.AddRange(newJobs);
                    }
                }
                // The returned rows hold job objects loaded through the object space created
                // above, so it is left open for them.
                return l;
            }
        }
    }
}
