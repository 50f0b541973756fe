/*
 * Defines a company payment method: three localized names, currency, free-text details and notes,
 * a default flag and an archive flag. Customers, incoming payments, outgoing payments and account
 * register entries reach it through XPO associations whose back-collections are kept out of the
 * UI. Three validation rules run on delete and check, against committed database state from before
 * the transaction, whether customers, payments or outgoing payments refer to the method. Because
 * InvertResult is set, any such reference breaks the rule and the message template reports it. The
 * record is stored in the PaymentMethodSet table instead of a table named after the class.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Reg;
namespace NorneVio.Module.BusinessObjects.Spr {
    /// <summary>
    /// The three rules differ only in the referencing type and property:
    /// Customer.DefaultPaymentMethod, Payment.PaymentMethod and PaymentOut.Account. RegAccount
    /// references are not checked by these rules.
    /// </summary>
    [Persistent("PaymentMethodSet"), DevExpress.Persistent.Base.DefaultClassOptions, DevExpress.Persistent.Base.NavigationItem("Reference data"), DevExpress.ExpressApp.DC.XafDisplayName("Payment method"), DevExpress.Persistent.Validation.RuleIsReferenced("IsRf.PaymentMethod.Customer", DevExpress.Persistent.Validation.DefaultContexts.Delete, typeof(Customer), "DefaultPaymentMethod", InvertResult = true, CriteriaEvaluationBehavior = DevExpress.Persistent.Validation.CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced."), DevExpress.Persistent.Validation.RuleIsReferenced("IsRf.PaymentMethod.Payment", DevExpress.Persistent.Validation.DefaultContexts.Delete, typeof(Payment), "PaymentMethod", InvertResult = true, CriteriaEvaluationBehavior = DevExpress.Persistent.Validation.CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced."), DevExpress.Persistent.Validation.RuleIsReferenced("IsRf.PaymentMethod.PaymentOut", DevExpress.Persistent.Validation.DefaultContexts.Delete, typeof(PaymentOut), "Account", InvertResult = true, CriteriaEvaluationBehavior = DevExpress.Persistent.Validation.CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class PaymentMethod : EntityBaseSpr {
        /// <summary>
        /// The three localized names are hidden from list, lookup and dashboard views, so they
        /// appear only in the detail view.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Name localized 1"), DevExpress.Persistent.Base.VisibleInListView(false), DevExpress.Persistent.Base.VisibleInLookupListView(false), DevExpress.Persistent.Base.VisibleInDashboards(false)]
        public string NameL1 {
            get => fNameL1;
            set => SetPropertyValue(nameof(NameL1), ref fNameL1, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Name localized 2"), DevExpress.Persistent.Base.VisibleInListView(false), DevExpress.Persistent.Base.VisibleInLookupListView(false), DevExpress.Persistent.Base.VisibleInDashboards(false)]
        public string NameL2 {
            get => fNameL2;
            set => SetPropertyValue(nameof(NameL2), ref fNameL2, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Name localized 3"), DevExpress.Persistent.Base.VisibleInListView(false), DevExpress.Persistent.Base.VisibleInLookupListView(false), DevExpress.Persistent.Base.VisibleInDashboards(false)]
        public string NameL3 {
            get => fNameL3;
            set => SetPropertyValue(nameof(NameL3), ref fNameL3, value);
        }

        [DevExpress.Xpo.Association]
        public Currency Currency {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        /// <summary>
        /// Size(4000) widens the column beyond the default so that full account details fit.
        /// </summary>
        [DevExpress.Xpo.Size(4000)]
        public string Details {
            get => fDetails;
            set => SetPropertyValue(nameof(Details), ref fDetails, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Notes"), DevExpress.Xpo.Size(200)]
        public string Notes {
            get => fNotes;
            set => SetPropertyValue(nameof(Notes), ref fNotes, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Is default"), DevExpress.Persistent.Base.ToolTip("Default payment method will be automatically applied in invoices created in this currency. When there are no default methods are defined for particular currency, all payment methods for that currency will be pre-selected in new invoices.")]
        public bool IsDefault {
            get => fIsDefault;
            set => SetPropertyValue(nameof(IsDefault), ref fIsDefault, value);
        }

        /// <summary>
        /// Archived and ArchiveNotes are plain stored values. The record and its links stay in
        /// place, so past payments keep pointing at an archived method.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Archived"), DevExpress.Persistent.Base.ToolTip("Archived methods won't be displayed in invoices for selection")]
        public bool Archived {
            get => fArchived;
            set => SetPropertyValue(nameof(Archived), ref fArchived, value);
        }

        [DevExpress.ExpressApp.DC.XafDisplayName("Archive notes"), DevExpress.Persistent.Base.VisibleInListView(false)]
        public string ArchiveNotes {
            get => fArchiveNotes;
            set => SetPropertyValue(nameof(ArchiveNotes), ref fArchiveNotes, value);
        }

        /// <summary>
        /// Each collection is the many side of an unnamed association and is loaded through
        /// GetCollection under its own property name. Browsable(false) hides each one so that it
        /// appears in no view.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<Customer> CustomerCollection => GetCollection<Customer>(nameof(CustomerCollection));
        [Association, Browsable(false)]
        public XPCollection<Payment> PaymentCollection => GetCollection<Payment>(nameof(PaymentCollection));
        [Association, Browsable(false)]
        public XPCollection<PaymentOut> PaymentOutCollection => GetCollection<PaymentOut>(nameof(PaymentOutCollection));
        [Association, Browsable(false)]
        public XPCollection<RegAccount> RegAccountCollection => GetCollection<RegAccount>(nameof(RegAccountCollection));
        public PaymentMethod(Session session) :
            base(session) {
        }

        private string fNameL1;
        private string fNameL2;
        private string fNameL3;
        private Currency fCurrency;
        private string fDetails;
        private string fNotes;
        private bool fIsDefault;
        private bool fArchived;
        private string fArchiveNotes;
    }
}
