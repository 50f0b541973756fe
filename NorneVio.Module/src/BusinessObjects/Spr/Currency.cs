/*
 * Defines a currency with three localized names and a short symbol. It is the one side of many
 * associations: price lists, payment methods, customers, contractors, users, Doc documents and Reg
 * register records all point at it. Each collection property mirrors one of those references so
 * XPO can reach the objects that use this currency. Before deletion, XAF validation runs the
 * RuleIsReferenced rules in the Delete context and refuses the delete while any listed type still
 * references the currency. Rates belong to the currency through an aggregated collection and are
 * edited in its detail view. Name, the display property, is not declared here and is inherited.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    // Appears under "Reference data" in navigation. Lookups and captions show it by its Name.
    [DefaultClassOptions, NavigationItem("Reference data"), XafDefaultProperty("Name")]
    [RuleIsReferenced("IsRf.Currency.ContractorDefaultPrice", DefaultContexts.Delete, typeof(ContractorDefaultPrice), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.ContractorPaymentMethod", DefaultContexts.Delete, typeof(ContractorPaymentMethod), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.CreditNote", DefaultContexts.Delete, typeof(Doc.CreditNote), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.CurrencyRate", DefaultContexts.Delete, typeof(CurrencyRate), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.Customer", DefaultContexts.Delete, typeof(Customer), "DefaultCurrency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.Contractor", DefaultContexts.Delete, typeof(Contractor), "DefaultCurrency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.DefaultPrice", DefaultContexts.Delete, typeof(DefaultPrice), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.CustomerDefaultRate", DefaultContexts.Delete, typeof(CustomerDefaultRate), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.Expense", DefaultContexts.Delete, typeof(Doc.Expense), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.IncomeOther", DefaultContexts.Delete, typeof(Doc.IncomeOther), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.Invoice", DefaultContexts.Delete, typeof(Doc.Invoice), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.InvoiceIn", DefaultContexts.Delete, typeof(Doc.InvoiceIn), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.PaymentMethod", DefaultContexts.Delete, typeof(PaymentMethod), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.PaymentOut", DefaultContexts.Delete, typeof(Doc.PaymentOut), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.Payment", DefaultContexts.Delete, typeof(Doc.Payment), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.TranslationAssignment", DefaultContexts.Delete, typeof(Doc.TranslationAssignment), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.TranslationJob", DefaultContexts.Delete, typeof(Doc.TranslationJob), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.Quote", DefaultContexts.Delete, typeof(Doc.Quote), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    [RuleIsReferenced("IsRf.Currency.User", DefaultContexts.Delete, typeof(User), "Currency", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")] //Referential integrity rule
    public class Currency : EntityBaseSpr {
        private string fNameL1;
        private string fNameL2;
        private string fNameL3;
        private string fSymbol;

        // The localized names are hidden everywhere except the detail view. List views, lookups
        // and dashboards rely on Name instead.
        [XafDisplayName("Name localized 1")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL1
        {
            get { return fNameL1; }
            set { SetPropertyValue("NameL1", ref fNameL1, value); }
        }
        [XafDisplayName("Name localized 2")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL2
        {
            get { return fNameL2; }
            set { SetPropertyValue("NameL2", ref fNameL2, value); }
        }
        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        public string NameL3
        {
            get { return fNameL3; }
            set { SetPropertyValue("NameL3", ref fNameL3, value); }
        }

        // Stored in a column of at most 10 characters.
        [Size(10)]
        public string Symbol { get => fSymbol; set => SetPropertyValue(nameof(Symbol), ref fSymbol, value); }

        // Hidden from the UI. The collection exists so XPO can resolve this side of the
        // association. GetCollection creates the collection on first access and returns the same
        // instance afterwards.
        [Association, Browsable(false)]
        public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection
        {
            get { return GetCollection<ContractorDefaultPrice>("ContractorDefaultPriceCollection"); }
        }

        // Hidden reverse side of ContractorPaymentMethod.Currency. The matching Delete rule counts
        // these objects.
        [Association, Browsable(false)]
        public XPCollection<ContractorPaymentMethod> ContractorPaymentMethodCollection
        {
            get { return GetCollection<ContractorPaymentMethod>("ContractorPaymentMethodCollection"); }
        }

        // Credit notes issued in this currency. Any one of them blocks deletion through its rule.
        [Association, Browsable(false)]
        public XPCollection<Doc.CreditNote> CreditNoteCollection
        {
            get { return GetCollection<Doc.CreditNote>("CreditNoteCollection"); }
        }

        // Aggregated makes rates part of the currency: they are created and edited inside its
        // detail view and saved with it. This is the only collection here that the UI shows.
        [Association, Aggregated, XafDisplayName("Currency rates")]
        public XPCollection<CurrencyRate> CurrencyRateCollection
        {
            get { return GetCollection<CurrencyRate>("CurrencyRateCollection"); }
        }

        // Customers whose DefaultCurrency is this currency, according to the Delete rule that
        // names that property.
        [Association, Browsable(false)]
        public XPCollection<Customer> CustomerCollection
        {
            get { return GetCollection<Customer>("CustomerCollection"); }
        }

        // Contractors whose DefaultCurrency is this currency. Their rule uses DefaultCurrency, as
        // the Customer rule does.
        [Association, Browsable(false)]
        public XPCollection<Contractor> ContractorCollection
        {
            get { return GetCollection<Contractor>("ContractorCollection"); }
        }

        // Default prices in this currency, kept apart from the contractor-specific prices above.
        [Association, Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection
        {
            get { return GetCollection<DefaultPrice>("DefaultPriceCollection"); }
        }

        // Customer default rates in this currency.
        [Association, Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection
        {
            get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); }
        }

        // Register records in the Reg namespace. No Delete rule above names RegEarning,
        // RegMutualExchange or RegAccount.
        [Association, Browsable(false)]
        public XPCollection<Reg.RegEarning> RegEarningCollection
        {
            get { return GetCollection<Reg.RegEarning>("RegEarningCollection"); }
        }

        [Association, Browsable(false)]
        public XPCollection<Reg.RegMutualExchange> RegMutualExchangeCollection
        {
            get { return GetCollection<Reg.RegMutualExchange>("RegMutualExchangeCollection"); }
        }

        [Association, Browsable(false)]
        public XPCollection<Reg.RegAccount> RegAccountCollection
        {
            get { return GetCollection<Reg.RegAccount>("RegAccountCollection"); }
        }

        // Expense documents from the Doc namespace. This collection and the ones that follow each
        // pair with a Currency property on their document type.
        [Association, Browsable(false)]
        public XPCollection<Doc.Expense> ExpenseCollection
        {
            get { return GetCollection<Doc.Expense>("ExpenseCollection"); }
        }

        [Association, Browsable(false)]
        public XPCollection<Doc.IncomeOther> IncomeOtherCollection
        {
            get { return GetCollection<Doc.IncomeOther>("IncomeOtherCollection"); }
        }

        // Outgoing invoices, kept separate from the incoming invoices in InvoiceInCollection.
        [Association, Browsable(false)]
        public XPCollection<Doc.Invoice> InvoiceCollection
        {
            get { return GetCollection<Doc.Invoice>("InvoiceCollection"); }
        }

        [Association, Browsable(false)]
        public XPCollection<Doc.InvoiceIn> InvoiceInCollection
        {
            get { return GetCollection<Doc.InvoiceIn>("InvoiceInCollection"); }
        }

        // Payment methods in this currency, separate from the contractor-specific ones in
        // ContractorPaymentMethodCollection.
        [Association, Browsable(false)]
        public XPCollection<PaymentMethod> PaymentMethodCollection
        {
            get { return GetCollection<PaymentMethod>("PaymentMethodCollection"); }
        }

        // Outgoing payments, kept separate from the Payment documents below.
        [Association, Browsable(false)]
        public XPCollection<Doc.PaymentOut> PaymentOutCollection
        {
            get { return GetCollection<Doc.PaymentOut>("PaymentOutCollection"); }
        }

        [Association, Browsable(false)]
        public XPCollection<Doc.Payment> PaymentCollection
        {
            get { return GetCollection<Doc.Payment>("PaymentCollection"); }
        }

        // Translation assignments and jobs each keep their own currency, and each has its own
        // Delete rule.
        [Association, Browsable(false)]
        public XPCollection<Doc.TranslationAssignment> TranslationAssignmentCollection
        {
            get { return GetCollection<Doc.TranslationAssignment>("TranslationAssignmentCollection"); }
        }

        [Association, Browsable(false)]
        public XPCollection<Doc.TranslationJob> TranslationJobCollection
        {
            get { return GetCollection<Doc.TranslationJob>("TranslationJobCollection"); }
        }

        // Quotes in this currency, each blocking deletion through its rule.
        [Association, Browsable(false)]
        public XPCollection<Doc.Quote> QuoteCollection
        {
            get { return GetCollection<Doc.Quote>("QuoteCollection"); }
        }

        // TranslationAssignmentPick has no matching Delete rule above.
        [Association, Browsable(false)]
        public XPCollection<Doc.TranslationAssignmentPick> TranslationAssignmentPickCollection
        {
            get { return GetCollection<Doc.TranslationAssignmentPick>("TranslationAssignmentPickCollection"); }
        }

        // Users whose Currency property points here. The matching rule keeps a currency that any
        // user has selected from being deleted.
        [Association, Browsable(false)]
        public XPCollection<User> UserCollection
        {
            get { return GetCollection<User>("UserCollection"); }
        }

        // XPO calls this constructor both for new objects and when loading stored ones, so it sets
        // no values itself.
        public Currency(Session session) : base(session) { }

    }
}
