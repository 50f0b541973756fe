/*
 * Work type reference entry with three localized names, a default unit and notes, plus hidden
 * association collections for the kinds of record that use a work type. Sixteen delete-context
 * rules, one per referencing class and property, make XAF validation refuse deletion while any
 * price, rate, invoice line, job or assignment line, receivable, payable, quote item, task set
 * line, workflow line, import setting or user still points at it. Each collection is this side of
 * one such reference, so XPO can load the dependants from the work type.
 */
using System.ComponentModel;
using System.Drawing;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    // Each rule names the referencing class and the exact property holding the work type, and
    // InvertResult makes it fail when a reference is found. Names must match:
    // TranslationAssignmentDetail and TranslationJobDetail are checked through WorkingType, while
    // the others use WorkType. User is checked four times, once through DefaultWorkType and once
    // through each of three further properties, so a work type chosen in any of them blocks
    // deletion.
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [XafDisplayName("Work type")]
    [RuleIsReferenced("IsRef.WorkType.ContractorDefaultPrice", DefaultContexts.Delete,
        typeof(ContractorDefaultPrice), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.DefaultPrice", DefaultContexts.Delete,
        typeof(DefaultPrice), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.CustomerDefaultRate", DefaultContexts.Delete,
        typeof(CustomerDefaultRate), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.InvoiceDetail", DefaultContexts.Delete,
        typeof(Doc.InvoiceDetail), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.TranslationAssignmentDetail", DefaultContexts.Delete,
        typeof(Doc.TranslationAssignmentDetail), "WorkingType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.TranslationJobDetail", DefaultContexts.Delete,
        typeof(Doc.TranslationJobDetail), "WorkingType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.TranslationJobReceivable", DefaultContexts.Delete,
        typeof(Doc.TranslationJobReceivable), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.TranslationAssignmentPayable", DefaultContexts.Delete,
        typeof(Doc.TranslationAssignmentPayable), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.QuoteItem", DefaultContexts.Delete,
        typeof(Doc.QuoteItem), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.PredefinedTaskSetDetail", DefaultContexts.Delete,
        typeof(PredefinedTaskSetDetail), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.User", DefaultContexts.Delete,
        typeof(User), "DefaultWorkType", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.UserTranslation", DefaultContexts.Delete,
        typeof(User), "SDLGroupShareWorkTypeTranslation", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.UserReview", DefaultContexts.Delete,
        typeof(User), "SDLGroupShareWorkTypeReview", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.UserFinalisation", DefaultContexts.Delete,
        typeof(User), "SDLGroupShareWorkTypeFinalization", InvertResult = true)]
    [RuleIsReferenced("IsRef.WorkType.WorkflowDetail", DefaultContexts.Delete,
        typeof(WorkflowDetail), "WorkType", InvertResult = true)]
    [RuleIsReferenced("IsRf.WorkType.AnalysisImportSettings", DefaultContexts.Delete,
        typeof(AnalysisImportSettings), "WorkType", InvertResult = true)]
    public class WorkingType : EntityBaseSpr
    {
        public WorkingType(Session session) : base(session)
        {
        }

        [XafDisplayName("Name localized 1")]
        public string NameL1
        {
            get => fNameL1;
            set => SetPropertyValue(nameof(NameL1), ref fNameL1, value);
        }

        [XafDisplayName("Name localized 2")]
        public string NameL2
        {
            get => fNameL2;
            set => SetPropertyValue(nameof(NameL2), ref fNameL2, value);
        }

        // Hidden from list, lookup and dashboard views. Because it has no
        // VisibleInDetailView(false), it still appears in the detail view.
        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL3
        {
            get => fNameL3;
            set => SetPropertyValue(nameof(NameL3), ref fNameL3, value);
        }

        // Stored as a reference to a Unit. The Association attribute links it to the matching end
        // on Unit.
        [Association]
        [XafDisplayName("Default unit")]
        [ToolTip("Default unit used for this work type")]
        public Unit DefaultUnit
        {
            get => fDefaultUnit;
            set => SetPropertyValue(nameof(DefaultUnit), ref fDefaultUnit, value);
        }

        // Size(300) sets the stored length of Notes to 300 characters.
        [Size(300)] public string Notes
        {
            get => fNotes;
            set => SetPropertyValue(nameof(Notes), ref fNotes, value);
        }

        // NonPersistent means no column is created and the value is never saved or loaded. It
        // holds only what is assigned to this in-memory instance. It is shown only in lookup list
        // views, where a work type is being chosen.
        [NonPersistent]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(true)]
        [XafDisplayName("Default price")]
        public string DefaultPrice { get; set; }

        // Each hidden collection is the other end of a reference from the named class.
        // GetCollection returns an XPCollection that loads its members from the session when it is
        // read.
        [Association]
        [Browsable(false)]
        public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection =>
            GetCollection<ContractorDefaultPrice>(nameof(ContractorDefaultPriceCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<DefaultPrice> DefaultPriceCollection =>
            GetCollection<DefaultPrice>(nameof(DefaultPriceCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection =>
            GetCollection<CustomerDefaultRate>(nameof(CustomerDefaultRateCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Doc.InvoiceDetail> InvoiceDetailCollection =>
            GetCollection<Doc.InvoiceDetail>(nameof(InvoiceDetailCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Doc.TranslationAssignmentDetail> TranslationAssignmentDetailCollection =>
            GetCollection<Doc.TranslationAssignmentDetail>(nameof(TranslationAssignmentDetailCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Doc.TranslationJobDetail> TranslationJobDetailCollection =>
            GetCollection<Doc.TranslationJobDetail>(nameof(TranslationJobDetailCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Doc.TranslationJobReceivable> TranslationJobReceivableCollection =>
            GetCollection<Doc.TranslationJobReceivable>(nameof(TranslationJobReceivableCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Doc.TranslationAssignmentPayable> TranslationAssignmentPayableCollection =>
            GetCollection<Doc.TranslationAssignmentPayable>(nameof(TranslationAssignmentPayableCollection));

        // No delete rule on this class covers UnitWeight, so UnitWeight entries do not make delete
        // validation fail.
        [Association]
        [Browsable(false)]
        public XPCollection<UnitWeight> UnitWeightCollection => GetCollection<UnitWeight>(nameof(UnitWeightCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<Doc.QuoteItem> QuoteItemCollection =>
            GetCollection<Doc.QuoteItem>(nameof(QuoteItemCollection));

        // A single User collection pairs with one association on User, while the delete rules
        // above check four User properties.
        [Association]
        [Browsable(false)]
        public XPCollection<User> UserCollection => GetCollection<User>(nameof(UserCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<WorkflowDetail> WorkflowDetailCollection =>
            GetCollection<WorkflowDetail>(nameof(WorkflowDetailCollection));

        [Association]
        [Browsable(false)]
        public XPCollection<AnalysisImportSettings> AnalysisImportSettingsCollection =>
            GetCollection<AnalysisImportSettings>(nameof(AnalysisImportSettingsCollection));

        #region Variable

        // Backing fields are written only through SetPropertyValue, which raises change
        // notifications and marks the object as modified in its session.
        private string fNameL1;
        private string fNameL2;
        private string fNameL3;
        private Unit fDefaultUnit;
        private string fNotes;

        #endregion
    }
}
