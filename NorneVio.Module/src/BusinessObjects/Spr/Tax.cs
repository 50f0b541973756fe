/*
 * Holds a tax rate with three optional localized names and computes tax amounts from it, either
 * added on top of a net amount or as the part withheld from a gross amount. Customers,
 * contractors, invoices, quotes and incoming invoices can each point at a tax through three
 * separate slots, and expenses and users through one. Every such link has its own association and
 * its own delete rule, so a tax stays in place while anything refers to it. CalculateTaxAmount
 * reloads the object before computing, so the stored rate is the one applied.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using Newtonsoft.Json;
using NorneVio.Module.Controllers;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Enums;
using Google.Apis.Util;

namespace NorneVio.Module.BusinessObjects.Spr
{
    // Each rule covers exactly one referencing property. InvertResult turns "must be referenced"
    // into "must not be referenced", so deleting the tax fails while any listed object holds it in
    // that property, counting objects changed in the current transaction. A property not named in
    // one of these rules is not checked on delete.
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [ImageName("spr.cat_tax")]
    [RuleIsReferenced("IsRef.Tax.Customer1", DefaultContexts.Delete, typeof(Customer),
        "DefaultTax1", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Customer2", DefaultContexts.Delete, typeof(Customer),
        "DefaultTax2", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Customer3", DefaultContexts.Delete, typeof(Customer),
        "DefaultTax3", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]


    [RuleIsReferenced("IsRef.Tax.Contractor1", DefaultContexts.Delete, typeof(Contractor),
        "DefaultTax1", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Contractor2", DefaultContexts.Delete, typeof(Contractor),
        "DefaultTax2", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Contractor3", DefaultContexts.Delete, typeof(Contractor),
        "DefaultTax3", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRef.Tax.Invoice1", DefaultContexts.Delete, typeof(Invoice),
        "Tax1", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Invoice2", DefaultContexts.Delete, typeof(Invoice),
        "Tax2", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Invoice3", DefaultContexts.Delete, typeof(Invoice),
        "Tax3", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRef.Tax.Quote1", DefaultContexts.Delete, typeof(Quote),
        "Tax1", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Quote2", DefaultContexts.Delete, typeof(Quote),
        "Tax2", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.Quote3", DefaultContexts.Delete, typeof(Quote),
        "Tax3", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRef.Tax.InvoiceIn1", DefaultContexts.Delete, typeof(InvoiceIn),
       "Tax1", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.InvoiceIn2", DefaultContexts.Delete, typeof(InvoiceIn),
        "Tax2", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRef.Tax.InvoiceIn3", DefaultContexts.Delete, typeof(InvoiceIn),
        "Tax3", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRef.Tax.Expense", DefaultContexts.Delete, typeof(Expense),
        "Tax", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRef.Tax.User", DefaultContexts.Delete, typeof(User),
        "DefaultTax", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    

    public class Tax : EntityBaseSpr
    {

        #region Свойства
        // The three localized names are hidden from list, lookup and dashboard views, and nothing
        // in this class reads them.
        string fNameL1;
        [XafDisplayName("Name localized 1")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL1
        {
            get { return fNameL1; }
            set { SetPropertyValue(nameof(NameL1), ref fNameL1, value); }
        }

        string fNameL2;
        [XafDisplayName("Name localized 2")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL2
        {
            get { return fNameL2; }
            set { SetPropertyValue(nameof(NameL2), ref fNameL2, value); }
        }

        string fNameL3;
        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL3
        {
            get { return fNameL3; }
            set { SetPropertyValue(nameof(NameL3), ref fNameL3, value); }
        }


        // A percentage, not a fraction: CalculateTaxAmount divides by 100, so a 20 % tax is stored
        // as 20.
        decimal fRate;
        public decimal Rate
        {
            get { return fRate; }
            set { SetPropertyValue(nameof(Rate), ref fRate, value); }
        }

        // Selects the formula in CalculateTaxAmount. When unchecked, the tax is Rate percent of
        // the source amount. When checked, the source amount is treated as what remains after Rate
        // percent of a larger gross is withheld, and the withheld part is returned.
        bool fGrossBased;
        [XafDisplayName("Gross-based tax calculation")]
        [ToolTip("When checked, tax amount will be calculated from gross amount, not from net amount.")]
        public bool GrossBased
        {
            get { return fGrossBased; }
            set { SetPropertyValue(nameof(GrossBased), ref fGrossBased, value); }
        }
        #endregion

        // Reloads first, so Rate and GrossBased come from the data store rather than from unsaved
        // edits in this session. Net-based, 80 at 20 gives 80*20/100 = 16. Gross-based, 80 at 20
        // gives 80*100/80 - 80 = 100 - 80 = 20, which is 20 % of the gross 100. Results are
        // rounded to round decimal places with midpoints away from zero, so 1.025 at two places
        // becomes 1.03. Math.Round throws ArgumentOutOfRangeException unless round is 0 to 28. A
        // gross-based Rate of 100 divides by zero and throws DivideByZeroException, and a negative
        // source amount yields a negative tax.
        public decimal CalculateTaxAmount(decimal sourceAmount, int round)
        {
            Reload();
            if (GrossBased)
            {
                return Math.Round(sourceAmount * 100 / (100 - Rate) - sourceAmount, round, MidpointRounding.AwayFromZero);
            }
            return Math.Round(sourceAmount * Rate / 100, round, MidpointRounding.AwayFromZero);
        }

        #region Реализация

        public Tax(Session session) : base(session) { }

        #region Ассоциации

        // Each association name pairs a collection with one reference property on the other class.
        // Customers, contractors, invoices, quotes and incoming invoices each hold three tax
        // slots, and only these distinct names keep the slots apart, so renaming one here requires
        // the same change on the other side. All these collections are hidden from the UI and
        // exist to carry the relation.
        [Association("CustomerTax1-Tax")]
        [Browsable(false)]
        public XPCollection<Customer> CustomerTax1Collection
        {
            get { return GetCollection<Customer>(nameof(CustomerTax1Collection)); }
        }

        [Association("CustomerTax2-Tax")]
        [Browsable(false)]
        public XPCollection<Customer> CustomerTax2Collection
        {
            get { return GetCollection<Customer>(nameof(CustomerTax2Collection)); }
        }

        [Association("CustomerTax3-Tax")]
        [Browsable(false)]
        public XPCollection<Customer> CustomerTax3Collection
        {
            get { return GetCollection<Customer>(nameof(CustomerTax3Collection)); }
        }

        [Association("Contractor-Tax1")]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorTax1Collection
        {
            get { return GetCollection<Contractor>(nameof(ContractorTax1Collection)); }
        }

        [Association("Contractor-Tax2")]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorTax2Collection
        {
            get { return GetCollection<Contractor>(nameof(ContractorTax2Collection)); }
        }

        [Association("Contractor-Tax3")]
        [Browsable(false)]
        public XPCollection<Contractor> ContractorTax3Collection
        {
            get { return GetCollection<Contractor>(nameof(ContractorTax3Collection)); }
        }

        [Association("InvoiceTax1-Tax")]
        [Browsable(false)]
        public XPCollection<Invoice> InvoiceTax1Collection
        {
            get { return GetCollection<Invoice>(nameof(InvoiceTax1Collection)); }
        }

        [Association("InvoiceTax2-Tax")]
        [Browsable(false)]
        public XPCollection<Invoice> InvoiceTax2Collection
        {
            get { return GetCollection<Invoice>(nameof(InvoiceTax2Collection)); }
        }

        [Association("InvoiceTax3-Tax")]
        [Browsable(false)]
        public XPCollection<Invoice> InvoiceTax3Collection
        {
            get { return GetCollection<Invoice>(nameof(InvoiceTax3Collection)); }
        }

        [Association("Tax-Quote1")]
        [Browsable(false)]
        public XPCollection<Quote> Quote1Collection
        {
            get { return GetCollection<Quote>(nameof(Quote1Collection)); }
        }

        [Association("Tax-Quote2")]
        [Browsable(false)]
        public XPCollection<Quote> Quote2Collection
        {
            get { return GetCollection<Quote>(nameof(Quote2Collection)); }
        }

        [Association("Tax-Quote3")]
        [Browsable(false)]
        public XPCollection<Quote> Quote3Collection
        {
            get { return GetCollection<Quote>(nameof(Quote3Collection)); }
        }

        [Association("InvoiceIn-Tax1")]
        [Browsable(false)]
        public XPCollection<InvoiceIn> InvoiceIn1Collection
        {
            get { return GetCollection<InvoiceIn>(nameof(InvoiceIn1Collection)); }
        }

        [Association("InvoiceIn-Tax2")]
        [Browsable(false)]
        public XPCollection<InvoiceIn> InvoiceIn2Collection
        {
            get { return GetCollection<InvoiceIn>(nameof(InvoiceIn2Collection)); }
        }

        [Association("InvoiceIn-Tax3")]
        [Browsable(false)]
        public XPCollection<InvoiceIn> InvoiceIn3Collection
        {
            get { return GetCollection<InvoiceIn>(nameof(InvoiceIn3Collection)); }
        }

        // Expenses and users link to Tax through a single property each, which is why an unnamed
        // association can pair them by type alone. A second tax property on either class would
        // need named associations like the ones above.
        [Browsable(false)]
        [Association]
        public XPCollection<Expense> ExpenseCollection
        {
            get { return GetCollection<Expense>(nameof(ExpenseCollection)); }
        }

        [Association]
        [Browsable(false)]
        public XPCollection<User> UserCollection
        {
            get { return GetCollection<User>(nameof(UserCollection)); }
        }



        #endregion
        #endregion
    }
}
