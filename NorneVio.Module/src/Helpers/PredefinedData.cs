/*
 * The program's predefined reference records: four expense/income types, eight file types and the
 * EU region. Each has a fixed Id so code can recognise it whatever the user renamed it to. The
 * Get methods find the record in the given object space (new, unsaved objects included) and
 * create it with its fixed Id and default name when it is missing; the caller commits.
 */
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using System;
using System.Linq;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Each Get method returns the record of the given object space, so callers can link it to
    /// objects in that space; two spaces give two separate instances of the same record.
    /// </summary>
    public static class PredefinedData
    {
        #region Ids
        /// <summary>
        /// Records are found by these Ids and never by name, so changing an Id makes the Get
        /// methods stop finding the stored record and add a second one with the new Id.
        /// </summary>
        public static readonly Guid IdExpenseIncomeTranslationIncome = new Guid("e6c6ac2c-368d-4d9e-a0cd-3db9d4829ea4");
        public static readonly Guid IdExpenseIncomeTranslationExpense = new Guid("3f0ad286-67eb-4e99-83cf-350358f5463a");
        public static readonly Guid IdExpenseIncomeBankCharges = new Guid("204348cc-aa01-4fab-9dfd-2a7eefc44660");
        public static readonly Guid IdExpenseIncomeCurrencyDiff = new Guid("a545c729-4b56-47c6-b530-882224b0ecbc");

        /// <summary>
        /// The file types follow the same rule as the expense types.
        /// </summary>
        public static readonly Guid IdFileTypeInvoice = new Guid("d2365d44-aea5-4457-8dd0-4d704e16b9c5");
        public static readonly Guid IdFileTypeReferenceFile = new Guid("9fce7968-53dd-4f26-9438-e56977c2ed56");
        public static readonly Guid IdFileTypeTranslatableFile = new Guid("55fcabf2-99e6-4dfe-9f69-4a6ca814e8fa");
        public static readonly Guid IdFileTypeTranslatedFile = new Guid("905bfe68-7d12-4d9d-920e-96faf198503b");
        public static readonly Guid IdFileTypeGlossary = new Guid("52805266-c2db-4ab7-b059-e52986237cac");
        public static readonly Guid IdFileTypeCV = new Guid("bd756540-2b65-480c-9253-6191c12ebd91");
        public static readonly Guid IdFileTypePO = new Guid("db9ff3ec-e5fa-4664-a890-832dbeabb4b4");
        public static readonly Guid IdFileTypeProofreadFile = new Guid("3d625623-1e11-4e5d-9318-dc536740dacd");

        public static readonly Guid IdRegionEU = new Guid("52f2bada-e4f3-4b69-8c3c-1557511dd929");
        #endregion

        /// <summary>
        /// Names of the earning accounting methods by when the earning is booked. BeforeSending
        /// is the operation-based method: the earning and the contractor's cost are booked when
        /// the job or assignment is done, before any invoice is sent.
        /// </summary>
        public static class RegEarningAccountingMethod
        {
            /// <summary>
            /// An alias for a value of the enum, so code can test for the operation-based method by
            /// this name; a record holding EarningAccountingMethod.JobBased compares equal to it.
            /// </summary>
            public const EarningAccountingMethod BeforeSending = EarningAccountingMethod.JobBased;
        }

        #region Expense types
        public static ExpenseType GetExpenseTypeTranslationIncome(IObjectSpace os)
        {
            // Calling this twice before a commit returns the same object both times, because the
            // lookup also sees objects created but not yet saved.
            return GetOrCreateExpenseType(os, IdExpenseIncomeTranslationIncome, "Translation income");
        }

        public static ExpenseType GetExpenseTypeTranslationExpense(IObjectSpace os)
        {
            return GetOrCreateExpenseType(os, IdExpenseIncomeTranslationExpense, "Translation expense");
        }

        public static ExpenseType GetExpenseTypeBankCharges(IObjectSpace os)
        {
            return GetOrCreateExpenseType(os, IdExpenseIncomeBankCharges, "Bank charges");
        }

        public static ExpenseType GetExpenseTypeCurrencyDifference(IObjectSpace os)
        {
            return GetOrCreateExpenseType(os, IdExpenseIncomeCurrencyDiff, "Currency difference");
        }

        private static ExpenseType GetOrCreateExpenseType(IObjectSpace os, Guid id, string name)
        {
            // A null criteria reads all objects of the type, and true includes those changed or
            // created in this object space and not yet committed; the Id match is then done in
            // memory. If several records share the Id, the first one returned wins.
            ExpenseType item = os.GetObjects<ExpenseType>(null, true).FirstOrDefault(x => x.Id == id);
            if (item == null)
            {
                // The new object exists only in this object space until the caller commits it;
                // dropping the space without a commit discards it, and the next call creates it
                // again.
                item = os.CreateObject<ExpenseType>();
                item.Id = id;
                // The default name is set only when the record is created; an existing record
                // keeps whatever name it has, so a user's renaming survives later calls.
                item.Name = name;
            }
            return item;
        }
        #endregion

        #region File types
        public static FileType GetFileTypeInvoice(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeInvoice, "Invoice");
        }

        public static FileType GetFileTypeReferenceFile(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeReferenceFile, "Reference file");
        }

        public static FileType GetFileTypeTranslatableFile(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeTranslatableFile, "Translatable file");
        }

        public static FileType GetFileTypeTranslatedFile(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeTranslatedFile, "Translated file");
        }

        public static FileType GetFileTypeGlossary(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeGlossary, "Glossary");
        }

        public static FileType GetFileTypeCV(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeCV, "CV");
        }

        public static FileType GetFileTypePO(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypePO, "Purchase order");
        }

        public static FileType GetFileTypeProofreadFile(IObjectSpace os)
        {
            return GetOrCreateFileType(os, IdFileTypeProofreadFile, "Proofread file");
        }

        private static FileType GetOrCreateFileType(IObjectSpace os, Guid id, string name)
        {
            // The same find-or-create rule as GetOrCreateExpenseType, here for file types: unsaved
            // objects count, the first record with the Id wins, and a new one stays uncommitted.
            FileType item = os.GetObjects<FileType>(null, true).FirstOrDefault(x => x.Id == id);
            if (item == null)
            {
                item = os.CreateObject<FileType>();
                item.Id = id;
                item.Name = name;
            }
            return item;
        }
        #endregion

        #region Regions
        public static Region GetRegionEU(IObjectSpace os)
        {
            // The region is resolved inline with the same pattern, since it is the only predefined
            // region: all regions in the space, saved or not, are searched for the fixed Id.
            Region item = os.GetObjects<Region>(null, true).FirstOrDefault(x => x.Id == IdRegionEU);
            if (item == null)
            {
                item = os.CreateObject<Region>();
                item.Id = IdRegionEU;
                // "EU" is only the initial name of a newly created record; code recognises the
                // region by IdRegionEU, never by this text.
                item.Name = "EU";
            }
            return item;
        }
        #endregion
    }
}
