/*
 * Reads every stored business record through one XAF object space, turns each into a flat export
 * row and serializes the filled set to JSON with Json.NET. Each entity type gets its own list in
 * the ExportV3 set. A reference to another record is cut down to that record's Id (Oid for a
 * message author), so rows point to each other by key instead of nesting. A few child rows are
 * gathered inside their parent's loop and take the parent's Id from it. Enum values are stored as
 * integers. Serialization runs after the object space is disposed and works only on the export
 * rows.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Helpers.ExportImport
{
    /// <summary>
    /// Holds the export routine only. It declares no fields and its one method is static, so calls
    /// share no state and need no instance.
    /// </summary>
    public partial class ExportImportProcessor
    {
        #region Export
        /// <summary>
        /// Builds the whole export in one pass and returns it as a single JSON string, reading from
        /// the database and writing nothing back. Each list on the set is assigned just before its
        /// loop, so a table with no rows still appears as an empty list rather than null. Any
        /// exception thrown while a record is read or mapped escapes from the method, and no
        /// partial string is returned. One example is a reference that is read without a null guard
        /// but turns out to be null.
        /// </summary>
        public static string BeginExport(XafApplication application)
        {
            //setup export data
            var exportSet = new ExportV3();
            // One object space serves every query below, so all sections read through the same
            // session. Disposing it when the block ends releases the persistent objects, and the
            // export rows built from them stay behind.
            using (var os = application.CreateObjectSpace())
            {
                #region AnalysisImportSettings
                // Every settings record is exported without a filter. WorkType and
                // ConvertTargetUnit are optional links, so when either one is missing the row
                // carries a null id instead of causing an error.
                exportSet.ExportImportAnalysisSettingsSet = new List<ExportImportAnalysisImportSettings>();
                // ToList copies the result into a new list before the loop begins, so the loop
                // walks a fixed snapshot of the records. Every section below follows the same
                // pattern.
                foreach (var item in os.GetObjects<AnalysisImportSettings>().ToList())
                {
                    var importItem = new ExportImportAnalysisImportSettings();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.ImportType = item.ImportType;                    
                    importItem.WorkTypeId = item.WorkType?.Id;                       
                    // UnitType and ConvertBaseUnit are stored as their integer enum values. A
                    // saved export therefore keeps its meaning only while those enum members keep
                    // their numbers, and reordering the enum would change how an old file reads.
                    importItem.UnitType = (int)item.UnitType;
                    importItem.ConvertToAnotherUnit = item.ConvertToAnotherUnit;
                    importItem.ConvertTargetUnitId = item.ConvertTargetUnit?.Id;
                    importItem.ConvertBaseUnit = (int)item.ConvertBaseUnit;
                    // The target unit, base unit and dividend are copied whatever the
                    // ConvertToAnotherUnit flag says. A record with conversion turned off still
                    // carries whatever conversion values it holds.
                    importItem.ConvertDividend = item.ConvertDividend;


                    exportSet.ExportImportAnalysisSettingsSet.Add(importItem);
                }
                #endregion AnalysisImportSettings
                #region AppSettings
                // All five typed value slots (bool, date, decimal, int and string) are copied for
                // each setting, whichever slot it actually uses. No slot is chosen here, so the
                // row mirrors the whole stored record.
                exportSet.ExportImportAppSettingSet = new List<ExportImportAppSetting>();
                foreach (var item in os.GetObjects<AppSetting>().ToList())
                {
                    var importItem = new ExportImportAppSetting();
                    importItem.Id = item.Id;
                    // The export field is named ParName while the source property is
                    // ParameterName. This assignment is the only place in the export where the two
                    // names are linked.
                    importItem.ParName = item.ParameterName;
                    importItem.ValueBool = item.ValueBool;
                    importItem.ValueDate = item.ValueDate;
                    importItem.ValueDecimal = item.ValueDecimal;
                    importItem.ValueInt = item.ValueInt;
                    importItem.ValueString = item.ValueString;


                    exportSet.ExportImportAppSettingSet.Add(importItem);
                }
                #endregion AppSettings
                #region AutomationRule
                // Both lists are created before the rule loop because file-type rows are added
                // inside it. If the child list were created inside the loop, it would be reset for
                // each rule and only the last rule's file types would remain.
                exportSet.ExportImportAutomationRuleSet = new List<ExportImportAutomationRule>();
                exportSet.ExportImportAutomationRuleFileTypeSet = new List<ExportImportAutomationRuleFileType>();
                foreach (var item in os.GetObjects<AutomationRule>().ToList())
                {
                    var importItem = new ExportImportAutomationRule();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    // The MessageTemplate and EmailAccount export fields hold the ids of the
                    // linked template and mail account, not the objects themselves. The account
                    // comes from the MailAccount property, so the export field and the source
                    // property have different names.
                    importItem.MessageTemplate = item.MessageTemplate?.Id;
                    importItem.MessageSubject = item.MessageSubject;
                    importItem.EmailAccount = item.MailAccount?.Id;
                    // RuleBehavior is written as its integer value, which follows the same
                    // enum-numbering rule as the analysis settings above.
                    importItem.RuleBehavior = (int)item.RuleBehavior;
                    

                    exportSet.ExportImportAutomationRuleSet.Add(importItem);
                    #region RuleFileTypes
                    // File types are reached only through each rule's collection, so a file-type
                    // record that belongs to no exported rule is never written. For example, a
                    // rule with Id 7 that owns two file types produces two rows, each with
                    // AutomationRuleId 7.
                    foreach (var item1 in item.AutomationRuleFileTypeCollection)
                    {
                        var importItem1 = new ExportImportAutomationRuleFileType();
                        importItem1.Id = item1.Id;
                        // The parent id comes from the outer loop variable rather than from the
                        // child object, so it always matches the rule currently being walked.
                        importItem1.AutomationRuleId = item.Id;
                        importItem1.FileTypeId = item1.FileType?.Id;
                        // The child's Source enum is stored as an integer under the name
                        // FileTypeSource. The FileType link is optional and becomes a null id when
                        // it is missing.
                        importItem1.FileTypeSource = (int)item1.Source;

                        exportSet.ExportImportAutomationRuleFileTypeSet.Add(importItem1);

                    }
                    #endregion RuleFileTypes
                }
                #endregion AutomationRule
                #region ContractorPrice
                // Records of type ContractorDefaultPrice land in the contractor price list. Rows
                // without a contractor are skipped silently rather than exported with a null
                // ContractorId. Contractor languages, payment methods and milestones below follow
                // the same rule.
                exportSet.ExportImportContractorPriceSet = new List<ExportImportContractorPrice>();
                foreach (var item in os.GetObjects<ContractorDefaultPrice>().ToList())
                {
                    // This guard is what lets Contractor.Id be read directly below. Every other
                    // link in the row uses the null-conditional form and may come out as null.
                    if (item.Contractor != null)
                    {
                        var importItem = new ExportImportContractorPrice();

                        importItem.WorkTypeId = item.WorkType?.Id;

                        importItem.ContractorId = item.Contractor.Id;
                        importItem.Id = item.Id;
                        importItem.CurrencyId = item.Currency?.Id;
                        importItem.DateActive = item.DateActive;
                        importItem.FuzzyTypeId = item.FuzzyType?.Id;
                        importItem.LanguageId = item.LanguageCombination?.Id;
                        // RateValue is exported under the name Rate. Together with DateActive, the
                        // language combination, work type, unit, fuzzy type and work-field
                        // category ids, it makes one dated rate line for one contractor.
                        importItem.Rate = item.RateValue;
                        importItem.UnitId = item.Unit?.Id;
                        importItem.WorkFieldCategoryId = item.WorkFieldCategory?.Id;

                        exportSet.ExportImportContractorPriceSet.Add(importItem);
                    }
                }
                #endregion ContractorPrice
                #region ContractorLanguage
                exportSet.ExportImportContractorLanguageSet = new List<ExportImportContractorLanguage>();
                // The Where runs on the fetched objects and drops any row that lacks either a
                // contractor or a language, which is why both are read without a null guard below.
                // For example, of three rows where one has no language, two are exported.
                foreach (var item in os.GetObjects<ContractorLanguage>().Where(x => x.Contractor != null && x.Language != null).ToList())
                {
                    var importItem = new ExportImportContractorLanguage();
                    importItem.Id = item.Id;
                    importItem.ContractorId = item.Contractor.Id;
                    importItem.LanguageId = item.Language.Id;
                    // Fluency is copied as a plain value next to the two keys, so each row records
                    // one contractor's level in one language.
                    importItem.Fluency = item.Fluency;

                    exportSet.ExportImportContractorLanguageSet.Add(importItem);
                }
                #endregion ContractorLanguage
                #region ContractorPaymentMethod
                exportSet.ExportImportContractorPaymentMethodSet = new List<ExportImportContractorPaymentMethod>();
                // Only payment methods that belong to a contractor pass the filter. Their currency
                // stays optional and becomes a null id when it is missing.
                foreach (var item in os.GetObjects<ContractorPaymentMethod>().Where(x => x.Contractor != null).ToList())
                {
                    var importItem = new ExportImportContractorPaymentMethod();
                    importItem.Id = item.Id;
                    importItem.ContractorId = item.Contractor.Id;
                    importItem.Name = item.Name;
                    importItem.Details = item.Details;
                    importItem.CurrencyId = item.Currency?.Id; ;
                    exportSet.ExportImportContractorPaymentMethodSet.Add(importItem);
                }
                #endregion ContractorPaymentMethod
                #region Contractor
                // Contractors are exported without a filter. Every reference (country, default
                // currency, fuzzy type set, unit, native language, three taxes and analysis
                // settings) goes through the null-conditional form, so a contractor with none of
                // them set still produces a row, with null ids.
                exportSet.ExportImportContractorSet = new List<ExportImportContractor>();
                foreach (var item in os.GetObjects<Contractor>().ToList())
                {
                    var importItem = new ExportImportContractor();
                    importItem.Id = item.Id;
                    importItem.Address = item.Address;
                    importItem.Name = item.Name;
                    importItem.Address2 = item.Address2;
                    importItem.Birthday = item.Birthday;
                    importItem.City = item.City;
                    importItem.CompanyName = item.CompanyName;
                    // ContractorType, DefaultInvoiceDueDateType and EmploymentStatus are all
                    // stored as integers, so the enum-numbering rule applies to all three.
                    importItem.ContractorType = (int)item.ContractorType;
                    // The source property CountryRef is a reference, and only its id goes into
                    // CountryId. The user section below, by contrast, copies a plain Country
                    // value.
                    importItem.CountryId = item.CountryRef?.Id;
                    importItem.DateAdded = item.DateAdded;
                    importItem.Email = item.Email;
                    importItem.Email2 = item.Email2;
                    importItem.LastName = item.LastName;
                    importItem.Notes = item.Notes;
                    importItem.Phone = item.Phone;
                    importItem.Photo = item.Photo;
                    importItem.Skype = item.Skype;
                    importItem.State = item.State;
                    importItem.VAT = item.VAT;
                    importItem.Web = item.Web;
                    importItem.WebFacebook = item.WebFacebook;
                    importItem.WebLinkedIn = item.WebLinkedIn;
                    importItem.WebProz = item.WebProz;
                    importItem.WebTransCafe = item.WebTransCafe;
                    importItem.WebTwitter = item.WebTwitter;
                    importItem.Zip = item.Zip;
                    importItem.DefaultCurrencyId = item.DefaultCurrency?.Id;
                    // The source names DefaultInvoiceDueDateDays and DefaultInvoiceDueDateType are
                    // shortened to DefInvoiceDueDate… in the export row. The customer section uses
                    // the same short names.
                    importItem.DefInvoiceDueDateDays = item.DefaultInvoiceDueDateDays;
                    importItem.DefInvoiceDueDateType = (int)item.DefaultInvoiceDueDateType;

                    importItem.MemsourceId = item.MemsourceId;
                    importItem.DefaultFuzzyTypeSetId = item.DefaultFuzzyTypeSet?.Id;
                    importItem.DefaultUnitId = item.DefaultUnit?.Id;
                    importItem.NativeLanguageId = item.NativeLanguage?.Id;

                    importItem.EmploymentStatus = (int)item.EmploymentStatus;
                    importItem.Title = item.Title;
                    importItem.ServicesProvided = item.ServicesProvided;
                    importItem.Fax = item.Fax;
                    importItem.Phone2 = item.Phone2;
                    // The export fields DefaultTax1, DefaultTax2 and DefaultTax3 hold tax ids even
                    // though they have no Id suffix, unlike most reference fields in this row.
                    importItem.DefaultTax1 = item.DefaultTax1?.Id;
                    importItem.DefaultTax2 = item.DefaultTax2?.Id;
                    importItem.DefaultTax3 = item.DefaultTax3?.Id;
                    importItem.StudioName = item.StudioName;
                    importItem.OtherMessagingAppId1 = item.OtherMessagingAppId1;
                    importItem.OtherMessagingAppId2 = item.OtherMessagingAppId2;
                    importItem.DefaultPOTemplate = item.DefaultPOTemplate;
                    // This id points into the analysis settings list built at the top of the
                    // method, so a contractor's default import profile can be matched by key.
                    importItem.DefaultAnalysisImportSettingsId = item.DefaultAnalysisImportSettings?.Id;


                    exportSet.ExportImportContractorSet.Add(importItem);
                }
                #endregion Contractor
                #region ContractorWorkField
                // Only WorkField is checked before use. Contractor is read directly, so every
                // work-field row is expected to belong to a contractor, and the check drops only
                // rows without a work field.
                exportSet.ExportImportContractorWorkFieldSet = new List<ExportImportContractorWorkField>();
                foreach (var item in os.GetObjects<ContractorWorkField>().ToList())
                {
                    if (item.WorkField != null)
                    {
                        var importItem = new ExportImportContractorWorkField();
                        importItem.Id = item.Id;
                        importItem.ContractorId = item.Contractor.Id;
                        // WorkFieldId points into the work-field list exported near the end of the
                        // method. The list order does not matter because rows refer to each other
                        // by id only.
                        importItem.WorkFieldId = item.WorkField.Id;


                        exportSet.ExportImportContractorWorkFieldSet.Add(importItem);
                    }
                }
                #endregion ContactorWorkField
                #region ContractorMilestone
                exportSet.ExportImportContractorMilestoneSet = new List<ExportImportContractorMilestone>();
                // Milestones without a contractor are filtered out before the loop, which is why
                // Contractor.Id is read directly here.
                foreach (var item in os.GetObjects<ContractorMilestone>().Where(x => x.Contractor != null).ToList())
                {
                    var importItem = new ExportImportContractorMilestone();
                    importItem.Id = item.Id;
                    importItem.ContractorId = item.Contractor.Id;
                    importItem.Comments = item.Comments;
                    importItem.MDate = item.MDate;
                    importItem.Subject = item.Subject;
                    // MDate, AlarmTime, IsPostponed and Results are copied as they are, so a
                    // postponed milestone keeps both its date and its alarm time.
                    importItem.AlarmTime = item.AlarmTime;
                    importItem.IsPostponed = item.IsPostponed;
                    importItem.Results = item.Results;


                    exportSet.ExportImportContractorMilestoneSet.Add(importItem);
                }
                #endregion ContractorMilestone
                #region CreditNote
                // Customer is read without a null guard, so every credit note is expected to have
                // a customer. The currency and the linked invoice are optional and may be exported
                // as null ids.
                exportSet.ExportImportCreditNoteSet = new List<ExportImportCreditNote>();
                foreach (var item in os.GetObjects<CreditNote>().ToList())
                {
                    var importItem = new ExportImportCreditNote();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.CustomerId = item.Customer.Id;
                    // Amount and AmountBase are both copied as they are read. No amount is
                    // recalculated during export.
                    importItem.Amount = item.Amount;
                    importItem.AmountBase = item.AmountBase;
                    importItem.Date = item.Date;
                    importItem.DocNum = item.DocNum;
                    importItem.InvoiceId = item.Invoice?.Id;

                    exportSet.ExportImportCreditNoteSet.Add(importItem);
                }
                #endregion CreditNote
                #region Checklist
                exportSet.ExportImportChecklistSet = new List<ExportImportChecklist>();
                // The item list is created beside the checklist list because items are collected
                // inside the checklist loop, in the same parent-and-child pattern used for
                // automation rules.
                exportSet.ExportImportChecklistItemSet = new List<ExportImportChecklistItem>();
                foreach (var item in os.GetObjects<Checklist>().ToList())
                {
                    var importItem = new ExportImportChecklist();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;

                    exportSet.ExportImportChecklistSet.Add(importItem);

                    // Items are reached only through their checklist's collection, and each one
                    // gets ChecklistId from the outer loop. A checklist with Id 3 and four items
                    // therefore produces one checklist row and four item rows, each with
                    // ChecklistId 3.
                    foreach (var item1 in item.ChecklistItemCollection)
                    {
                        var importItem1 = new ExportImportChecklistItem();
                        importItem1.Id = item1.Id;
                        // Priority is stored as an integer, as is the Priority of the document
                        // checklist items below.
                        importItem1.Priority = (int)item1.Priority;
                        importItem1.Contents = item1.Contents;
                        importItem1.ChecklistId = item.Id;

                        exportSet.ExportImportChecklistItemSet.Add(importItem1);
                    }
                }
                #endregion Checklist
                #region CurrencyRate
                exportSet.ExportImportCurrencyRateSet = new List<ExportImportCurrencyRate>();
                // Currency is read directly, so every rate is expected to belong to a currency.
                // Rate and Date are copied together, and each row is one dated value for one
                // currency.
                foreach (var item in os.GetObjects<CurrencyRate>().ToList())
                {
                    var importItem = new ExportImportCurrencyRate();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency.Id;
                    importItem.Rate = item.Rate;
                    importItem.Date = item.Date;

                    exportSet.ExportImportCurrencyRateSet.Add(importItem);
                }
                #endregion CurrencyRate
                #region Country
                exportSet.ExportImportCountrySet = new List<ExportImportCountry>();
                // The lists do not follow dependency order: countries come before regions, and
                // rates come before currencies. This works because rows hold only ids and nothing
                // here looks up a referenced row in the set.
                foreach (var item in os.GetObjects<Country>().ToList())
                {
                    var importItem = new ExportImportCountry();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    // NameL1 to NameL3 are three extra name variants copied beside Name.
                    // Currencies, categories, languages, taxes, units and work types repeat the
                    // same four-name pattern.
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.Code = item.Code;
                    importItem.RegionId = item.Region?.Id;

                    exportSet.ExportImportCountrySet.Add(importItem);
                }
                #endregion Country
                #region Currency
                exportSet.ExportImportCurrencySet = new List<ExportImportCurrency>();
                foreach (var item in os.GetObjects<Currency>().ToList())
                {
                    var importItem = new ExportImportCurrency();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    // Symbol is copied as text. Other sections refer to a currency only through a
                    // CurrencyId field that holds this row's Id.
                    importItem.Symbol = item.Symbol;

                    exportSet.ExportImportCurrencySet.Add(importItem);
                }
                #endregion Currency
                #region CustomerCategory
                exportSet.ExportImportCustomerCategorySet = new List<ExportImportCustomerCategory>();
                // Customer categories are exported without a filter. Customer rows refer to them
                // through CategoryId, which is null when a customer has no category.
                foreach (var item in os.GetObjects<CustomerCategory>().ToList())
                {
                    var importItem = new ExportImportCustomerCategory();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;

                    exportSet.ExportImportCustomerCategorySet.Add(importItem);
                }
                #endregion CustomerCategory
                #region CustomerMilestone
                exportSet.ExportImportCustomerMilestoneSet = new List<ExportImportCustomerMilestone>();
                // Milestones without a customer are skipped. ContactPerson stays optional, so a
                // milestone with no contact gets a null ContactPersonId.
                foreach (var item in os.GetObjects<CustomerMilestone>().Where(x => x.Customer != null).ToList())
                {
                    var importItem = new ExportImportCustomerMilestone();
                    importItem.Id = item.Id;
                    importItem.CustomerId = item.Customer.Id;
                    importItem.Comments = item.Comments;
                    importItem.MDate = item.MDate;
                    importItem.Subject = item.Subject;
                    importItem.AlarmTime = item.AlarmTime;
                    importItem.ContactPersonId = item.ContactPerson?.Id;
                    importItem.IsPostponed = item.IsPostponed;
                    importItem.Results = item.Results;

                    exportSet.ExportImportCustomerMilestoneSet.Add(importItem);
                }
                #endregion CustomerMilestone
                #region Customer
                exportSet.ExportImportCustomerSet = new List<ExportImportCustomer>();
                // Customers are exported without a filter, and every reference in the row uses the
                // null-conditional form. A customer with only a name still produces a full row,
                // with its ids left null.
                foreach (var item in os.GetObjects<Customer>().ToList())
                {
                    var importItem = new ExportImportCustomer();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.Address = item.Address;
                    importItem.Phone = item.Phone;
                    importItem.VAT = item.VAT;
                    importItem.FirstContact = item.FirstContact;
                    importItem.BlueBoardId = item.BlueBoardId;
                    // The export field BlueboardFeedbackLeft differs in case from the source
                    // property BlueBoardFeedbackLeft. BlueBoardId itself is copied as a plain
                    // value, not taken from a reference.
                    importItem.BlueboardFeedbackLeft = item.BlueBoardFeedbackLeft;
                    importItem.CategoryId = item.Category?.Id;
                    importItem.Code = item.Code;
                    importItem.DefInvoiceDueDateDays = item.DefaultInvoiceDueDateDays;
                    // The due-date type is stored as an integer. It is paired with the days value
                    // copied on the line above.
                    importItem.DefInvoiceDueDateType = (int)item.DefaultInvoiceDueDateType;
                    importItem.DefaultCurrencyId = item.DefaultCurrency?.Id;
                    importItem.DefaultFuzzyTypeSetId = item.DefaultFuzzyTypeSet?.Id;
                    importItem.DefaultInvoiceTemplate = item.DefaultInvoiceTemplate;
                    importItem.DefaultPaymentMethodId = item.DefaultPaymentMethod?.Id;
                    importItem.DefaultTax1Id = item.DefaultTax1?.Id;
                    importItem.DefaultTax2Id = item.DefaultTax2?.Id;
                    importItem.DefaultTax3Id = item.DefaultTax3?.Id;
                    importItem.Fax = item.Fax;
                    importItem.InvoicingAmount = item.InvoicingAmount;
                    importItem.InvoicingDetails = item.InvoicingDetails;
                    importItem.Logo = item.Logo;
                    importItem.MinCharge = item.MinCharge;
                    importItem.NameShort = item.NameShort;
                    // ParentCustomerId can point to another row in this same list, so customers
                    // form a tree linked by id. The export keeps the link as a key and does not
                    // place parents before their children.
                    importItem.ParentCustomerId = item.ParentCustomer?.Id;
                    importItem.Round = item.Round;
                    importItem.StandardTerm = item.StandardTerm;
                    importItem.SupplierCode = item.SupplierCode;
                    importItem.TaxNumber = item.TaxNumber;
                    importItem.WebPortal = item.WebPortal;
                    importItem.WebPortalLogin = item.WebPortalLogin;
                    // Web portal fields are copied as they are read from the customer, alongside
                    // the other contact details.
                    importItem.WebPortalPassword = item.WebPortalPassword;
                    // The source property HideFromQuickJobCreation is written under the shorter
                    // export name HideQuickJobCreation.
                    importItem.HideQuickJobCreation = item.HideFromQuickJobCreation;
                    importItem.CountryId = item.CountryRef?.Id;
                    importItem.Zip = item.Zip;
                    importItem.State = item.State;
                    importItem.City = item.City;
                    importItem.House = item.House;
                    importItem.Street = item.Street;
                    importItem.DefaultLanguage = item.DefaultLanguage;
                    // StudioId is copied as a plain value, while DefaultAnalysisImportSettingsId
                    // on the next line is taken from a reference and may be null.
                    importItem.StudioId = item.StudioId;
                    importItem.DefaultAnalysisImportSettingsId = item.DefaultAnalysisImportSettings?.Id;

                    exportSet.ExportImportCustomerSet.Add(importItem);
                }
                #endregion Customer
                #region CustomerDefaultPrice
                exportSet.ExportImportCustomerDefaultPriceSet = new List<ExportImportCustomerDefaultPrice>();
                // Customer rates come from CustomerDefaultRate records and go into the customer
                // price list. Unlike the contractor prices, there is no filter here, and Customer
                // is read directly at the line below, so every such rate is expected to have a
                // customer.
                foreach (var item in os.GetObjects<CustomerDefaultRate>().ToList())
                {
                    var importItem = new ExportImportCustomerDefaultPrice();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.WorkTypeId = item.WorkType?.Id;
                    importItem.Rate = item.RateValue;
                    importItem.LanguageId = item.LanguageCombination?.Id;
                    importItem.CustomerId = item.Customer.Id;
                    importItem.FuzzyTypeId = item.FuzzyType?.Id;
                    importItem.DateActive = item.DateActive;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.WorkFieldCategoryId = item.WorkFieldCategory?.Id;

                    exportSet.ExportImportCustomerDefaultPriceSet.Add(importItem);
                }
                #endregion CustomerDefaultPrice
                #region DefaultPrice
                exportSet.ExportImportDefaultPriceSet = new List<ExportImportDefaultPrice>();
                // General rates have the same shape as customer and contractor rates but no owner
                // field. Every link is optional, so a rate set only by value and date still
                // exports.
                foreach (var item in os.GetObjects<DefaultPrice>().ToList())
                {
                    var importItem = new ExportImportDefaultPrice();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.WorkTypeId = item.WorkType?.Id;
                    importItem.Rate = item.RateValue;
                    importItem.LanguageId = item.LanguageCombination?.Id;
                    importItem.FuzzyTypeId = item.FuzzyType?.Id;
                    importItem.DateActive = item.DateActive;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.WorkFieldCategoryId = item.WorkFieldCategory?.Id;

                    exportSet.ExportImportDefaultPriceSet.Add(importItem);
                }
                #endregion DefaultPrice
                #region DocumentChecklistItem
                exportSet.ExportImportDocumentChecklistItemSet = new List<ExportImportDocumentChecklistItem>();
                // A document checklist item can hang off a project, a job or an assignment. Each
                // guarded assignment fills its id only when that link is set, so the other id
                // fields keep whatever default the export row gives them.
                foreach (var item in os.GetObjects<DocumentChecklistItem>().ToList())
                {
                    var importItem = new ExportImportDocumentChecklistItem();
                    importItem.Id = item.Id;
                    importItem.Priority = (int)item.Priority;
                    importItem.Contents = item.Contents;

                    // These if statements skip the assignment entirely when a link is missing,
                    // where the ?. form used elsewhere writes null. An item attached only to a job
                    // therefore sets JobId alone.
                    if (item.TranslationProject != null) importItem.ProjectId = item.TranslationProject.Id;
                    if (item.TranslationJob != null) importItem.JobId = item.TranslationJob.Id;
                    if (item.TranslationAssignment != null) importItem.AssignmentId = item.TranslationAssignment.Id;

                    importItem.Completed = item.Completed;

                    exportSet.ExportImportDocumentChecklistItemSet.Add(importItem);
                }
                #endregion DocumentChecklistItem
                #region DocumentMessage
                exportSet.ExportImportDocumentMessageSet = new List<ExportImportDocumentMessage>();
                // A message can belong to a job, a project or a quote, and each link is optional,
                // so the row may carry any combination of those three ids.
                foreach (var item in os.GetObjects<DocumentMessage>().ToList())
                {
                    var importItem = new ExportImportDocumentMessage();
                    importItem.Id = item.Id;
                    importItem.Date = item.Date;
                    importItem.Message = item.Message;
                    // The author is keyed by its Oid, not an Id. AuthorId therefore holds that
                    // type's own key, which is separate from the Id values used by every other
                    // reference in the export.
                    importItem.AuthorId = item.Author?.Oid;
                    importItem.JobId = item.TranslationJob?.Id;
                    importItem.ProjectId = item.TranslationProject?.Id;
                    importItem.QuoteId = item.Quote?.Id;

                    exportSet.ExportImportDocumentMessageSet.Add(importItem);
                }
                #endregion DocumentMessage
                #region Employee
                exportSet.ExportImportEmployeeSet = new List<ExportImportEmployee>();
                // Employees are exported without a filter, and Customer is optional, so a contact
                // with no company still produces a row with a null CustomerId.
                foreach (var item in os.GetObjects<Employee>().ToList())
                {
                    var importItem = new ExportImportEmployee();
                    importItem.Id = item.Id;
                    // The source property FirstName goes into the export field Name, while
                    // LastName keeps its own name.
                    importItem.Name = item.FirstName;
                    importItem.LastName = item.LastName;
                    importItem.CustomerId = item.Customer?.Id;
                    importItem.Phone = item.Phone;
                    importItem.Notes = item.Notes;
                    importItem.Email = item.Email;
                    importItem.EmailAlternative = item.EmailAlternative;
                    importItem.Photo = item.Photo;
                    importItem.Title = item.Title;
                    importItem.Skype = item.Skype;
                    importItem.OtherMessagingAppId1 = item.OtherMessagingAppId1;
                    importItem.OtherMessagingAppId2 = item.OtherMessagingAppId2;

                    exportSet.ExportImportEmployeeSet.Add(importItem);
                }
                #endregion Employee
                #region ExpenseCategory
                exportSet.ExportImportExpenseCategorySet = new List<ExportImportExpenseCategory>();
                // Expense categories are name-only rows. Expense types below point to them through
                // CategoryId.
                foreach (var item in os.GetObjects<ExpenseCategory>().ToList())
                {
                    var importItem = new ExportImportExpenseCategory();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;

                    exportSet.ExportImportExpenseCategorySet.Add(importItem);
                }
                #endregion ExpenseCategory
                #region ExpenseType
                exportSet.ExportImportExpenseTypeSet = new List<ExportImportExpenseType>();
                // CategoryId is optional, so an uncategorised expense type exports with a null
                // category.
                foreach (var item in os.GetObjects<ExpenseType>().ToList())
                {
                    var importItem = new ExportImportExpenseType();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.CategoryId = item.Category?.Id;

                    exportSet.ExportImportExpenseTypeSet.Add(importItem);
                }
                #endregion ExpenseType
                #region Expense
                exportSet.ExportImportExpenseSet = new List<ExportImportExpense>();
                // Expenses are exported without a filter. The project, job, tax and expense type
                // links are all optional and may be null ids.
                foreach (var item in os.GetObjects<Expense>().ToList())
                {
                    var importItem = new ExportImportExpense();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Date = item.Date;
                    importItem.DocNum = item.DocNum;
                    importItem.Amount = item.Amount;
                    importItem.AmountBase = item.AmountBase;
                    importItem.Distribution = item.Distribution;
                    importItem.ExpenseTypeId = item.ExpenseType?.Id;
                    importItem.Payee = item.Payee;
                    // The net, tax and gross amounts are copied separately. The export does not
                    // check that AmountNet plus AmountTax equals Amount; for example, 100 net and
                    // 20 tax are written as they are, whatever Amount holds.
                    importItem.AmountNet = item.AmountNet;
                    importItem.AmountTax = item.AmountTax;
                    importItem.TaxId = item.Tax?.Id;
                    importItem.ProjectId = item.TranslationProject?.Id;
                    importItem.JobId = item.TranslationJob?.Id;

                    exportSet.ExportImportExpenseSet.Add(importItem);
                }
                #endregion Expense
                #region Favorite
                exportSet.ExportImportFavoriteSet = new List<ExportImportFavorite>();
                // FavoriteItem records have no references to other records, so every field,
                // including ShortcutObjectKey, is copied as a plain value.
                foreach (var item in os.GetObjects<FavoriteItem>().ToList())
                {
                    var importItem = new ExportImportFavorite();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.Image = item.Image;
                    importItem.Category = item.Category;
                    importItem.ShortcutObjectKey = item.ShortcutObjectKey;
                    importItem.Shortcut = item.Shortcut;
                    importItem.Comment = item.Comment;

                    exportSet.ExportImportFavoriteSet.Add(importItem);
                }
                #endregion Favorite
                #region FileType
                exportSet.ExportImportFileTypeSet = new List<ExportImportFileType>();
                // File types are name-only rows. Automation rule file-type rows point to them
                // through FileTypeId.
                foreach (var item in os.GetObjects<FileType>().ToList())
                {
                    var importItem = new ExportImportFileType();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;

                    exportSet.ExportImportFileTypeSet.Add(importItem);
                }
                #endregion FileType
                #region FuzzyTypeKitDetail
                exportSet.ExportImportFuzzyTypeKitDetailSet = new List<ExportImportFuzzyTypeKitDetail>();
                // The filter guards only FuzzyType, and FuzzyTypeKit is read directly, so every
                // detail is expected to belong to a kit. For example, a kit with three details,
                // one of which has no fuzzy type, exports two detail rows, both carrying the kit's
                // id.
                foreach (var item in os.GetObjects<FuzzyTypeKitDetail>().Where(x => x.FuzzyType != null).ToList())
                {
                    var importItem = new ExportImportFuzzyTypeKitDetail();
                    importItem.Id = item.Id;
                    // Factor is the only value field. The two ids tie it to one fuzzy type inside
                    // one kit.
                    importItem.Factor = item.Factor;
                    importItem.FuzzyTypeId = item.FuzzyType.Id;
                    importItem.FuzzyTypeKitId = item.FuzzyTypeKit.Id;

                    exportSet.ExportImportFuzzyTypeKitDetailSet.Add(importItem);
                }
                #endregion FuzzyTypeKitDetail
                #region FuzzyTypeKit
                exportSet.ExportImportFuzzyTypeKitSet = new List<ExportImportFuzzyTypeKit>();
                // Kits are written with their name only. Their detail rows, exported above, carry
                // FuzzyTypeKitId back to these rows.
                foreach (var item in os.GetObjects<FuzzyTypeKit>().ToList())
                {
                    var importItem = new ExportImportFuzzyTypeKit();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;

                    exportSet.ExportImportFuzzyTypeKitSet.Add(importItem);
                }
                #endregion FuzzyTypeKit
                #region FuzzyType
                exportSet.ExportImportFuzzyTypeSet = new List<ExportImportFuzzyType>();
                foreach (var item in os.GetObjects<FuzzyType>().ToList())
                {
                    var importItem = new ExportImportFuzzyType();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.SortOrder = item.SortOrder;
                    // MatchType is stored as an integer. FuzzyBandMin and FuzzyBandMax are renamed
                    // to MatchMin and MatchMax, and SortOrder is copied so the bands can be listed
                    // in their stored order.
                    importItem.MatchType = (int)item.MatchType;
                    importItem.MatchMin = item.FuzzyBandMin;
                    importItem.MatchMax = item.FuzzyBandMax;

                    exportSet.ExportImportFuzzyTypeSet.Add(importItem);
                }
                #endregion FuzzyType
                #region IncomeOther
                exportSet.ExportImportIncomeOtherSet = new List<ExportImportIncomeOther>();
                // Income records are exported without a filter. IncomeType is optional, while
                // Payer is a plain value, not a reference.
                foreach (var item in os.GetObjects<IncomeOther>().ToList())
                {
                    var importItem = new ExportImportIncomeOther();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Date = item.Date;
                    importItem.DocNum = item.DocNum;
                    importItem.Amount = item.Amount;
                    importItem.AmountBase = item.AmountBase;
                    importItem.IncomeTypeId = item.IncomeType?.Id;
                    importItem.Payer = item.Payer;

                    exportSet.ExportImportIncomeOtherSet.Add(importItem);
                }
                #endregion IncomeOther
                #region InvoiceDetail
                exportSet.ExportImportInvoiceDetailSet = new List<ExportImportInvoiceDetail>();
                // Invoice lines with a null Invoice are skipped. That is what allows Invoice.Id to
                // be read without a guard inside the block.
                foreach (var item in os.GetObjects<InvoiceDetail>().ToList())
                {
                    if (item.Invoice != null)
                    {
                        var importItem = new ExportImportInvoiceDetail();
                        importItem.Id = item.Id;
                        importItem.Notes = item.Notes;
                        importItem.Amount = item.Amount;
                        importItem.WorkTypeId = item.WorkType?.Id;
                        importItem.UnitId = item.Unit?.Id;
                        importItem.InvoiceId = item.Invoice.Id;
                        importItem.Description = item.Description;
                        importItem.PartialFactor = Convert.ToDouble(item.PartialFactor);
                        importItem.Quantity = item.Quantity;
                        importItem.Price = item.Price;
                        // Sort is copied so the lines of one invoice keep their order.
                        // TranslationJobId may be null for a line that is not tied to a job.
                        importItem.Sort = item.Sort;
                        importItem.TranslationJobId = item.TranslationJob?.Id;
                        exportSet.ExportImportInvoiceDetailSet.Add(importItem);
                    }
                }
                #endregion InvoiceDetail
                #region Invoice
                exportSet.ExportImportInvoiceSet = new List<ExportImportInvoice>();
                // Invoices are exported without a filter. The totals, the three tax amounts,
                // discounts and the due and paid amounts are all copied as stored, so the export
                // repeats the invoice's figures rather than rebuilding them from its lines.
                foreach (var item in os.GetObjects<Invoice>().ToList())
                {
                    var importItem = new ExportImportInvoice();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Date = item.Date;
                    importItem.CustomerId = item.Customer?.Id;
                    importItem.Amount = item.Amount;
                    importItem.DocNum = item.DocNum;
                    importItem.AmountBase = item.AmountBase;
                    importItem.Discount = item.Discount;
                    importItem.AmountDetails = item.AmountDetails;
                    // The source properties AmountTax1 to AmountTax3 become Tax1Amount to
                    // Tax3Amount. The matching tax ids follow further down, so each amount and its
                    // tax are paired only by number.
                    importItem.Tax1Amount = item.AmountTax1;
                    importItem.Tax2Amount = item.AmountTax2;
                    importItem.Tax3Amount = item.AmountTax3;
                    importItem.DiscountFixed = item.DiscountFixed;
                    importItem.AmountDue = item.AmountDue;
                    importItem.AmountPaid = item.AmountPaid;
                    importItem.ChargedExpenses = item.ChargedExpenses;
                    importItem.ContractDate = item.ContractDate;
                    importItem.ContractNumber = item.ContractNumber;
                    // The stored CurrencyRate travels with the amounts, so AmountBase does not
                    // have to be derived again from Amount and a rate table.
                    importItem.CurrencyRate = item.CurrencyRate;
                    importItem.CustomerContactId = item.CustomerContact?.Id;
                    importItem.Number = item.Number;
                    importItem.Tax1Id = item.Tax1?.Id;
                    importItem.Tax2Id = item.Tax2?.Id;
                    importItem.Tax3Id = item.Tax3?.Id;
                    importItem.Term = item.Term;
                    importItem.Status = item.Status;
                    importItem.PaymentReminderSent = item.PaymentReminderSent;


                    exportSet.ExportImportInvoiceSet.Add(importItem);
                }
                #endregion Invoice
                #region InvoiceInDetail
                exportSet.ExportImportInvoiceInDetailSet = new List<ExportImportInvoiceInDetail>();
                // Incoming invoice lines without an invoice are skipped, and the assignment link
                // stays optional, so a line can exist without any assignment.
                foreach (var item in os.GetObjects<InvoiceInDetail>().ToList())
                {
                    if (item.Invoice != null)
                    {
                        var importItem = new ExportImportInvoiceInDetail();
                        importItem.Id = item.Id;
                        importItem.InvoiceId = item.Invoice.Id;
                        importItem.TranslationAssignmentId = item.TranslationAssignment?.Id;
                        importItem.Amount = item.Amount;
                        importItem.Description = item.Description;

                        exportSet.ExportImportInvoiceInDetailSet.Add(importItem);
                    }
                }
                #endregion InvoiceInDetail
                #region InvoiceIn
                exportSet.ExportImportInvoiceInSet = new List<ExportImportInvoiceIn>();
                // Incoming invoices are exported without a filter. The contractor is optional
                // here, and Party is copied as a plain value.
                foreach (var item in os.GetObjects<InvoiceIn>().ToList())
                {
                    var importItem = new ExportImportInvoiceIn();
                    importItem.Id = item.Id;
                    importItem.Date = item.Date;
                    importItem.Number = item.Number;
                    importItem.Term = item.Term;
                    importItem.ContractorId = item.Contractor?.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.AmountNet = item.AmountNet;
                    importItem.Discount = item.Discount;
                    importItem.Tax1Id = item.Tax1?.Id;
                    importItem.Tax1Amount = item.AmountTax1;
                    importItem.Tax2Id = item.Tax2?.Id;
                    importItem.Tax2Amount = item.AmountTax2;
                    importItem.Tax3Id = item.Tax3?.Id;
                    importItem.Tax3Amount = item.AmountTax3;
                    importItem.CurrencyRate = item.CurrencyRate;
                    importItem.Amount = item.Amount;
                    importItem.AmountBase = item.AmountBase;
                    importItem.AmountDue = item.AmountDue;
                    importItem.AmountPaid = item.AmountPaid;
                    // The source property NotesPayment is written as PaymentMethodInfo, and the
                    // InvoiceType enum is stored as an integer.
                    importItem.PaymentMethodInfo = item.NotesPayment;
                    importItem.InvoiceType = (int)item.InvoiceType;
                    importItem.Party = item.Party;

                    exportSet.ExportImportInvoiceInSet.Add(importItem);
                }
                #endregion InvoiceIn
                #region LanguageCombination
                exportSet.ExportImportLanguageCombinationSet = new List<ExportImportLanguageCombination>();
                // Source and target language are both optional links. Their ids point to rows in
                // the language list built next, and rows elsewhere refer to a pair through
                // LanguageCombinationId or LanguageId.
                foreach (var item in os.GetObjects<LanguageCombination>().ToList())
                {
                    var importItem = new ExportImportLanguageCombination();
                    importItem.Id = item.Id;
                    importItem.LanguageSourceId = item.LanguageSource?.Id;
                    importItem.LanguageTargetId = item.LanguageTarget?.Id;

                    exportSet.ExportImportLanguageCombinationSet.Add(importItem);
                }
                #endregion LanguageCombination
                #region Language
                exportSet.ExportImportLanguageSet = new List<ExportImportLanguage>();
                foreach (var item in os.GetObjects<Language>().ToList())
                {
                    var importItem = new ExportImportLanguage();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    // Iso2 and Iso3 are copied as they are read, alongside the four name fields.
                    importItem.Iso2 = item.Iso2;
                    importItem.Iso3 = item.Iso3;

                    exportSet.ExportImportLanguageSet.Add(importItem);
                }
                #endregion Language
                #region Region
                exportSet.ExportImportRegionSet = new List<ExportImportRegion>();
                // Regions hold a name only. Countries point to them through RegionId, which was
                // filled earlier in the method.
                foreach (var item in os.GetObjects<Region>().ToList())
                {
                    var importItem = new ExportImportRegion();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;

                    exportSet.ExportImportRegionSet.Add(importItem);
                }
                #endregion Region
                #region MessageTemplate
                exportSet.ExportImportMessageTemplateSet = new List<ExportImportMessageTemplate>();
                // Templates are exported with notes, text and subject. Automation rules refer to
                // them by the id stored in their MessageTemplate field.
                foreach (var item in os.GetObjects<MessageTemplate>().ToList())
                {
                    var importItem = new ExportImportMessageTemplate();
                    importItem.Id = item.Id;
                    importItem.Notes = item.Notes;
                    importItem.Text = item.Text;
                    importItem.Subject = item.Subject;

                    exportSet.ExportImportMessageTemplateSet.Add(importItem);
                }
                #endregion MessageTemplate
                #region PaymentDetail
                exportSet.ExportImportPaymentDetailSet = new List<ExportImportPaymentDetail>();
                // Payment is read directly, so every payment detail is expected to belong to a
                // payment. Invoice is optional, so a detail may carry a null InvoiceId.
                foreach (var item in os.GetObjects<PaymentDetail>().ToList())
                {
                    var importItem = new ExportImportPaymentDetail();
                    importItem.Id = item.Id;
                    importItem.Amount = item.Amount;
                    importItem.InvoiceId = item.Invoice?.Id;
                    importItem.CurrencyRate = item.CurrencyRate;
                    // Both the stored CurrencyRate and AmountInvoiceCurrency are copied. The
                    // amount in the invoice's currency is not derived from Amount and the rate
                    // during export.
                    importItem.AmountInvoiceCurrency = item.AmountInvoiceCurrency;
                    importItem.PaymentId = item.Payment.Id;

                    exportSet.ExportImportPaymentDetailSet.Add(importItem);
                }
                #endregion PaymentDetail
                #region PaymentMethod
                exportSet.ExportImportPaymentMethodSet = new List<ExportImportPaymentMethod>();
                foreach (var item in os.GetObjects<PaymentMethod>().ToList())
                {
                    var importItem = new ExportImportPaymentMethod();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Details = item.Details;
                    importItem.Archived = item.Archived;
                    importItem.ArchiveNotes = item.ArchiveNotes;
                    importItem.IsDefault = item.IsDefault;
                    importItem.Notes = item.Notes;

                    exportSet.ExportImportPaymentMethodSet.Add(importItem);
                }
                #endregion PaymentMethod
                #region PaymentOutDetail
                exportSet.ExportImportPaymentOutDetailSet = new List<ExportImportPaymentOutDetail>();
                // PaymentOut is read directly and is therefore expected to be set. The assignment
                // and incoming invoice links are optional, and the source property Invoice is
                // written as InvoiceInId.
                foreach (var item in os.GetObjects<PaymentOutDetail>().ToList())
                {
                    var importItem = new ExportImportPaymentOutDetail();
                    importItem.Id = item.Id;
                    importItem.Amount = item.Amount;
                    importItem.PaymentOutId = item.PaymentOut.Id;
                    // The export field is spelled TranslationssignmentId, and this line is what
                    // links it to the TranslationAssignment property.
                    importItem.TranslationssignmentId = item.TranslationAssignment?.Id;
                    importItem.InvoiceInId = item.Invoice?.Id;

                    exportSet.ExportImportPaymentOutDetailSet.Add(importItem);
                }
                #endregion PaymentOutDetail
                #region PaymentOut
                exportSet.ExportImportPaymentOutSet = new List<ExportImportPaymentOut>();
                // Outgoing payments are exported without a filter, and the contractor is optional,
                // so a payment to an outside party can rely on PartyExternal alone.
                foreach (var item in os.GetObjects<PaymentOut>().ToList())
                {
                    var importItem = new ExportImportPaymentOut();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Amount = item.Amount;
                    importItem.Date = item.Date;
                    importItem.DocNum = item.DocNum;
                    importItem.ContractorId = item.Contractor?.Id;
                    importItem.PaymentMethod = item.PaymentMethod;
                    // There are two similarly named fields here: PaymentMethod copies the
                    // payment's own PaymentMethod value, while PaymentMethodId receives the id of
                    // its Account link.
                    importItem.PaymentMethodId = item.Account?.Id;
                    importItem.PartyExternal = item.PartyExternal;

                    exportSet.ExportImportPaymentOutSet.Add(importItem);
                }
                #endregion PaymentOut
                #region Payment
                exportSet.ExportImportPaymentSet = new List<ExportImportPayment>();
                // Customer payments are exported without a filter. How each payment is split
                // across invoices lives in the payment detail rows above, which point back here
                // through PaymentId.
                foreach (var item in os.GetObjects<Payment>().ToList())
                {
                    var importItem = new ExportImportPayment();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Amount = item.Amount;
                    importItem.Date = item.Date;
                    importItem.DocNum = item.DocNum;
                    importItem.CustomerId = item.Customer?.Id;
                    importItem.AmountBase = item.AmountBase;
                    importItem.CurrencyRate = item.CurrencyRate;
                    // The source property AmountUndistributed is written under the export name
                    // Amountndistributed. Invoices is copied as a plain value rather than as a
                    // list of ids.
                    importItem.Amountndistributed = item.AmountUndistributed;
                    importItem.Charges = item.Charges;
                    importItem.InvoiceAmountTax = item.InvoiceAmountTax;
                    importItem.InvoiceAmountWithoutTax = item.InvoiceAmountWithoutTax;
                    importItem.Invoices = item.Invoices;
                    importItem.PaymentMethodId = item.PaymentMethod?.Id;

                    exportSet.ExportImportPaymentSet.Add(importItem);
                }
                #endregion Payment
                #region PlannerException
                exportSet.ExportImportPlannerExceptionSet = new List<ExportImportPlannerException>();
                // Planner exceptions are a date and a volume only, with no references to other
                // records.
                foreach (var item in os.GetObjects<PlannerException>().ToList())
                {
                    var importItem = new ExportImportPlannerException();
                    importItem.Id = item.Id;
                    importItem.Date = item.Date;
                    importItem.Volume = item.Volume;


                    exportSet.ExportImportPlannerExceptionSet.Add(importItem);
                }
                #endregion PlannerException
                #region Tax
                exportSet.ExportImportTaxSet = new List<ExportImportTax>();
                // Taxes are exported with their names and Rate. Invoices, quotes, expenses,
                // contractors, customers and users refer to them only by the ids taken from these
                // rows.
                foreach (var item in os.GetObjects<Tax>().ToList())
                {
                    var importItem = new ExportImportTax();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.Rate = item.Rate;



                    exportSet.ExportImportTaxSet.Add(importItem);
                }
                #endregion Tax
                #region EmailAccount
                exportSet.ExportImportEmailAccountSet = new List<ExportImportEmailAccount>();
                // Mail accounts are exported with their connection settings and the Default flag.
                // Automation rules refer to them by the id stored in their EmailAccount field.
                foreach (var item in os.GetObjects<EmailAccount>().ToList())
                {
                    var importItem = new ExportImportEmailAccount();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.Default = item.Default;
                    importItem.Port = item.Port;
                    importItem.Login = item.Login;
                    importItem.SSL = item.SSL;
                    importItem.Password = item.Password;
                    importItem.Smtp = item.Smtp;
                    importItem.FromName = item.FromName;

                    exportSet.ExportImportEmailAccountSet.Add(importItem);
                }
                #endregion EmailAccount
                #region TranslationAssignmentDetail
                exportSet.ExportImportTranslationAssignmentDetailSet = new List<ExportImportTranslationAssignmentDetail>();
                // Details whose TranslationAssignment is null are filtered out, which is why that
                // id is read directly. The source property WorkingType is written as WorkTypeId.
                foreach (var item in os.GetObjects<TranslationAssignmentDetail>().Where(x => x.TranslationAssignment != null).ToList())
                {
                    var importItem = new ExportImportTranslationAssignmentDetail();
                    importItem.Id = item.Id;
                    importItem.Amount = item.Amount;
                    importItem.Rate = item.Rate;
                    importItem.FuzzyTypeId = item.FuzzyType?.Id;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.WorkTypeId = item.WorkingType?.Id;
                    importItem.Sort = item.Sort;
                    importItem.TranslationAssignmentId = item.TranslationAssignment.Id;
                    // Quantity, Rate and Amount are copied independently. With Quantity 1000 and
                    // Rate 0.1, the export writes whatever Amount holds rather than computing 100.
                    importItem.Quantity = item.Quantity;
                    // The optional TranslationJobDetailId links an assignment line to the job
                    // detail line it was made from. It is null when no such link is set.
                    importItem.TranslationJobDetailId = item.TranslationJobDetail?.Id;

                    exportSet.ExportImportTranslationAssignmentDetailSet.Add(importItem);
                }
                #endregion TranslationAssignmentDetail
                #region TranslationAssignmentPayable
                exportSet.ExportImportTranslationAssignmentPayableSet = new List<ExportImportTranslationAssignmentPayable>();
                // There is no filter here, and TranslationAssignment is read directly, so every
                // payable is expected to belong to an assignment.
                foreach (var item in os.GetObjects<TranslationAssignmentPayable>().ToList())
                {
                    var importItem = new ExportImportTranslationAssignmentPayable();
                    importItem.Id = item.Id;
                    importItem.Sort = item.Sort;
                    importItem.WorkTypeId = item.WorkType?.Id;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.Rate = item.Rate;
                    importItem.Quantity = item.Quantity;
                    importItem.Amount = item.Amount;
                    importItem.TranslationAssignmentId = item.TranslationAssignment.Id;
                    importItem.Notes = item.Notes;


                    exportSet.ExportImportTranslationAssignmentPayableSet.Add(importItem);
                }
                #endregion TranslationAssignmentPayable
                #region TranslationAssignmentPick
                exportSet.ExportImportTranslationAssignmentPickSet = new List<ExportImportTranslationAssignmentPick>();
                // Contractor and TranslationAssignment are both read directly, so every pick is
                // expected to have both. The source property EstimatedAmountCurrency becomes
                // CurrencyId, and Status is stored as an integer.
                foreach (var item in os.GetObjects<TranslationAssignmentPick>().ToList())
                {
                    var importItem = new ExportImportTranslationAssignmentPick();
                    importItem.Id = item.Id;
                    importItem.ContractorId = item.Contractor.Id;
                    importItem.TranslationAssignmentId = item.TranslationAssignment.Id;
                    importItem.Status = (int)item.Status;
                    importItem.EstimatedAmount = item.EstimatedAmount;
                    importItem.CurrencyId = item.EstimatedAmountCurrency?.Id;

                    exportSet.ExportImportTranslationAssignmentPickSet.Add(importItem);
                }
                #endregion TranslationAssignmentPick
                #region TranslationAssignment
                exportSet.ExportImportTranslationAssignmentSet = new List<ExportImportTranslationAssignment>();
                // The list of dependency pairs is created next to the assignment list because its
                // rows are added inside the assignment loop.
                exportSet.ExportImportTranslationAssignmentDependentSet = new List<ExportImportTranslationAssignmentDependent>();
                foreach (var item in os.GetObjects<TranslationAssignment>().ToList())
                {
                    var importItem = new ExportImportTranslationAssignment();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Amount = item.Amount;
                    importItem.Date = item.Date;
                    importItem.ContractorId = item.Contractor?.Id;
                    importItem.DocNum = item.DocNum;
                    importItem.AmountBase = item.AmountBase;
                    importItem.TranslationJobId = item.TranslationJob?.Id;
                    // Status and StatusPayment are two separate enum fields, both stored as
                    // integers.
                    importItem.Status = (int)item.Status;
                    importItem.StatusPayment = (int)item.StatusPayment;

                    importItem.Term = item.Term;
                    importItem.Number = item.Number;
                    importItem.Instructions = item.Instructions;
                    importItem.JobName = item.JobName;
                    importItem.PODate = item.PODate;
                    importItem.PONumber = item.PONumber;
                    importItem.PaymentTerm = item.PaymentTerm;
                    importItem.Rating = item.Rating;
                    // The source property WeightQuantity becomes WeighQuantity, and NoteFromVendor
                    // becomes NotesFromVendor. TradosFileIds is copied as a plain value.
                    importItem.WeighQuantity = item.WeightQuantity;
                    importItem.CurrencyRate = item.CurrencyRate;
                    importItem.NotesFromVendor = item.NoteFromVendor;
                    importItem.FuzzySchemeId = item.FuzzyScheme?.Id;
                    importItem.AutomationRuleId = item.AutomationRule?.Id;
                    importItem.TradosFileIds = item.TradosFileIds;

                    exportSet.ExportImportTranslationAssignmentSet.Add(importItem);

                    // One pair row is written for each entry in the dependents collection. For
                    // example, assignment 10 with dependents 11 and 12 produces the rows (10, 11)
                    // and (10, 12), which hold only ids.
                    foreach (var item1 in item.AssignmentsDependentCollection)
                    {

                        var importItem1 = new ExportImportTranslationAssignmentDependent();
                        importItem1.TranslationAssignmentId = item.Id;
                        importItem1.DependentAssignmentId = item1.Id;

                        exportSet.ExportImportTranslationAssignmentDependentSet.Add(importItem1);
                    }
                }
                #endregion TranslationAssignment
                #region TranslationProject
                exportSet.ExportImportTranslationProjectSet = new List<ExportImportTranslationProject>();
                // Projects are exported without a filter. Customer, field, responsible person,
                // fuzzy scheme, source language, automation rule, workflow, contact and analysis
                // settings are all optional ids.
                foreach (var item in os.GetObjects<TranslationProject>().ToList())
                {
                    var importItem = new ExportImportTranslationProject();
                    importItem.Id = item.Id;
                    importItem.DocNum = item.DocNum;
                    importItem.Amount = item.Amount;
                    importItem.Date = item.Date;
                    importItem.CustomerId = item.Customer?.Id;
                    importItem.Term = item.Term;
                    importItem.DateLast = item.DateLast;
                    importItem.Description = item.Description;
                    importItem.Quantity = item.Quantity;
                    importItem.FieldId = item.Field?.Id;
                    importItem.ProjectName = item.ProjectName;
                    importItem.PONumber = item.PONumber;
                    importItem.ResponsiblePerson = item.ResponsiblePerson?.Id;
                    importItem.IncludeInCV = item.IncludeInCV;
                    importItem.FuzzySchemeId = item.FuzzyScheme?.Id;
                    importItem.Folder = item.Folder;
                    importItem.FixFolder = item.FolderFixed;
                    importItem.SourceLanguage = item.SourceLanguage?.Id;
                    // The target languages are a many-to-many link flattened into a list of ids.
                    // Select and ToList build that list while the object space is still open, so
                    // serialization later needs no database access.
                    importItem.TargetLanguages = item.TargetLanguageCollection.Select(x => x.Id).ToList();
                    importItem.Status = (int)item.Status;
                    // EditTime is stored as a time span, and the export row holds it as a point in
                    // time. Its total seconds are added to a fixed base moment, so 2 h 15 min
                    // (8100 s) becomes the base plus 02:15:00, and subtracting that same base
                    // gives the span back.
                    importItem.EditTime = new DateTime(1753, 1, 1).AddSeconds(item.EditTime.TotalSeconds);
                    // EditTimeFixed and EditTimeMinutes are copied beside the converted time
                    // without being derived from it, so all three values are written as stored.
                    importItem.EditTimeFixed = item.EditTimeFixed;
                    importItem.EditTimeMinutes = item.EditTimeMinutes;
                    importItem.WordsPerHour = item.WordsPerHour;
                    importItem.AmountPerHour = item.AmountPerHour;
                    importItem.TradosProjectFilePath = item.TradosProjectFilePath;
                    importItem.TradosProjectId = item.TradosProjectId;
                    importItem.AutomationRuleId = item.AutomationRule?.Id;
                    importItem.WorkflowId = item.Workflow?.Id;
                    importItem.CustomerContactId = item.CustomerContact?.Id;
                    importItem.AnalysisImportSettingsId = item.AnalysisImportSettings?.Id;

                    exportSet.ExportImportTranslationProjectSet.Add(importItem);
                }
                #endregion TranslationProject
                #region TranslationJobDetail
                exportSet.ExportImportTranslationJobDetailSet = new List<ExportImportTranslationJobDetail>();
                // No filter is applied, and TranslationProject is read directly. Its id is what
                // fills TranslationJobId here, so every job detail is expected to have that link
                // set.
                foreach (var item in os.GetObjects<TranslationJobDetail>().ToList())
                {
                    var importItem = new ExportImportTranslationJobDetail();
                    importItem.Id = item.Id;
                    importItem.Amount = item.Amount;
                    importItem.Notes = item.Notes;
                    importItem.Rate = item.Rate;
                    importItem.FuzzyTypeId = item.FuzzyType?.Id;
                    importItem.TranslationJobId = item.TranslationProject.Id;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.WorkTypeId = item.WorkingType?.Id;
                    importItem.Sort = item.Sort;
                    importItem.Quantity = item.Quantity;
                    importItem.DiscountMarkup = item.DiscountMarkup;
                    importItem.RateWithDiscountMarkup = item.RateWithDiscountMarkup;
                    // This uses the same base-plus-seconds conversion as project edit time, so a
                    // detail's 45-minute span is written as the base plus 00:45:00.
                    importItem.EditTime = new DateTime(1753, 1, 1).AddSeconds(item.EditTime.TotalSeconds);

                    exportSet.ExportImportTranslationJobDetailSet.Add(importItem);
                }
                #endregion TranslationJobDetail
                #region TranslationJobReceivable
                exportSet.ExportImportTranslationJobReceivableSet = new List<ExportImportTranslationJobReceivable>();
                // TranslationJob is read directly, so every receivable line is expected to belong
                // to a job. Rate, the discount or markup, the adjusted rate, quantity and amount
                // are each copied as stored.
                foreach (var item in os.GetObjects<TranslationJobReceivable>().ToList())
                {
                    var importItem = new ExportImportTranslationJobReceivable();
                    importItem.Id = item.Id;
                    importItem.TranslationJobId = item.TranslationJob.Id;
                    importItem.Sort = item.Sort;
                    importItem.WorkTypeId = item.WorkType?.Id;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.Rate = item.Rate;
                    importItem.DiscountMarkup = item.DiscountMarkup;
                    importItem.RateWithDiscountMarkup = item.RateWithDiscountMarkup;
                    importItem.Quantity = item.Quantity;
                    importItem.Amount = item.Amount;
                    importItem.Notes = item.Notes;

                    exportSet.ExportImportTranslationJobReceivableSet.Add(importItem);
                }
                #endregion TranslationJobReceivable
                #region TranslationJob
                exportSet.ExportImportTranslationJobSet = new List<ExportImportTranslationJob>();
                // Jobs are exported without a filter, and every reference is optional, so a job
                // with no customer, language pair or project still produces a row.
                foreach (var item in os.GetObjects<TranslationJob>().ToList())
                {
                    var importItem = new ExportImportTranslationJob();
                    importItem.Id = item.Id;
                    importItem.Amount = item.Amount;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.Date = item.Date;
                    importItem.DocNum = item.DocNum;
                    importItem.CustomerId = item.Customer?.Id;
                    importItem.AmountBase = item.AmountBase;
                    importItem.Term = item.Term;
                    importItem.CurrencyRate = item.CurrencyRate;
                    importItem.Number = item.Number;
                    importItem.Status = (int)item.Status;
                    importItem.StatusPayment = (int)item.StatusPayment;
                    importItem.DeliveryDate = item.DeliveryDate;
                    importItem.LanguageCombinationId = item.LanguageCombination?.Id;
                    importItem.FieldId = item.Field?.Id;
                    importItem.CustomerContactId = item.CustomerContact?.Id;
                    importItem.ProjectName = item.ProjectName;
                    importItem.Instructions = item.Instructions;
                    importItem.Invoices = item.Invoices;
                    importItem.PONumber = item.PONumber;
                    importItem.PODate = item.PODate;
                    importItem.WeighQuantity = item.WeightQuantity;
                    
                    // The job's project link is the property TranslationProjectBig. Its id goes
                    // into TranslationProjectId, which ties jobs to rows in the project list.
                    importItem.TranslationProjectId = item.TranslationProjectBig?.Id;
                    importItem.AssignedAmount = item.AssignedAmount;
                    importItem.AssignedQuantity = item.AssignedQuantity;
                    importItem.ClientRef = item.ClientRef;
                    importItem.Contractors = item.Contractors;
                    importItem.DeliveryMethod = item.DeliveryMethod;
                    // This uses the same fixed base as projects and job details, so all three
                    // edit-time fields can be turned back into spans in the same way.
                    importItem.EditTime = new DateTime(1753, 1, 1).AddSeconds(item.EditTime.TotalSeconds); //TimeSpan → DateTime
                    importItem.EditTimeFixed = item.EditTimeFixed;
                    importItem.Folder = item.Folder;
                    importItem.FolderFixed = item.FolderFixed;
                    importItem.InvoicedAmount = item.InvoicedAmount;
                    importItem.Margin = item.Margin;
                    importItem.MemoQId = item.MemoQId;
                    importItem.RejectionDate = item.RejectionDate;
                    importItem.ScheduleManual = item.ScheduleManual;
                    importItem.WIWOId = item.WIWOId;
                    importItem.WIWOPosted = item.WIWOPosted;
                    importItem.ResponsiblePerson = item.ResponsiblePerson?.Id;
                    importItem.QuoteId = item.Quote?.Id;
                    importItem.FuzzySchemeId = item.FuzzyScheme?.Id;
                    // The source property WeightRate is written under the export name AverageRate.
                    importItem.AverageRate = item.WeightRate;

                    importItem.AnalysisImportSettingsId = item.AnalysisImportSettings?.Id;


                    exportSet.ExportImportTranslationJobSet.Add(importItem);
                }
                #endregion TranslationJob
                #region TranslationJobSchedule
                exportSet.ExportImportTranslationJobScheduleSet = new List<ExportImportTranslationJobSchedule>();
                // TranslationProject is read directly and its id is stored as TranslationJobId, so
                // every schedule entry is expected to have that link. Each row is one dated
                // volume.
                foreach (var item in os.GetObjects<TranslationJobSchedule>().ToList())
                {
                    var importItem = new ExportImportTranslationJobSchedule();
                    importItem.Id = item.Id;
                    importItem.Date = item.Date;
                    importItem.TranslationJobId = item.TranslationProject.Id;
                    importItem.Volume = item.Volume;

                    exportSet.ExportImportTranslationJobScheduleSet.Add(importItem);
                }
                #endregion TranslationJobSchedule
                #region Unit
                exportSet.ExportImportUnitSet = new List<ExportImportUnit>();
                // The source property AdjustmentFactor becomes AdjFactor, and FlatRate and IsTime
                // are copied as plain values.
                foreach (var item in os.GetObjects<Unit>().ToList())
                {
                    var importItem = new ExportImportUnit();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.AdjFactor = item.AdjustmentFactor;
                    importItem.FlatRate = item.FlatRate;
                    importItem.IsTime = item.IsTime;


                    exportSet.ExportImportUnitSet.Add(importItem);
                }
                #endregion Unit
                #region UnitWeight
                exportSet.ExportImportUnitWeightSet = new List<ExportImportUnitWeight>();
                // Unit and WorkType are both read directly, so every weight is expected to name
                // both. Each row is one adjustment factor for one unit and work-type pair.
                foreach (var item in os.GetObjects<UnitWeight>().ToList())
                {
                    var importItem = new ExportImportUnitWeight();
                    importItem.Id = item.Id;
                    importItem.UnitId = item.Unit.Id;
                    importItem.WorkTypeId = item.WorkType.Id;
                    importItem.AdjFactor = item.AdjustmentFactor;

                    exportSet.ExportImportUnitWeightSet.Add(importItem);
                }
                #endregion UnitWeight
                #region User
                exportSet.ExportImportUserSet = new List<ExportImportUser>();
                // Users are exported without a filter. Every reference is optional and becomes a
                // null id when it is not set.
                foreach (var item in os.GetObjects<User>().ToList())
                {
                    var importItem = new ExportImportUser();
                    importItem.Id = item.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.DefaultFuzzyTypeSetId = item.DefaultFuzzyTypeSet?.Id;
                    importItem.Phone = item.Phone;
                    importItem.Address = item.Address;
                    importItem.Email = item.Email;
                    importItem.VAT = item.VAT;
                    importItem.Birthday = item.Birthday;
                    importItem.LastName = item.LastName;
                    importItem.Skype = item.Skype;
                    importItem.State = item.State;
                    importItem.Address2 = item.Address2;
                    importItem.WebProz = item.WebProz;
                    importItem.City = item.City;
                    importItem.Web = item.Web;
                    importItem.WebLinkedIn = item.WebLinkedIn;
                    importItem.CompanyName = item.CompanyName;
                    importItem.WebFacebook = item.WebFacebook;
                    importItem.WebTransCafe = item.WebTransCafe;
                    // Country is copied here as a plain value, unlike the CountryRef reference
                    // used for contractors and customers.
                    importItem.Country = item.Country;
                    importItem.WebTwitter = item.WebTwitter;
                    importItem.Zip = item.Zip;
                    importItem.Fax = item.Fax;

                    importItem.CareerStartYear = item.CareerStartYear;
                    importItem.DefaultInternalDirs = item.DefaultInternalDirs;
                    importItem.DefaultJobFolderName = item.DefaultJobFolderName;
                    importItem.DefaultJobsDir = item.DefaultJobsDir;
                    importItem.DefaultLanguageCombinationId = item.DefaultLanguageCombination?.Id;
                    importItem.DefaultTaxId = item.DefaultTax?.Id;
                    importItem.FirstName = item.FirstName;
                    importItem.LogoEmbed = item.LogoEmbed;
                    importItem.PersonalDetails = item.PersonalDetails;
                    importItem.PersonalSlogan = item.PersonalSlogan;
                    importItem.ProzAccessToken = item.ProzAccessToken;
                    importItem.ProzAccessTokenDue = item.ProzAccessTokenDue;
                    importItem.ProzId = item.ProzId;
                    importItem.ProzLastCheck = item.ProzLastCheck;
                    importItem.ProzManualMode = item.ProzManualMode;
                    importItem.ProzPlusSubscriber = item.ProzPlusSubscriber;
                    importItem.ProzRefreshToken = item.ProzRefreshToken;
                    importItem.SetInvoiceAccent = item.SetInvoiceAccent;
                    importItem.SetInvoiceSubscription = item.SetInvoiceSubscription;
                    importItem.StandardSchedulerSubject = item.StandardSchedulerSubject;
                    // TaxId is copied straight from the user's own TaxId value, while DefaultTaxId
                    // above comes from the DefaultTax reference.
                    importItem.TaxId = item.TaxId;
                    importItem.UserPhotoEmbed = item.UserPhotoEmbed;
                    
                    importItem.FinancialYearStart = item.FinancialYearStart;
                    importItem.AssignmentNumberFormat = item.AssignmentNumberFormat;
                    importItem.EarnAccountType = item.EarnAccountType;
                    // EarningAccountingMethod, NumberingSystem and ProductivityAllocationMethod
                    // are stored as integers. The invoice number reset flags and reset date are
                    // copied together with the formats.
                    importItem.EarningAccountingMethod = (int)item.EarningAccountingMethod;
                    importItem.GoogleCalendarTextInvoice = item.GoogleCalendarTextInvoice;
                    importItem.InvoiceFileName = item.InvoiceFileName;
                    importItem.InvoiceNumberFormat = item.InvoiceNumberFormat;
                    importItem.InvoiceNumberResetEachMonth = item.InvoiceNumberResetEachMonth;
                    importItem.InvoiceNumberResetEachYear = item.InvoiceNumberResetEachYear;
                    importItem.InvoiceNumberResetDate = item.InvoiceNumberResetDate;
                    importItem.InvoiceSaveDir = item.InvoiceSaveDir;
                    importItem.JobNumberFormat = item.JobNumberFormat;
                    importItem.JobNumberResetEachYear = item.JobNumberResetEachYear;
                    importItem.NumberingSystem = (int)item.NumberingSystem;
                    importItem.ProductivityAllocationMethod = (int)item.ProductivityAllocationMethod;
                    importItem.ProductivityCapacity = item.ProductivityCapacity;
                    importItem.ProductivityDayEnd = item.ProductivityDayEnd;
                    importItem.ProductivityDayStart = item.ProductivityDayStart;
                    importItem.ProductivityMinCapacityEvenly = item.ProductivityMinCapacityEvenly;
                    importItem.SchedulerAddInvoices = item.SchedulerAddInvoices;
                    importItem.UseGoogleCalendar = item.UseGoogleCalendar;
                    importItem.UseGoogleCalendarInvoice = item.UseGoogleCalendarInvoice;
                    importItem.UseScheduler = item.UseScheduler;
                    importItem.UseSchedulerWorkloadPlannerSync = item.UseSchedulerWorkloadPlannerSync;
                    importItem.UseWorkLoadPlanner = item.UseWorkLoadPlanner;
                    importItem.WebPortal = item.WebPortal;
                    importItem.DefaultWorkTypeId = item.DefaultWorkType?.Id;
                    importItem.ProductivityIncludeWeekends = item.ProductivityIncludeWeekends;

                    importItem.DefaultPOTemplate = item.DefaultPOTemplate;
                    importItem.DefaultAnalysisImportSettingsId = item.DefaultAnalysisImportSettings?.Id;

                    //SdlApi
                    importItem.GroupShareWtFinalizationId = item.SDLGroupShareWorkTypeFinalization?.Id;
                    // The three GroupShare work-type links come from the SDLGroupShareWorkType…
                    // properties and point into the work-type list.
                    importItem.GroupShareWtReviewId = item.SDLGroupShareWorkTypeReview?.Id;
                    importItem.GroupShareWtTranslationId = item.SDLGroupShareWorkTypeTranslation?.Id;

                    // The default checklist ids point into the checklist list. The source property
                    // DefaultChecklistJob is written under the export name DefaultChecklistJobs.
                    importItem.DefaultChecklistAssignments = item.DefaultChecklistAssignments?.Id;
                    importItem.DefaultChecklistProjects = item.DefaultChecklistProjects?.Id;
                    importItem.DefaultChecklistJobs = item.DefaultChecklistJob?.Id;

                    importItem.ShowLanguagePairsAsCodes = item.ShowLanguagePairsAsCodes;
                    importItem.AssignmentsResetNumberingEachYear = item.AssignmentsResetNumberingEachYear;
                    importItem.UseCategorizedAssignmentList = item.UseCategorizedAssignmentList;

                    importItem.QuoteDefaultPaymentTerms = item.QuoteDefaultPaymentTerms;
                    importItem.QuoteAlwaysCreateProjectOnAccept = item.QuoteAlwaysCreateProjectOnAccept;

                    exportSet.ExportImportUserSet.Add(importItem);
                }
                #endregion User
                #region Blueboard
                exportSet.ExportImportBlueboardSet = new List<ExportImportBlueboard>();
                // BlueBoard records have no links to other records. The LWA… source properties are
                // renamed to Lwa… in the export row.
                foreach (var item in os.GetObjects<BlueBoard>().ToList())
                {
                    var importItem = new ExportImportBlueboard();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.Notes = item.Notes;
                    importItem.Country = item.Country;
                    importItem.Url = item.Url;
                    importItem.DateAdded = item.DateAdded;
                    importItem.DateUpdate = item.DateUpdate;
                    importItem.Lwa12Months = item.LWA12Months;
                    importItem.LwaEntries = item.LWAEntries;
                    importItem.LwaEntries12 = item.LWAEntries12;
                    importItem.LwaOverall = item.LwaOverall;
                    importItem.Marked = item.Marked;
                    importItem.ProzId = item.ProzId;

                    exportSet.ExportImportBlueboardSet.Add(importItem);
                }
                #endregion Blueboard
                #region WorkFieldCategory
                exportSet.ExportImportWorkFieldCategorySet = new List<ExportImportWorkFieldCategory>();
                // WorkingFieldCategory records are exported into the work-field category list.
                // Price rows refer to them through WorkFieldCategoryId.
                foreach (var item in os.GetObjects<WorkingFieldCategory>().ToList())
                {
                    var importItem = new ExportImportWorkFieldCategory();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;

                    exportSet.ExportImportWorkFieldCategorySet.Add(importItem);
                }
                #endregion WorkFieldCategory
                #region WorkField
                exportSet.ExportImportWorkFieldSet = new List<ExportImportWorkField>();
                // WorkingField records go into the work-field list. CategoryId is optional, and
                // contractor work-field rows point here through WorkFieldId.
                foreach (var item in os.GetObjects<WorkingField>().ToList())
                {
                    var importItem = new ExportImportWorkField();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.CategoryId = item.Category?.Id;

                    exportSet.ExportImportWorkFieldSet.Add(importItem);
                }
                #endregion WorkField
                #region WorkingType
                exportSet.ExportImportWorkingTypeSet = new List<ExportImportWorkingType>();
                // Work types are the target of the many WorkTypeId fields above. DefaultUnit is
                // optional and may be exported as a null DefaultUnitId.
                foreach (var item in os.GetObjects<WorkingType>().ToList())
                {
                    var importItem = new ExportImportWorkingType();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;
                    importItem.NameL1 = item.NameL1;
                    importItem.NameL2 = item.NameL2;
                    importItem.NameL3 = item.NameL3;
                    importItem.Notes = item.Notes;
                    importItem.DefaultUnitId = item.DefaultUnit?.Id;

                    exportSet.ExportImportWorkingTypeSet.Add(importItem);
                }
                #endregion WorkingType
                #region Workflow
                exportSet.ExportImportWorkflowSet = new List<ExportImportWorkflow>();
                // Workflows hold a name only. Projects point to them through WorkflowId, and their
                // steps come next.
                foreach (var item in os.GetObjects<Workflow>().ToList())
                {
                    var importItem = new ExportImportWorkflow();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;

                    exportSet.ExportImportWorkflowSet.Add(importItem);
                }
                #endregion Workflow
                #region WorkflowItem
                exportSet.ExportImportWorkflowItemSet = new List<ExportImportWorkflowItem>();
                // WorkflowDetail records become workflow items. Workflow is read directly, so
                // every step is expected to have one, and Order keeps the sequence of the steps.
                foreach (var item in os.GetObjects<WorkflowDetail>().ToList())
                {
                    var importItem = new ExportImportWorkflowItem();
                    importItem.Id = item.Id;
                    importItem.WorkflowId = item.Workflow.Id;
                    importItem.Order = item.Order;
                    importItem.WorkTypeId = item.WorkType?.Id;

                    exportSet.ExportImportWorkflowItemSet.Add(importItem);
                }
                #endregion WorkflowItem
                #region Quote
                exportSet.ExportImportQuoteSet = new List<ExportImportQuote>();
                // Quotes are exported without a filter. The customer, currency, taxes, fuzzy
                // scheme and project links are all optional, and the amounts and the three tax
                // amounts are copied as stored.
                foreach (var item in os.GetObjects<Quote>().ToList())
                {
                    var importItem = new ExportImportQuote();
                    importItem.Id = item.Id;
                    importItem.DocNum = item.DocNum;
                    importItem.Date = item.Date;
                    importItem.Number = item.Number;
                    importItem.DeliveryDate = item.DeliveryDate;
                    importItem.Status = (int)item.Status;
                    importItem.CustomerId = item.Customer?.Id;
                    importItem.CurrencyId = item.Currency?.Id;
                    importItem.Notes = item.Notes;
                    importItem.PaymentPolicy = item.PaymentPolicy;
                    importItem.AmountNet = item.AmountNet;
                    importItem.AdditionalExpenses = item.AdditionalExpenses;
                    importItem.AdditionalExpensesDescription = item.AdditionalExpensesDescription;
                    importItem.Tax1Id = item.Tax1?.Id;
                    importItem.Tax2Id = item.Tax2?.Id;
                    importItem.Tax3Id = item.Tax3?.Id;
                    importItem.Tax1Amount = item.Tax1Amount;
                    importItem.Tax2Amount = item.Tax2Amount;
                    importItem.Tax3Amount = item.Tax3Amount;
                    importItem.Amount = item.Amount;
                    importItem.CurrencyRate = item.CurrencyRate;
                    importItem.AmountBase = item.AmountBase;
                    importItem.JobTitle = item.JobTitle;
                    importItem.TranslationProjectId = item.TranslationProject?.Id;
                    importItem.FuzzySchemeId = item.FuzzyScheme?.Id;
                    importItem.Folder = item.Folder;
                    importItem.FolderFixed = item.FolderFixed;
                    importItem.TradosProjectId = item.TradosProjectId;
                    importItem.TradosProjectFilePath = item.TradosProjectFilePath;
                    exportSet.ExportImportQuoteSet.Add(importItem);
                }
                #endregion Quote
                #region QuoteItem
                exportSet.ExportImportQuoteItemSet = new List<ExportImportQuoteItem>();
                // Quote is read directly, so every quote item is expected to belong to a quote.
                // The language, work type and unit links are optional.
                foreach (var item in os.GetObjects<QuoteItem>().ToList())
                {
                    var importItem = new ExportImportQuoteItem();
                    importItem.Id = item.Id;
                    importItem.QuoteId = item.Quote.Id;
                    importItem.Order = item.Order;
                    importItem.WorkTypeId = item.WorkType?.Id;
                    importItem.Description = item.Description;
                    importItem.LanguageId = item.Language?.Id;
                    importItem.Quantity = item.Quantity;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.Price = item.Price;
                    importItem.DiscountPercent = item.DiscountPercent;
                    // Price, DiscountPercent, PriceWithDiscount and Amount are all taken as
                    // stored. The export neither derives the discounted price nor multiplies it by
                    // Quantity.
                    importItem.PriceWithDiscount = item.PriceWithDiscount;
                    importItem.Amount = item.Amount;
                    exportSet.ExportImportQuoteItemSet.Add(importItem);
                }
                #endregion QuoteItem
                #region PredefinedTaskSet              
                exportSet.ExportImportPredefinedTaskSet = new List<ExportImportPredefinedTaskSet>();
                // Predefined task sets are name-only rows. Their details follow and point back
                // through PredefinedTaskSetId.
                foreach (var item in os.GetObjects<PredefinedTaskSet>().ToList())
                {
                    var importItem = new ExportImportPredefinedTaskSet();
                    importItem.Id = item.Id;
                    importItem.Name = item.Name;

                    exportSet.ExportImportPredefinedTaskSet.Add(importItem);
                }
                #endregion PredefinedTaskSet
                #region PredefinedTaskSetDetail              
                exportSet.ExportImportPredefinedTaskSetDetailSet = new List<ExportImportPredefinedTaskSetDetail>();
                foreach (var item in os.GetObjects<PredefinedTaskSetDetail>().ToList())
                {
                    var importItem = new ExportImportPredefinedTaskSetDetail();
                    importItem.Id = item.Id;
                    // PredefinedTaskSet is read directly, so every detail is expected to belong to
                    // a set. The work type, unit and fuzzy type links are optional and may be
                    // exported as null ids.
                    importItem.PredefinedTaskSetId = item.PredefinedTaskSet.Id;
                    importItem.WorkTypeId = item.WorkType?.Id;
                    importItem.UnitId = item.Unit?.Id;
                    importItem.FuzzyTypeId = item.FuzzyType?.Id;
                    importItem.Quantity = item.Quantity;
                    importItem.Notes = item.Notes;

                    exportSet.ExportImportPredefinedTaskSetDetailSet.Add(importItem);
                }
                #endregion PredefinedTaskSetDetail
            }

            //get serialized data
            return JsonConvert.SerializeObject(exportSet);
        }
        #endregion Export
    }
}
