/*
 * Lists every kind of record the module recognises, split by caption prefix into reference data
 * and workspace documents, each with an XAF caption and icon. The numbers are set explicitly and
 * do not follow declaration order, so a member's place in the list says nothing about its stored
 * value. Workspace members reuse the icons of the matching DocumentType members, but the numbers
 * differ between the two enums, so converting one to the other by casting the integer gives the
 * wrong kind.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    /// <summary>
    /// Values 0 to 24 are all taken with no gaps, so a new kind takes 25. For example, Invoice is
    /// 15 here but 3 in DocumentType.
    /// </summary>
    public enum EntityType
    {
        #region All hard coded entity type
        [XafDisplayName("Reference data - Contractor")]
        [ImageName("spr.cat_contractor")]
        Contractor = 0,

        [XafDisplayName("Reference data - Currency")]
        [ImageName("Currency")]
        Currency = 1,

        [XafDisplayName("Reference data - Customer")]
        [ImageName("BO_Customer")]
        Customer = 2,

        [XafDisplayName("Reference data - Contact")]
        [ImageName("BO_Employee")]
        Contact = 3,

        [XafDisplayName("Reference data - Default price")]
        [ImageName("spr.cat_price")]
        DefaultPrice = 4,

        [XafDisplayName("Reference data - Language")]
        [ImageName("spr.cat_lang")]
        Language = 5,

        [XafDisplayName("Reference data - Language direction")]
        [ImageName("spr.cat_langcomb")]
        LanguageDirection = 6,

        [XafDisplayName("Reference data - Payment method")]
        [ImageName("spr.cat_payment")]
        PaymentMethod = 7,

        [XafDisplayName("Reference data - Tax")]
        [ImageName("spr.cat_tax")]
        Tax = 8,

        [XafDisplayName("Reference data - Unit")]
        [ImageName("spr.cat_unit")]
        Unit = 9,

        [XafDisplayName("Reference data - Work field")]
        [ImageName("spr.cat_field")]
        WorkField = 10,

        [XafDisplayName("Reference data - Work type")]
        [ImageName("spr.cat_worktype")]
        WorkType = 11,

        [XafDisplayName("Workspace - Credit note")]
        [ImageName("doc.Refund")]
        CreditNote = 12,

        [XafDisplayName("Workspace - Expense")]
        [ImageName("doc.doc_expense")]
        Expense = 13,

        [XafDisplayName("Workspace - Income")]
        [ImageName("doc.doc_income")]
        Income = 14,

        [XafDisplayName("Workspace - Invoice")]
        [ImageName("doc.BO_Invoice")]
        Invoice = 15,

        /// <summary>
        /// InvoiceDetail is 22 even though it sits between Invoice (15) and Payment (16), and it
        /// shares the invoice icon with its parent kind.
        /// </summary>
        [XafDisplayName("Workspace - Invoice row")]
        [ImageName("doc.BO_Invoice")]
        InvoiceDetail = 22,

        [XafDisplayName("Workspace - Payment incoming")]
        [ImageName("doc.doc_payment")]
        Payment = 16,

        [XafDisplayName("Workspace - Payment outgoing")]
        [ImageName("doc.doc_paymentout")]
        PaymentOut = 17,

        [XafDisplayName("Workspace - Translation assignment")]
        [ImageName("doc.assignment")]
        TranslationAssignment = 18,

        [XafDisplayName("Workspace - Translation job")]
        [ImageName("doc.job")]
        TranslationJob = 19,

        /// <summary>
        /// The task and receivable kinds, 21 and 24, share the job icon, so only their captions
        /// tell them apart in lists.
        /// </summary>
        [XafDisplayName("Workspace - Translation job task")]
        [ImageName("doc.job")]
        TranslationJobDetail = 21,

        [XafDisplayName("Workspace - Translation job receivable")]
        [ImageName("doc.job")]
        TranslationJobReceivable = 24,

        [XafDisplayName("Workspace - Translation project")]
        [ImageName("doc.project")]
        TranslationProject = 20,

        [XafDisplayName("Workspace - Quote")]
        [ImageName("BO_Quote")]
        Quote = 23
        #endregion

    }
}
