/*
 * The top-level bundle: one ExportV3 object holds one list per record kind. The lists have no
 * initializers, so in a new instance every list is null until assigned, and a reader must handle
 * null as well as empty. The lists are independent. Links between records exist only through the
 * Guid ids inside them, so parents and children travel in separate lists and are matched by id.
 * Nothing here orders, deduplicates or validates the lists.
 */
namespace NorneVio.Module.Helpers.ExportImport
{
    using System.Collections.Generic;

    public class ExportV3
    {
        /// <summary>
        /// Each property follows the pattern ExportImport&lt;Kind&gt;Set holding
        /// List&lt;ExportImport&lt;Kind&gt;&gt;, with two exceptions noted where they occur.
        /// </summary>
        public List<ExportImportAppSetting> ExportImportAppSettingSet { get; set; }

        public List<ExportImportContractorPrice> ExportImportContractorPriceSet { get; set; }
        public List<ExportImportContractorLanguage> ExportImportContractorLanguageSet { get; set; }
        public List<ExportImportContractorPaymentMethod> ExportImportContractorPaymentMethodSet { get; set; }
        public List<ExportImportContractor> ExportImportContractorSet { get; set; }
        public List<ExportImportContractorMilestone> ExportImportContractorMilestoneSet { get; set; }
        public List<ExportImportContractorWorkField> ExportImportContractorWorkFieldSet { get; set; }

        public List<ExportImportCreditNote> ExportImportCreditNoteSet { get; set; }
        public List<ExportImportCurrencyRate> ExportImportCurrencyRateSet { get; set; }
        public List<ExportImportCurrency> ExportImportCurrencySet { get; set; }
        public List<ExportImportCustomerCategory> ExportImportCustomerCategorySet { get; set; }
        public List<ExportImportCustomerMilestone> ExportImportCustomerMilestoneSet { get; set; }
        public List<ExportImportCustomer> ExportImportCustomerSet { get; set; }

        public List<ExportImportCustomerDefaultPrice> ExportImportCustomerDefaultPriceSet { get; set; }

        public List<ExportImportDefaultPrice> ExportImportDefaultPriceSet { get; set; }
        public List<ExportImportEmployee> ExportImportEmployeeSet { get; set; }
        public List<ExportImportExpenseCategory> ExportImportExpenseCategorySet { get; set; }
        public List<ExportImportExpenseType> ExportImportExpenseTypeSet { get; set; }
        public List<ExportImportExpense> ExportImportExpenseSet { get; set; }

        /// <summary>
        /// Kit details reach kits and fuzzy types only through FuzzyTypeKitId and FuzzyTypeId, so
        /// all three lists are needed to rebuild a kit.
        /// </summary>
        public List<ExportImportFuzzyTypeKitDetail> ExportImportFuzzyTypeKitDetailSet { get; set; }
        public List<ExportImportFuzzyTypeKit> ExportImportFuzzyTypeKitSet { get; set; }
        public List<ExportImportFuzzyType> ExportImportFuzzyTypeSet { get; set; }

        public List<ExportImportIncomeOther> ExportImportIncomeOtherSet { get; set; }
        /// <summary>
        /// Invoice lines and headers sit in separate lists. Each ExportImportInvoiceDetail finds
        /// its header by matching its InvoiceId to an Id in ExportImportInvoiceSet.
        /// </summary>
        public List<ExportImportInvoiceDetail> ExportImportInvoiceDetailSet { get; set; }
        public List<ExportImportInvoice> ExportImportInvoiceSet { get; set; }
        public List<ExportImportInvoiceIn> ExportImportInvoiceInSet { get; set; }
        /// <summary>
        /// ExportImportInvoiceInDetail also names its header through a field called InvoiceId, the
        /// same name customer invoice lines use. The list a row sits in is what decides whether
        /// that id points into ExportImportInvoiceSet or ExportImportInvoiceInSet.
        /// </summary>
        public List<ExportImportInvoiceInDetail> ExportImportInvoiceInDetailSet { get; set; }
        /// <summary>
        /// Language combinations hold optional source and target language ids, which resolve
        /// against ExportImportLanguageSet.
        /// </summary>
        public List<ExportImportLanguageCombination> ExportImportLanguageCombinationSet { get; set; }
        public List<ExportImportLanguage> ExportImportLanguageSet { get; set; }
        public List<ExportImportMessageTemplate> ExportImportMessageTemplateSet { get; set; }

        /// <summary>
        /// ExportImportPaymentDetail rows join this list to ExportImportPaymentSet through
        /// PaymentId and, optionally, to ExportImportInvoiceSet through InvoiceId.
        /// </summary>
        public List<ExportImportPaymentDetail> ExportImportPaymentDetailSet { get; set; }
        public List<ExportImportPaymentMethod> ExportImportPaymentMethodSet { get; set; }
        /// <summary>
        /// Each payment-out detail points at ExportImportPaymentOutSet through PaymentOutId and may
        /// point at ExportImportInvoiceInSet through InvoiceInId.
        /// </summary>
        public List<ExportImportPaymentOutDetail> ExportImportPaymentOutDetailSet { get; set; }
        public List<ExportImportPaymentOut> ExportImportPaymentOutSet { get; set; }
        public List<ExportImportPayment> ExportImportPaymentSet { get; set; }
        public List<ExportImportPlannerException> ExportImportPlannerExceptionSet { get; set; }
        public List<ExportImportRegion> ExportImportRegionSet { get; set; }

        public List<ExportImportTax> ExportImportTaxSet { get; set; }
        public List<ExportImportTranslationAssignmentDetail> ExportImportTranslationAssignmentDetailSet { get; set; }
        public List<ExportImportTranslationAssignmentPayable> ExportImportTranslationAssignmentPayableSet { get; set; }
        public List<ExportImportTranslationAssignmentPick> ExportImportTranslationAssignmentPickSet { get; set; }
        public List<ExportImportTranslationAssignmentDependent> ExportImportTranslationAssignmentDependentSet { get; set; }
        public List<ExportImportTranslationAssignment> ExportImportTranslationAssignmentSet { get; set; }
        public List<ExportImportTranslationProject> ExportImportTranslationProjectSet { get; set; }
        public List<ExportImportTranslationJobDetail> ExportImportTranslationJobDetailSet { get; set; }
        public List<ExportImportTranslationJob> ExportImportTranslationJobSet { get; set; }
        public List<ExportImportTranslationJobSchedule> ExportImportTranslationJobScheduleSet { get; set; }
        public List<ExportImportTranslationJobReceivable> ExportImportTranslationJobReceivableSet { get; set; }

        public List<ExportImportUnit> ExportImportUnitSet { get; set; }
        public List<ExportImportUnitWeight> ExportImportUnitWeightSet { get; set; }

        public List<ExportImportWorkflow> ExportImportWorkflowSet { get; set; }
        public List<ExportImportWorkflowItem> ExportImportWorkflowItemSet { get; set; }
        public List<ExportImportQuote> ExportImportQuoteSet { get; set; }
        public List<ExportImportQuoteItem> ExportImportQuoteItemSet { get; set; }

        public List<ExportImportUser> ExportImportUserSet { get; set; }
        public List<ExportImportWorkFieldCategory> ExportImportWorkFieldCategorySet { get; set; }
        public List<ExportImportWorkField> ExportImportWorkFieldSet { get; set; }

        public List<ExportImportEmailAccount> ExportImportEmailAccountSet { get; set; }

        public List<ExportImportWorkingType> ExportImportWorkingTypeSet { get; set; }
        public List<ExportImportCountry> ExportImportCountrySet { get; set; }
        public List<ExportImportBlueboard> ExportImportBlueboardSet { get; set; }
        /// <summary>
        /// This property has the same name as its element type, which C# allows. It breaks the
        /// ...Set pattern, so it must be referred to by this exact name.
        /// </summary>
        public List<ExportImportPredefinedTaskSet> ExportImportPredefinedTaskSet { get; set; }
        /// <summary>
        /// Detail rows find their owning set through PredefinedTaskSetId, a non-nullable Guid.
        /// </summary>
        public List<ExportImportPredefinedTaskSetDetail> ExportImportPredefinedTaskSetDetailSet { get; set; }
        public List<ExportImportFavorite> ExportImportFavoriteSet { get; set; }
        public List<ExportImportDocumentMessage> ExportImportDocumentMessageSet { get; set; }
        public List<ExportImportChecklist> ExportImportChecklistSet { get; set; }
        public List<ExportImportChecklistItem> ExportImportChecklistItemSet { get; set; }
        public List<ExportImportDocumentChecklistItem> ExportImportDocumentChecklistItemSet { get; set; }

        public List<ExportImportAutomationRule> ExportImportAutomationRuleSet { get; set; }
        public List<ExportImportAutomationRuleFileType> ExportImportAutomationRuleFileTypeSet { get; set; }
        public List<ExportImportFileType> ExportImportFileTypeSet { get; set; }

        /// <summary>
        /// The name ExportImportAnalysisSettingsSet differs from its element type
        /// ExportImportAnalysisImportSettings, so neither can be derived from the other by the
        /// usual pattern.
        /// </summary>
        public List<ExportImportAnalysisImportSettings> ExportImportAnalysisSettingsSet { get; set; }
    }
}
