/*
 * Keeps custom field definitions as one JSON list in settings_cf.json under the settings folder,
 * and maps each EntityType value to a business class and a table name. Loading and saving always
 * handle the whole list, so a definition is changed by loading the list, editing it and saving it
 * back. For every kind the two switch methods handle, the table name equals the name of the class
 * returned. A kind added to one switch needs the matching case in the other.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;


namespace NorneVio.Module.Helpers
{
    public static class HelpersCustomFields {

        /// <summary>
        /// A missing file and JSON that fails to deserialize both yield an empty list, so a corrupt
        /// file looks the same as having no custom fields. An error from ReadAllText is outside the
        /// try and reaches the caller.
        /// </summary>
        public static List<CustomFieldOld> LoadCustomFields() {
            var settingsFile = Path.Combine(Helpers.GetSettingsPath(), "settings_cf.json");
            if (!File.Exists(settingsFile)) return new List<CustomFieldOld>();

            var json = File.ReadAllText(settingsFile);

            try {
                return JsonConvert.DeserializeObject<List<CustomFieldOld>>(json);
            }
            catch (Exception) {
                return new List<CustomFieldOld>();
            }
        }

        /// <summary>
        /// Overwrites the file with the whole list. Serialization sits outside the try, so its
        /// exceptions reach the caller, while a failed write returns false.
        /// </summary>
        public static bool SaveCustomFields(List<CustomFieldOld> customFields) {
            var settingsFile = Path.Combine(Helpers.GetSettingsPath(), "settings_cf.json");

            var json = JsonConvert.SerializeObject(customFields);
            try {
                File.WriteAllText(settingsFile, json);
                return true;
            }
            catch (Exception) {
                return false;

            }
        }


        /// <summary>
        /// Three kinds map to classes with a different name: Contact to Employee, LanguageDirection
        /// to LanguageCombination and Income to IncomeOther. Any kind not listed returns null,
        /// which callers have to handle.
        /// </summary>
        public static Type GetCustomFieldType(EntityType typeEnum) {

            switch (typeEnum) {
                case EntityType.Contractor:
                    return typeof(Contractor);
                case EntityType.Currency:
                    return typeof(Currency);
                case EntityType.Customer:
                    return typeof(Customer);
                case EntityType.Contact:
                    return typeof(Employee);
                case EntityType.DefaultPrice:
                    return typeof(DefaultPrice);
                case EntityType.Language:
                    return typeof(Language);
                case EntityType.LanguageDirection:
                    return typeof(LanguageCombination);
                case EntityType.PaymentMethod:
                    return typeof(PaymentMethod);
                case EntityType.Tax:
                    return typeof(Tax);
                case EntityType.Unit:
                    return typeof(Unit);
                case EntityType.WorkField:
                    return typeof(WorkingField);
                case EntityType.WorkType:
                    return typeof(WorkingType);
                case EntityType.CreditNote:
                    return typeof(CreditNote);
                case EntityType.Expense:
                    return typeof(Expense);
                case EntityType.Income:
                    return typeof(IncomeOther);
                case EntityType.Invoice:
                    return typeof(Invoice);
                case EntityType.InvoiceDetail:
                    return typeof(InvoiceDetail);
                case EntityType.Payment:
                    return typeof(Payment);
                case EntityType.PaymentOut:
                    return typeof(PaymentOut);
                case EntityType.TranslationAssignment:
                    return typeof(TranslationAssignment);
                case EntityType.TranslationJob:
                    return typeof(TranslationJob);
                case EntityType.TranslationJobDetail:
                    return typeof(TranslationJobDetail);
                case EntityType.TranslationJobReceivable:
                    return typeof(TranslationJobReceivable);
                case EntityType.TranslationProject:
                    return typeof(TranslationProject);
                case EntityType.Quote:
                    return typeof(Quote);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives the same names as GetCustomFieldType's classes, including the three renamed kinds.
        /// Unlisted kinds return null.
        /// </summary>
        public static string GetCustomFieldTableName(EntityType typeEnum) {
            switch (typeEnum) {
                case EntityType.Contractor:
                    return "Contractor";
                case EntityType.Currency:
                    return "Currency";
                case EntityType.Customer:
                    return "Customer";
                case EntityType.Contact:
                    return "Employee";
                case EntityType.DefaultPrice:
                    return "DefaultPrice";
                case EntityType.Language:
                    return "Language";
                case EntityType.LanguageDirection:
                    return "LanguageCombination";
                case EntityType.PaymentMethod:
                    return "PaymentMethod";
                case EntityType.Tax:
                    return "Tax";
                case EntityType.Unit:
                    return "Unit";
                case EntityType.WorkField:
                    return "WorkingField";
                case EntityType.WorkType:
                    return "WorkingType";
                case EntityType.CreditNote:
                    return "CreditNote";
                case EntityType.Expense:
                    return "Expense";
                case EntityType.Income:
                    return "IncomeOther";
                case EntityType.Invoice:
                    return "Invoice";
                case EntityType.InvoiceDetail:
                    return "InvoiceDetail";
                case EntityType.Payment:
                    return "Payment";
                case EntityType.PaymentOut:
                    return "PaymentOut";
                case EntityType.TranslationAssignment:
                    return "TranslationAssignment";
                case EntityType.TranslationJob:
                    return "TranslationJob";
                case EntityType.TranslationJobDetail:
                    return "TranslationJobDetail";
                case EntityType.TranslationJobReceivable:
                    return "TranslationJobReceivable";
                case EntityType.TranslationProject:
                    return "TranslationProject";
                case EntityType.Quote:
                    return "Quote";
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// One saved custom field definition. EntityType and ValueType are plain integers, so the JSON
    /// stores them as numbers, and SelectionValues is kept as a single string.
    /// </summary>
    public class CustomFieldOld {
        public int EntityType { get; set; }
        public string FieldName { get; set; }
        public string FieldCaption { get; set; }
        public int ValueType { get; set; }
        public int MaxLength { get; set; }
        public string SelectionValues { get; set; }
        public bool Created { get; set; }
    }


}
