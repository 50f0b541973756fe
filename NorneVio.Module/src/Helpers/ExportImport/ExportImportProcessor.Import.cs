/*
 * Reads a UTF-8 JSON backup into an ExportV3 object graph and recreates every record it holds as
 * new persistent objects in the given XPO-backed object space. The exported IDs are copied onto
 * the new objects, so links between records survive. The one method walks the sets in a fixed
 * dependency order: reference lists first, then the user profile, vendors, clients and contacts,
 * and then projects, quotes, jobs, invoices, payments and assignments. After each parent set is
 * created, the object space is queried into a local list, and later sets resolve their foreign IDs
 * against those lists by ID. Progress text goes to LongOperations throughout, and one
 * CommitChanges at the end either persists everything or reports the error.
 */
using System;
using DevExpress.ExpressApp;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using Newtonsoft.Json;
using System.Text;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace NorneVio.Module.Helpers.ExportImport
{
    /// <summary>
    /// Holds only the static import routine and keeps no state of its own. Everything shared
    /// between the import steps lives in local lookup lists inside BeginImport and in the object
    /// space passed to it.
    /// </summary>
    public partial class ExportImportProcessor
    {
        /// <summary>
        /// Runs the whole import in one call. The os argument is cast to XPObjectSpace for every
        /// new object, so an object space of another type fails with InvalidCastException at the
        /// first record. application is checked for null only on the parse-failure path; every
        /// other status update passes it straight to LongOperations. Nothing is committed until the
        /// final try block. An exception thrown by any earlier step therefore leaves the created
        /// objects uncommitted in os and propagates to the caller.
        /// </summary>
        public static void BeginImport(XafApplication application, Byte[] fileContents, IObjectSpace os)
        {
            // Stays null when parsing fails, and the catch below returns before it is read.
            ExportV3 export3 = null;                        
            // The bytes are always decoded as UTF-8. Invalid UTF-8 sequences in a file saved in
            // another encoding become replacement characters, or they make the JSON unparseable.
            var fileData = Encoding.UTF8.GetString(fileContents);

            // Any exception from deserialization is treated as an incompatible file. Malformed
            // JSON and values that cannot be converted to the ExportV3 property types both end up
            // in the catch.
            try
            {                
                export3 = JsonConvert.DeserializeObject<ExportV3>(fileData);
            }
            catch
            {
                // Without an application there is no one to report to, so the method simply
                // returns. No object has been added to os yet, so the object space is left as it
                // was.
                if (application != null)
                {
                    // Stops the long operation first, then shows the localized IncompatibleFormat
                    // text from the Messages\ExportImport group as an error.
                    LongOperations.StopLongOperation(application);
                    Helpers.ShowMessage(application, CaptionHelper.GetLocalizedText("Messages\\ExportImport", "IncompatibleFormat"), InformationType.Error);
                }

                return;
            }

            // Every section below follows the same pattern. A set that is null in the file is
            // skipped entirely. A present set creates one new object per entry, carrying the
            // exported Id. An empty array creates nothing but still posts its status text.
            if (export3.ExportImportAppSettingSet != null)
            {
                // The first argument is the section label shown to the user; "Importing..." is the
                // same for every section.
                LongOperations.UpdateLongOperationStatus(application, "Settings", "Importing...");

                foreach (var dto in export3.ExportImportAppSettingSet)
                {
                    // Only entries whose Id is 1 or more are recreated. An entry with Id 0 or a
                    // negative Id is dropped without any message.
                    if (dto.Id >= 1)
                    {
                        // Settings are never looked up later in this method, so unlike most sets
                        // they get no lookup list after their loop.
                        var setting = new AppSetting(((XPObjectSpace)os).Session);
                        setting.Id = dto.Id;
                        setting.ParameterName = dto.ParName;
                        setting.ValueBool = dto.ValueBool;
                        setting.ValueDate = dto.ValueDate;
                        setting.ValueDecimal = dto.ValueDecimal;
                        setting.ValueInt = dto.ValueInt;
                        setting.ValueString = dto.ValueString;
                    }
                }
            }

            if (export3.ExportImportUnitSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Units", "Importing...");

                foreach (var dto in export3.ExportImportUnitSet)
                {                    
                    // Units come first among the reference lists. Work types, unit weights,
                    // analysis settings, task set rows, all rate sets and every line-item set
                    // below resolve UnitId against them.
                    var unit = new Unit(((XPObjectSpace)os).Session);
                    unit.isRestrictedForEditing = true;
                    unit.Id = dto.Id;
                    unit.Name = dto.Name;
                    unit.NameL1 = dto.NameL1;
                    unit.NameL2 = dto.NameL2;
                    unit.NameL3 = dto.NameL3;
                    unit.AdjustmentFactor = dto.AdjFactor;
                    unit.FlatRate = dto.FlatRate;
                    unit.IsTime = dto.IsTime;                    
                }
            }

            // Snapshot of all units in the object space, read after the unit loop so that IDs from
            // the file can be matched against the records just created. ToList copies the result
            // once, and objects created later would not appear in it. For that reason each
            // snapshot is taken right after the set it holds and before the first set that refers
            // to it.
            var units = os.GetObjects<Unit>().ToList();

            if (export3.ExportImportFileTypeSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "File types", "Importing...");

                foreach (var dto in export3.ExportImportFileTypeSet)
                {
                    var entity = new FileType(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                }
            }

            // File types are needed only by the automation rule file types much further down. The
            // list is read here and reused there.
            var fileTypes = os.GetObjects<FileType>().ToList();

            if (export3.ExportImportChecklistSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Checklists", "Importing...");

                foreach (var dto in export3.ExportImportChecklistSet)
                {
                    var entity = new Checklist(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                }
            }

            // Checklists are referenced by checklist items just below and by the three default
            // checklist links on the user profile.
            var checklists = os.GetObjects<Checklist>().ToList();

            // Checklist items have no status message of their own and appear under the Checklists
            // label. An item whose ChecklistId matches no checklist is still created, with a null
            // Checklist.
            if (export3.ExportImportChecklistItemSet != null)
            {
                foreach (var dto in export3.ExportImportChecklistItemSet)
                {
                    var entity = new ChecklistItem(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Contents = dto.Contents;
                    // The number from the file is cast straight to ChecklistPriority. C# enum
                    // casts do not validate, so a value outside the defined members is stored as
                    // that raw number.
                    entity.Priority = (BusinessObjects.Enums.ChecklistPriority)dto.Priority;
                    entity.Checklist = checklists.FirstOrDefault(x => x.Id == dto.ChecklistId);
                }
            }

            if (export3.ExportImportRegionSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Regions", "Importing...");

                foreach (var dto in export3.ExportImportRegionSet)
                {
                    var entity = new Region(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                }
            }

            // Regions must exist before countries, whose optional RegionId is resolved against
            // this list.
            var regions = os.GetObjects<Region>().ToList();

            if (export3.ExportImportCountrySet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Countries", "Importing...");

                foreach (var dto in export3.ExportImportCountrySet)
                {
                    var entity = new Country(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.Code = dto.Code;

                    // RegionId is nullable. A null skips the lookup and leaves Region at whatever
                    // the new object starts with. An ID that matches no region also yields null,
                    // through FirstOrDefault. Every "if (... != null)" lookup below behaves the
                    // same way.
                    if (dto.RegionId != null)
                        entity.Region = regions.FirstOrDefault(x => x.Id == dto.RegionId);
                }
            }

            // Countries are later attached to contractors and customers through their CountryRef
            // property.
            var countries = os.GetObjects<Country>().ToList();

            if (export3.ExportImportWorkingTypeSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Work types", "Importing...");

                foreach (var dto in export3.ExportImportWorkingTypeSet)
                {
                    var entity = new WorkingType(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.Notes = dto.Notes;

                    // The default unit is optional; a work type without one keeps its initial
                    // DefaultUnit.
                    if (dto.DefaultUnitId != null)
                        entity.DefaultUnit = units.FirstOrDefault(x => x.Id == dto.DefaultUnitId);
                }
            }

            // Work types are the most widely shared reference. Analysis settings, workflow rows,
            // unit weights, task set rows, the user profile, every rate set, quote items, job
            // tasks, receivables, invoice rows and assignment rows all resolve WorkTypeId here.
            var workingTypes = os.GetObjects<WorkingType>().ToList();

            if (export3.ExportImportAnalysisSettingsSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Analysis import settings", "Importing...");

                foreach (var dto in export3.ExportImportAnalysisSettingsSet)
                {
                    var entity = new AnalysisImportSettings(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.ImportType = dto.ImportType;
                    // UnitType and ConvertBaseUnit arrive as numbers and are cast to their enums
                    // without a range check, like every other enum field in this import.
                    entity.UnitType = (BusinessObjects.Enums.UnitType)dto.UnitType;
                    entity.ConvertToAnotherUnit = dto.ConvertToAnotherUnit;
                    entity.ConvertBaseUnit = (UnitTypeForConversion)dto.ConvertBaseUnit;
                    entity.ConvertDividend = dto.ConvertDividend;

                    // An analysis setting may name both a work type and a conversion target unit.
                    // Each reference is resolved only when its ID is present.
                    if (dto.WorkTypeId != null)
                        entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);

                    if (dto.ConvertTargetUnitId != null)
                        entity.ConvertTargetUnit = units.FirstOrDefault(x => x.Id == dto.ConvertTargetUnitId);
                }
            }

            // This list is used with First rather than FirstOrDefault by the user, contractors,
            // customers, projects and jobs. If one of those entries names a settings ID that is
            // absent here, First throws InvalidOperationException. That exception escapes the
            // method before the commit, so none of the import is saved.
            var analysisImportSettings = os.GetObjects<AnalysisImportSettings>().ToList();

            if (export3.ExportImportWorkflowSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Workflow", "Importing...");

                foreach (var dto in export3.ExportImportWorkflowSet)
                {
                    var entity = new Workflow(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                }
            }

            // Workflows are referenced by their own rows just below and by translation projects.
            var workflows = os.GetObjects<Workflow>().ToList();

            // Rows of a workflow, placed by Order and optionally tied to a work type. WorkflowId
            // is matched without a null check, so an unknown ID leaves Workflow null while the row
            // is still created.
            if (export3.ExportImportWorkflowItemSet != null)
            {
                foreach (var dto in export3.ExportImportWorkflowItemSet)
                {
                    var entity = new WorkflowDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Workflow = workflows.FirstOrDefault(x => x.Id == dto.WorkflowId);
                    entity.Order = dto.Order;

                    if (dto.WorkTypeId != null)
                        entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                }
            }

            // Unit weights reuse the Units status text. Each weight needs both a unit and a work
            // type, so this set has to come after work types even though it belongs to units.
            if (export3.ExportImportUnitWeightSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Units", "Importing...");

                foreach (var dto in export3.ExportImportUnitWeightSet)
                {                    
                    var entity = new UnitWeight(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.AdjustmentFactor = dto.AdjFactor;
                }
            }

            if (export3.ExportImportCurrencySet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Currencies", "Importing...");

                foreach (var dto in export3.ExportImportCurrencySet)
                {
                    var entity = new Currency(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.Symbol = dto.Symbol;
                }
            }

            // Currencies are resolved by almost every financial record below: rates, prices,
            // payment methods, customers, contractors, projects, jobs, invoices, payments,
            // expenses and assignments.
            var currencies = os.GetObjects<Currency>().ToList();

            // Each rate row is a dated value for one currency, so several rows may point at the
            // same currency.
            if (export3.ExportImportCurrencyRateSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Currency rates", "Importing...");

                foreach (var dto in export3.ExportImportCurrencyRateSet)
                {
                    var entity = new CurrencyRate(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Rate = dto.Rate;
                    entity.Date = dto.Date;
                }
            }

            if (export3.ExportImportWorkFieldCategorySet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Field categories", "Importing...");

                foreach (var dto in export3.ExportImportWorkFieldCategorySet)
                {
                    var entity = new WorkingFieldCategory(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                }
            }

            // Field categories feed WorkingField.Category and also the WorkFieldCategory of the
            // vendor, customer and general rate sets.
            var cats = os.GetObjects<WorkingFieldCategory>().ToList();

            if (export3.ExportImportWorkFieldSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Specializations", "Importing...");

                foreach (var dto in export3.ExportImportWorkFieldSet)
                {
                    var entity = new WorkingField(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;

                    // CategoryId is matched without a null check; an unmatched or null ID leaves
                    // Category null.
                    entity.Category = cats.FirstOrDefault(x => x.Id == dto.CategoryId);
                }
            }

            // Specializations are later matched by contractor work fields and by the Field of
            // projects and jobs.
            var workFields = os.GetObjects<WorkingField>().ToList();

            if (export3.ExportImportLanguageSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Languages", "Importing...");

                foreach (var dto in export3.ExportImportLanguageSet)
                {
                    var entity = new Language(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.Iso2 = dto.Iso2;
                    entity.Iso3 = dto.Iso3;
                }
            }

            // Languages back the language pairs, a contractor's native language and the source and
            // target languages of projects.
            var languages = os.GetObjects<Language>().ToList();

            if (export3.ExportImportLanguageCombinationSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Language pairs", "Importing...");

                foreach (var dto in export3.ExportImportLanguageCombinationSet)
                {
                    // A pair is two independent lookups into the languages list, so one side can
                    // end up null while the other is set.
                    var entity = new LanguageCombination(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.LanguageSource = languages.FirstOrDefault(x => x.Id == dto.LanguageSourceId);
                    entity.LanguageTarget = languages.FirstOrDefault(x => x.Id == dto.LanguageTargetId);
                }
            }

            // Language pairs are used by every rate set, contractor languages, quote items, jobs
            // and the user's default pair.
            var langCombinations = os.GetObjects<LanguageCombination>().ToList();

            if (export3.ExportImportMessageTemplateSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Message templates", "Importing...");

                foreach (var item in export3.ExportImportMessageTemplateSet)
                {
                    // Only Notes, Text and Subject are copied from the file; Name is not among the
                    // exported fields used here.
                    var entity = new MessageTemplate(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = item.Id;
                    entity.Notes = item.Notes;
                    entity.Text = item.Text;
                    entity.Subject = item.Subject;
                    // Name still holds whatever the new object was constructed with. When
                    // Helpers.IsNullOrWhiteSpace reports it as blank, it is given the literal
                    // "Template", so every imported template with a blank name shares that name.
                    if (Helpers.IsNullOrWhiteSpace(entity.Name))
                        entity.Name = "Template";
                }
            }

            // Unlike most snapshots this one is not copied with ToList. The automation rule
            // lookups below run FirstOrDefault directly over the collection returned by
            // GetObjects.
            var messageTemplates = os.GetObjects<MessageTemplate>();

            if (export3.ExportImportExpenseCategorySet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Expense categories", "Importing...");

                foreach (var dto in export3.ExportImportExpenseCategorySet)
                {
                    var entity = new ExpenseCategory(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                }
            }

            if (export3.ExportImportExpenseTypeSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Expense types", "Importing...");

                foreach (var dto in export3.ExportImportExpenseTypeSet)
                {
                    var entity = new ExpenseType(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    // The category is fetched by key through the object space rather than from a
                    // preloaded list, and CategoryId is passed without a null check.
                    entity.Category = os.GetObjectByKey<ExpenseCategory>(dto.CategoryId);
                }
            }

            // Expense types serve two roles: expenses match ExpenseTypeId against them, and other
            // income matches IncomeTypeId against the same list.
            var expenseTypes = os.GetObjects<ExpenseType>().ToList();

            if (export3.ExportImportFuzzyTypeSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Fuzzy types", "Importing...");

                foreach (var dto in export3.ExportImportFuzzyTypeSet)
                {
                    var entity = new FuzzyType(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.SortOrder = dto.SortOrder;
                    // MatchType is cast from its stored number to FuzzyTypeMatch. MatchMin and
                    // MatchMax become the band limits FuzzyBandMin and FuzzyBandMax unchanged.
                    entity.MatchType = (BusinessObjects.Enums.FuzzyTypeMatch)dto.MatchType;
                    entity.FuzzyBandMin = dto.MatchMin;
                    entity.FuzzyBandMax = dto.MatchMax;
                }
            }

            var fuzzyTypes = os.GetObjects<FuzzyType>().ToList();

            if (export3.ExportImportFuzzyTypeKitSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Fuzzy schemes", "Importing...");

                foreach (var dto in export3.ExportImportFuzzyTypeKitSet)
                {
                    var entity = new FuzzyTypeKit(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                }
            }

            // Fuzzy schemes (FuzzyTypeKit) are the sets that the user, contractors and customers
            // take as DefaultFuzzyTypeSet, and that projects, quotes, jobs and assignments take as
            // FuzzyScheme.
            var fuzzySchemes = os.GetObjects<FuzzyTypeKit>().ToList();

            // Each scheme row pairs one fuzzy type with one scheme and a Factor, so both the
            // fuzzyTypes and fuzzySchemes lists must already exist.
            if (export3.ExportImportFuzzyTypeKitDetailSet != null)
            {
                foreach (var dto in export3.ExportImportFuzzyTypeKitDetailSet)
                {
                    var entity = new FuzzyTypeKitDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Factor = dto.Factor;
                    entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                    entity.FuzzyTypeKit = fuzzySchemes.FirstOrDefault(x => x.Id == dto.FuzzyTypeKitId);
                }
            }

            if (export3.ExportImportPredefinedTaskSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Task sets", "Importing...");

                foreach (var dto in export3.ExportImportPredefinedTaskSet)
                {
                    var entity = new PredefinedTaskSet(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                }
            }

            // Task set rows below attach to these sets by PredefinedTaskSetId.
            var predefinedTaskSets = os.GetObjects<PredefinedTaskSet>().ToList();

            if (export3.ExportImportPredefinedTaskSetDetailSet != null)
            {
                foreach (var dto in export3.ExportImportPredefinedTaskSetDetailSet)
                {
                    // A task set row holds a quantity and notes plus three optional references:
                    // work type, unit and fuzzy type. Each reference is resolved only when its ID
                    // is present.
                    var entity = new PredefinedTaskSetDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.PredefinedTaskSet = predefinedTaskSets.FirstOrDefault(x => x.Id == dto.PredefinedTaskSetId);
                    entity.Quantity = dto.Quantity;
                    entity.Notes = dto.Notes;

                    if (dto.WorkTypeId != null)
                        entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);

                    if (dto.UnitId != null)
                        entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);

                    if (dto.FuzzyTypeId != null)
                        entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                }
            }

            if (export3.ExportImportPlannerExceptionSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Planner exceptions", "Importing...");

                foreach (var dto in export3.ExportImportPlannerExceptionSet)
                {
                    // Planner exceptions stand alone: a date with a volume and no reference to any
                    // other record.
                    var entity = new PlannerException(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Date = dto.Date;
                    entity.Volume = dto.Volume;
                }
            }

            if (export3.ExportImportTaxSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Taxes", "Importing...");

                foreach (var dto in export3.ExportImportTaxSet)
                {
                    var entity = new Tax(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.Rate = dto.Rate;
                }
            }

            // Taxes are referenced by the user's default tax, contractor and customer default
            // taxes, quotes, expenses and both kinds of invoices, each with up to three tax slots.
            var taxes = os.GetObjects<Tax>().ToList();

            if (export3.ExportImportFavoriteSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Favorites", "Importing...");

                foreach (var dto in export3.ExportImportFavoriteSet)
                {
                    var entity = new FavoriteItem(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.Category = dto.Category;
                    entity.Comment = dto.Comment;
                    entity.Image = dto.Image;
                    entity.Shortcut = dto.Shortcut;
                    // Shortcut and ShortcutObjectKey are copied as stored values; nothing here
                    // checks that the object they name was imported.
                    entity.ShortcutObjectKey = dto.ShortcutObjectKey;
                }
            }

            if (export3.ExportImportEmailAccountSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "E-mail accounts", "Importing...");

                foreach (var dto in export3.ExportImportEmailAccountSet)
                {
                    // E-mail accounts are copied field by field, with Login and Password exactly
                    // as the file holds them. They are later looked up by automation rules.
                    var entity = new EmailAccount(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.FromName = dto.FromName;
                    entity.Login = dto.Login;
                    entity.Password = dto.Password;
                    entity.Port = dto.Port;
                    entity.Default = dto.Default;
                    entity.SSL = dto.SSL;
                    entity.Smtp = dto.Smtp;
                }
            }

            // Like messageTemplates, this list is not copied with ToList before the automation
            // rule lookups.
            var emailAccounts = os.GetObjects<EmailAccount>();

            if (export3.ExportImportAutomationRuleSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Automation rules", "Importing...");

                foreach (var dto in export3.ExportImportAutomationRuleSet)
                {
                    var entity = new AutomationRule(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.MessageSubject = dto.MessageSubject;
                    entity.RuleBehavior = (BusinessObjects.Enums.AutomationRuleBehavior)dto.RuleBehavior;
                    // MessageTemplate and EmailAccount in the DTO are nullable IDs rather than
                    // objects, and .Value is read only after the null check.
                    if (dto.MessageTemplate != null)
                        entity.MessageTemplate = messageTemplates.FirstOrDefault(x => x.Id == dto.MessageTemplate.Value);

                    if (dto.EmailAccount != null)
                        entity.MailAccount = emailAccounts.FirstOrDefault(x => x.Id == dto.EmailAccount.Value);
                }
            }

            var automationRules = os.GetObjects<AutomationRule>().ToList();

            if (export3.ExportImportAutomationRuleFileTypeSet != null)
            {
                foreach (var dto in export3.ExportImportAutomationRuleFileTypeSet)
                {
                    // Entries without an AutomationRuleId are skipped entirely instead of being
                    // created unattached. FileTypeId is optional and may leave FileType unset.
                    if (dto.AutomationRuleId != null)
                    {
                        var entity = new AutomationRuleFileType(((XPObjectSpace)os).Session);
                        entity.isRestrictedForEditing = true;
                        entity.Id = dto.Id;
                        entity.Source = (FileTypeSource)dto.FileTypeSource;
                        entity.AutomationRule = automationRules.FirstOrDefault(x => x.Id == dto.AutomationRuleId.Value);

                        if (dto.FileTypeId != null)
                            entity.FileType = fileTypes.FirstOrDefault(x => x.Id == dto.FileTypeId.Value);
                    }
                }
            }

            // The user profile is applied after the reference lists because it points at
            // currencies, fuzzy schemes, language pairs, work types, taxes, checklists and
            // analysis settings.
            if (export3.ExportImportUserSet != null)
            {                
                LongOperations.UpdateLongOperationStatus(application, "User settings", "Importing...");

                foreach (var dto in export3.ExportImportUserSet)
                {
                    // Takes the first User already in the object space, or creates one when there
                    // is none. The same record is taken on every pass, so if the set holds several
                    // entries each one overwrites the previous values and the last entry's values
                    // remain.
                    var user = os.GetObjects<BusinessObjects.User>().FirstOrDefault(); ;

                    if (user == null)
                        user = new User(((XPObjectSpace)os).Session);

                    user.isRestrictedForEditing = true;
                    // These references are matched without a null check; a null or unknown ID
                    // simply gives null.
                    user.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    user.DefaultFuzzyTypeSet = fuzzySchemes.FirstOrDefault(x => x.Id == dto.DefaultFuzzyTypeSetId);
                    user.Phone = dto.Phone;
                    user.Address = dto.Address;
                    user.Email = dto.Email;
                    user.VAT = dto.VAT;
                    user.Birthday = dto.Birthday;
                    user.LastName = dto.LastName;
                    user.Skype = dto.Skype;                    
                    user.State = dto.State;
                    user.Address2 = dto.Address2;
                    user.WebProz = dto.WebProz;
                    user.City = dto.City;
                    user.Web = dto.Web;
                    user.WebLinkedIn = dto.WebLinkedIn;
                    user.CompanyName = dto.CompanyName;
                    user.WebFacebook = dto.WebFacebook;
                    user.WebTransCafe = dto.WebTransCafe;
                    user.Country = dto.Country;
                    user.WebTwitter = dto.WebTwitter;
                    user.Zip = dto.Zip;
                    user.Fax = dto.Fax;
                    user.CareerStartYear = dto.CareerStartYear;
                    user.DefaultInternalDirs = dto.DefaultInternalDirs;
                    user.DefaultJobFolderName = dto.DefaultJobFolderName;
                    user.DefaultJobsDir = dto.DefaultJobsDir;
                    user.DefaultLanguageCombination = langCombinations.FirstOrDefault(x => x.Id == dto.DefaultLanguageCombinationId);
                    user.DefaultWorkType = workingTypes.FirstOrDefault(x => x.Id == dto.DefaultWorkTypeId);
                    user.DefaultTax = taxes.FirstOrDefault(x => x.Id == dto.DefaultTaxId);
                    user.FirstName = dto.FirstName;
                    user.LogoEmbed = dto.LogoEmbed;
                    user.PersonalDetails = dto.PersonalDetails;
                    user.PersonalSlogan = dto.PersonalSlogan;
                    user.ProzAccessToken = dto.ProzAccessToken;
                    user.ProzAccessTokenDue = dto.ProzAccessTokenDue;
                    user.ProzId = dto.ProzId;
                    user.ProzLastCheck = dto.ProzLastCheck;
                    user.ProzManualMode = dto.ProzManualMode;
                    user.ProzPlusSubscriber = dto.ProzPlusSubscriber;
                    user.ProzRefreshToken = dto.ProzRefreshToken;
                    user.SetInvoiceAccent = dto.SetInvoiceAccent;
                    user.SetInvoiceSubscription = dto.SetInvoiceSubscription;
                    user.StandardSchedulerSubject = dto.StandardSchedulerSubject;
                    user.TaxId = dto.TaxId;
                    user.UserPhotoEmbed = dto.UserPhotoEmbed;
                    user.AssignmentNumberFormat = dto.AssignmentNumberFormat;
                    user.EarnAccountType = dto.EarnAccountType;
                    user.EarningAccountingMethod = (EarningAccountingMethod)dto.EarningAccountingMethod;
                    user.GoogleCalendarTextInvoice = dto.GoogleCalendarTextInvoice;
                    user.InvoiceFileName = dto.InvoiceFileName;
                    user.InvoiceNumberFormat = dto.InvoiceNumberFormat;
                    user.InvoiceNumberResetEachMonth = dto.InvoiceNumberResetEachMonth;
                    user.InvoiceNumberResetEachYear = dto.InvoiceNumberResetEachYear;
                    user.InvoiceNumberResetDate = dto.InvoiceNumberResetDate;
                    user.InvoiceSaveDir = dto.InvoiceSaveDir;
                    user.JobNumberFormat = dto.JobNumberFormat;
                    user.JobNumberResetEachYear = dto.JobNumberResetEachYear;
                    user.NumberingSystem = (NumberingSystem)dto.NumberingSystem;
                    user.ProductivityAllocationMethod = (JobAllocationMethod)dto.ProductivityAllocationMethod;
                    user.ProductivityCapacity = dto.ProductivityCapacity;
                    user.ProductivityDayEnd = dto.ProductivityDayEnd;
                    user.ProductivityDayStart = dto.ProductivityDayStart;
                    user.ProductivityMinCapacityEvenly = dto.ProductivityMinCapacityEvenly;
                    user.SchedulerAddInvoices = dto.SchedulerAddInvoices;
                    user.UseGoogleCalendar = dto.UseGoogleCalendar;
                    user.UseGoogleCalendarInvoice = dto.UseGoogleCalendarInvoice;
                    user.UseScheduler = dto.UseScheduler;
                    user.UseSchedulerWorkloadPlannerSync = dto.UseSchedulerWorkloadPlannerSync;
                    user.UseWorkLoadPlanner = dto.UseWorkLoadPlanner;
                    user.WebPortal = dto.WebPortal;
                    user.ProductivityIncludeWeekends = dto.ProductivityIncludeWeekends;
                    user.ShowLanguagePairsAsCodes = dto.ShowLanguagePairsAsCodes;
                    user.QuoteDefaultPaymentTerms = dto.QuoteDefaultPaymentTerms;
                    user.QuoteAlwaysCreateProjectOnAccept = dto.QuoteAlwaysCreateProjectOnAccept;
                    user.DefaultPOTemplate = dto.DefaultPOTemplate;
                    // A missing financial year start falls back to 1 January of the year the
                    // import runs in. For example, an import run on any day of year Y sets it to 1
                    // January of year Y.
                    if (dto.FinancialYearStart != null)
                        user.FinancialYearStart = dto.FinancialYearStart.Value;
                    else
                        user.FinancialYearStart = new DateTime(DateTime.Now.Year, 1, 1);

                    // The database version is taken from SessionParameters and not from the file,
                    // so the profile always records the version of the running program.
                    user.DatabaseVersion = SessionParameters.DatabaseVersion;
                    user.AssignmentsResetNumberingEachYear = dto.AssignmentsResetNumberingEachYear;
                    user.UseCategorizedAssignmentList = dto.UseCategorizedAssignmentList;
                    // Day start and day end earlier than SessionParameters.MinDatabaseDate are
                    // replaced with today at 08:00 and today at 18:00. For an import run at 14:37,
                    // a too-early ProductivityDayStart becomes today 08:00:00.
                    if (user.ProductivityDayStart < SessionParameters.MinDatabaseDate)
                        user.ProductivityDayStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0);
                    if (user.ProductivityDayEnd < SessionParameters.MinDatabaseDate)
                        user.ProductivityDayEnd = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 18, 0, 0);
                    // An access token due date earlier than the minimum is set to one day before
                    // the moment of import, so it lies in the past.
                    if (user.ProzAccessTokenDue < SessionParameters.MinDatabaseDate)
                        user.ProzAccessTokenDue = DateTime.Now.AddDays(-1);
                    // ProzRefreshTokenDue is not copied from the file above, so this check applies
                    // to whatever value the User record already held.
                    if (user.ProzRefreshTokenDue < SessionParameters.MinDatabaseDate)
                        user.ProzRefreshTokenDue = DateTime.Now.AddDays(-1);

                    if (dto.GroupShareWtTranslationId != null)
                        user.SDLGroupShareWorkTypeTranslation = workingTypes.FirstOrDefault(x => x.Id == dto.GroupShareWtTranslationId);

                    if (dto.GroupShareWtReviewId != null)
                        user.SDLGroupShareWorkTypeReview = workingTypes.FirstOrDefault(x => x.Id == dto.GroupShareWtReviewId);

                    if (dto.GroupShareWtFinalizationId != null)
                        user.SDLGroupShareWorkTypeFinalization = workingTypes.FirstOrDefault(x => x.Id == dto.GroupShareWtFinalizationId);

                    if (dto.DefaultChecklistAssignments != null)
                        user.DefaultChecklistAssignments = checklists.FirstOrDefault(x => x.Id == dto.DefaultChecklistAssignments.Value);

                    if (dto.DefaultChecklistJobs != null)
                        user.DefaultChecklistJob = checklists.FirstOrDefault(x => x.Id == dto.DefaultChecklistJobs.Value);

                    if (dto.DefaultChecklistProjects != null)
                        user.DefaultChecklistProjects = checklists.FirstOrDefault(x => x.Id == dto.DefaultChecklistProjects.Value);

                    // Uses First, so a default analysis settings ID missing from
                    // analysisImportSettings throws here instead of leaving the link null.
                    if (dto.DefaultAnalysisImportSettingsId != null)
                        user.DefaultAnalysisImportSettings = analysisImportSettings.First(x => x.Id == dto.DefaultAnalysisImportSettingsId.Value);

                    // Invoked once per user entry, after every field above has been assigned.
                    user.ProgramSettings.SaveProgramSettings();                    
                }
            }

            if (export3.ExportImportContractorSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Contractors", "Importing...");

                foreach (var dto in export3.ExportImportContractorSet)
                {
                    // Vendors come after currencies, fuzzy schemes, countries, units, languages,
                    // taxes and analysis settings, because their defaults are resolved against all
                    // of those lists.
                    var contractor = new Contractor(((XPObjectSpace)os).Session);
                    contractor.isRestrictedForEditing = true;
                    contractor.Address = dto.Address;
                    contractor.Id = dto.Id;
                    contractor.Name = dto.Name;
                    contractor.Address2 = dto.Address2;
                    contractor.Birthday = dto.Birthday;
                    contractor.City = dto.City;
                    contractor.CompanyName = dto.CompanyName;
                    // ContractorType, DefaultInvoiceDueDateType and EmploymentStatus are all plain
                    // casts of stored numbers to their enums.
                    contractor.ContractorType = (BusinessObjects.Enums.ContractorType)dto.ContractorType;
                    contractor.DateAdded = dto.DateAdded;
                    contractor.Email = dto.Email;
                    contractor.Email2 = dto.Email2;
                    contractor.LastName = dto.LastName;
                    contractor.Notes = dto.Notes;
                    contractor.Phone = dto.Phone;
                    contractor.Photo = dto.Photo;
                    contractor.Skype = dto.Skype;
                    contractor.State = dto.State;
                    contractor.VAT = dto.VAT;
                    contractor.Web = dto.Web;
                    contractor.WebFacebook = dto.WebFacebook;
                    contractor.WebLinkedIn = dto.WebLinkedIn;
                    contractor.WebProz = dto.WebProz;
                    contractor.WebTransCafe = dto.WebTransCafe;
                    contractor.WebTwitter = dto.WebTwitter;
                    contractor.Zip = dto.Zip;
                    contractor.DefaultInvoiceDueDateDays = dto.DefInvoiceDueDateDays;
                    contractor.DefaultInvoiceDueDateType = (BusinessObjects.Enums.InvoiceDefaultDueDateType)dto.DefInvoiceDueDateType;
                    contractor.MemsourceId = dto.MemsourceId;
                    contractor.EmploymentStatus = (BusinessObjects.Enums.EmploymentStatus)dto.EmploymentStatus;
                    contractor.Title = dto.Title;
                    contractor.ServicesProvided = dto.ServicesProvided;
                    contractor.Phone2 = dto.Phone2;
                    contractor.Fax = dto.Fax;
                    contractor.StudioName = dto.StudioName;
                    contractor.OtherMessagingAppId1 = dto.OtherMessagingAppId1;
                    contractor.OtherMessagingAppId2 = dto.OtherMessagingAppId2;
                    contractor.DefaultPOTemplate = dto.DefaultPOTemplate;
                    
                    // Each optional default below is resolved only when its ID is present; an ID
                    // with no match still leaves the property null.
                    if (dto.DefaultCurrencyId != null)
                        contractor.DefaultCurrency = currencies.FirstOrDefault(x => x.Id == dto.DefaultCurrencyId.Value);
                    
                    if (dto.DefaultFuzzyTypeSetId != null)
                        contractor.DefaultFuzzyTypeSet = fuzzySchemes.FirstOrDefault(x => x.Id == dto.DefaultFuzzyTypeSetId.Value);
                    
                    if (dto.CountryId != null)
                        contractor.CountryRef = countries.FirstOrDefault(x => x.Id == dto.CountryId.Value);

                    if (dto.DefaultUnitId != null)
                        contractor.DefaultUnit = units.FirstOrDefault(x => x.Id == dto.DefaultUnitId.Value);

                    if (dto.NativeLanguageId != null)
                        contractor.NativeLanguage = languages.FirstOrDefault(x => x.Id == dto.NativeLanguageId.Value);

                    if (dto.DefaultTax1 != null)
                        contractor.DefaultTax1 = taxes.FirstOrDefault(x => x.Id == dto.DefaultTax1.Value);

                    if (dto.DefaultTax2 != null)
                        contractor.DefaultTax2 = taxes.FirstOrDefault(x => x.Id == dto.DefaultTax2.Value);

                    if (dto.DefaultTax3 != null)
                        contractor.DefaultTax3 = taxes.FirstOrDefault(x => x.Id == dto.DefaultTax3.Value);

                    // First throws when no analysis settings carry this ID, which stops the whole
                    // import before the commit.
                    if (dto.DefaultAnalysisImportSettingsId != null)
                        contractor.DefaultAnalysisImportSettings = analysisImportSettings.First(x => x.Id == dto.DefaultAnalysisImportSettingsId.Value);
                }
            }            

            // Vendors are matched by prices, languages, payment methods, work fields, the
            // ResponsiblePerson of projects, quotes and jobs, and by assignments, pick-ups,
            // incoming invoices and outgoing payments.
            var contractors = os.GetObjects<Contractor>().ToList();

            if (export3.ExportImportContractorPriceSet != null)
            {
                foreach (var dto in export3.ExportImportContractorPriceSet)
                {
                    // A vendor rate is keyed by vendor, work type, language pair, unit, fuzzy
                    // type, currency, field category and activation date. Every reference is
                    // matched without a null check, so each missing one is left null.
                    var entity = new ContractorDefaultPrice(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.DateActive = dto.DateActive;
                    entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                    entity.LanguageCombination = langCombinations.FirstOrDefault(x => x.Id == dto.LanguageId);
                    entity.RateValue = dto.Rate;
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.WorkFieldCategory = cats.FirstOrDefault(x => x.Id == dto.WorkFieldCategoryId);
                }
            }

            if (export3.ExportImportContractorLanguageSet != null)
            {
                foreach (var dto in export3.ExportImportContractorLanguageSet)
                {
                    var entity = new ContractorLanguage(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    // Language receives a language pair from langCombinations, matched by
                    // LanguageId, and not a single language.
                    entity.Language = langCombinations.FirstOrDefault(x => x.Id == dto.LanguageId);
                    entity.Fluency = dto.Fluency;
                }
            }

            if (export3.ExportImportContractorPaymentMethodSet != null)
            {
                foreach (var dto in export3.ExportImportContractorPaymentMethodSet)
                {
                    var entity = new ContractorPaymentMethod(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    entity.Details = dto.Details;
                    // The currency of a vendor payment method is optional; the other fields are
                    // copied directly.
                    if (dto.CurrencyId != null)
                        entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId.Value);
                }
            }

            if (export3.ExportImportContractorWorkFieldSet != null)
            {
                foreach (var dto in export3.ExportImportContractorWorkFieldSet)
                {
                    var entity = new ContractorWorkField(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    // A vendor-to-specialization link needs both lists; an unmatched ID on either
                    // side still creates the link with that side null.
                    entity.WorkField = workFields.FirstOrDefault(x => x.Id == dto.WorkFieldId);
                }
            }

            if (export3.ExportImportContractorMilestoneSet != null)
            {
                foreach (var dto in export3.ExportImportContractorMilestoneSet)
                {
                    var entity = new ContractorMilestone(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    // The vendor is fetched by key through the object space, like expense
                    // categories, rather than from the contractors list.
                    entity.Contractor = os.GetObjectByKey<Contractor>(dto.ContractorId);
                    entity.Comments = dto.Comments;
                    entity.MDate = dto.MDate;
                    entity.Subject = dto.Subject;
                    entity.AlarmTime = dto.AlarmTime;
                    entity.IsPostponed = dto.IsPostponed;
                    entity.Results = dto.Results;
                }
            }

            if (export3.ExportImportPaymentMethodSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Payment methods", "Importing...");

                foreach (var dto in export3.ExportImportPaymentMethodSet)
                {
                    // Company payment methods must exist before customers, whose
                    // DefaultPaymentMethodId resolves against them.
                    var entity = new PaymentMethod(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Details = dto.Details;
                    entity.Archived = dto.Archived;
                    entity.ArchiveNotes = dto.ArchiveNotes;
                    entity.IsDefault = dto.IsDefault;
                    entity.Notes = dto.Notes;
            }
            }

            // Payment methods are used by customers' DefaultPaymentMethod, by incoming payments
            // and by the Account of outgoing payments.
            var paymentMethods = os.GetObjects<PaymentMethod>().ToList();

            if (export3.ExportImportCustomerCategorySet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Customer categories", "Importing...");

                foreach (var dto in export3.ExportImportCustomerCategorySet)
                {
                    var entity = new CustomerCategory(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;
                }
            }

            // Customer categories are attached below through CategoryId.
            var customerCategories = os.GetObjects<CustomerCategory>().ToList();

            if (export3.ExportImportCustomerSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Customers", "Importing...");

                foreach (var dto in export3.ExportImportCustomerSet)
            {
                    // Customers are created first without their parent link. ParentCustomer is
                    // filled in a second pass once every customer exists, since a parent may
                    // appear later in the set than its child.
                    var entity = new Customer(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Name = dto.Name;
                    entity.NameL1 = dto.NameL1;
                    entity.NameL2 = dto.NameL2;
                    entity.NameL3 = dto.NameL3;

                    entity.Address = dto.Address;
                    entity.Phone = dto.Phone;
                    entity.VAT = dto.VAT;
                    entity.FirstContact = dto.FirstContact;
                    entity.BlueBoardId = dto.BlueBoardId;
                    entity.BlueBoardFeedbackLeft = dto.BlueboardFeedbackLeft;
                    // All references from here to DefaultTax3 are matched without a null check and
                    // fall back to null when not found.
                    entity.Category = customerCategories.FirstOrDefault(x => x.Id == dto.CategoryId);
                    entity.Code = dto.Code;
                    entity.DefaultInvoiceDueDateDays = dto.DefInvoiceDueDateDays;                    
                    entity.DefaultInvoiceDueDateType = (BusinessObjects.Enums.InvoiceDefaultDueDateType)dto.DefInvoiceDueDateType;                    
                    entity.DefaultCurrency = currencies.FirstOrDefault(x => x.Id == dto.DefaultCurrencyId);
                    entity.DefaultFuzzyTypeSet = fuzzySchemes.FirstOrDefault(x => x.Id == dto.DefaultFuzzyTypeSetId);
                    entity.DefaultInvoiceTemplate = dto.DefaultInvoiceTemplate;
                    entity.DefaultPaymentMethod = paymentMethods.FirstOrDefault(x => x.Id == dto.DefaultPaymentMethodId);
                    entity.DefaultTax1 = taxes.FirstOrDefault(x => x.Id == dto.DefaultTax1Id);
                    entity.DefaultTax2 = taxes.FirstOrDefault(x => x.Id == dto.DefaultTax2Id);
                    entity.DefaultTax3 = taxes.FirstOrDefault(x => x.Id == dto.DefaultTax3Id);
                    entity.Fax = dto.Fax;
                    entity.InvoicingAmount = dto.InvoicingAmount;
                    entity.InvoicingDetails = dto.InvoicingDetails;
                    entity.Logo = dto.Logo;
                    entity.MinCharge = dto.MinCharge;
                    entity.NameShort = dto.NameShort;
                    // Round is narrowed to short by an explicit cast before it is stored.
                    entity.Round = (short)dto.Round;
                    entity.StandardTerm = dto.StandardTerm;
                    entity.SupplierCode = dto.SupplierCode;
                    entity.TaxNumber = dto.TaxNumber;
                    entity.WebPortal = dto.WebPortal;
                    entity.WebPortalLogin = dto.WebPortalLogin;
                    entity.WebPortalPassword = dto.WebPortalPassword;
                    entity.HideFromQuickJobCreation = dto.HideQuickJobCreation;
                    entity.Zip = dto.Zip;
                    entity.City = dto.City;
                    entity.House = dto.House;
                    entity.State = dto.State;
                    entity.Street = dto.Street;
                    entity.DefaultLanguage = dto.DefaultLanguage;
                    entity.StudioId = dto.StudioId;

                    if (dto.CountryId != null)
                        entity.CountryRef = countries.FirstOrDefault(x => x.Id == dto.CountryId.Value);

                    // Uses First, so an unknown analysis settings ID throws and aborts the import
                    // before commit.
                    if (dto.DefaultAnalysisImportSettingsId != null)
                        entity.DefaultAnalysisImportSettings = analysisImportSettings.First(x => x.Id == dto.DefaultAnalysisImportSettingsId.Value);
                }
            }

            // Read after all customers exist so that the parent pass below and every later
            // customer reference can find any customer from the file.
            var customers = os.GetObjects<Customer>().ToList();

            // Second pass over the same DTOs. Both a null ParentCustomerId and Guid.Empty mean the
            // customer has no parent.
            if (export3.ExportImportCustomerSet != null)
            {
                foreach (var dto in export3.ExportImportCustomerSet)
                {
                    if (dto.ParentCustomerId != null)
                    {
                        if (dto.ParentCustomerId != Guid.Empty)
                        {
                            // Looks up the customer just created for this DTO. For example, a DTO
                            // with Id A and ParentCustomerId B sets customer A's ParentCustomer to
                            // customer B. If B is not in the list, ParentCustomer is set to null.
                            var entity = customers.FirstOrDefault(x => x.Id == dto.Id);

                            if (entity != null)
                                entity.ParentCustomer = customers.FirstOrDefault(x => x.Id == dto.ParentCustomerId);
                        }
                    }
                }
            }
            
            if (export3.ExportImportEmployeeSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Contacts", "Importing...");

                foreach (var dto in export3.ExportImportEmployeeSet)
            {
                    // Contacts come after customers because each is attached to one by CustomerId.
                    var employee = new Employee(((XPObjectSpace)os).Session);
                    employee.isRestrictedForEditing = true;
                    employee.Id = dto.Id;
                    // The whole exported Name goes into FirstName; it is not split into first and
                    // last name.
                    employee.FirstName = dto.Name;
                    employee.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId); ;
                    employee.Phone = dto.Phone;
                    employee.Notes = dto.Notes;
                    employee.Email = dto.Email;
                    employee.EmailAlternative = dto.EmailAlternative;
                    employee.Photo = dto.Photo;
                    employee.Title = dto.Title;
                    employee.Skype = dto.Skype;
                    employee.OtherMessagingAppId1 = dto.OtherMessagingAppId1;
                    employee.OtherMessagingAppId2 = dto.OtherMessagingAppId2;
                }
            }

            // Contacts are referenced by customer milestones, projects, jobs and invoices through
            // their contact fields.
            var employees = os.GetObjects<Employee>().ToList();

            if (export3.ExportImportCustomerMilestoneSet != null)
            {
                foreach (var dto in export3.ExportImportCustomerMilestoneSet)
                {
                    var entity = new CustomerMilestone(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    // The customer is fetched by key through the object space, while the optional
                    // contact person comes from the employees list.
                    entity.Customer = os.GetObjectByKey<Customer>(dto.CustomerId);
                    entity.Comments = dto.Comments;
                    entity.MDate = dto.MDate;
                    entity.Subject = dto.Subject;
                    entity.AlarmTime = dto.AlarmTime;
                    entity.IsPostponed = dto.IsPostponed;
                    entity.Results = dto.Results;
                    if (dto.ContactPersonId != null)
                        entity.ContactPerson = employees.FirstOrDefault(x => x.Id == dto.ContactPersonId.Value);
                }
            }

            if (export3.ExportImportCustomerDefaultPriceSet != null)
            {
                foreach (var dto in export3.ExportImportCustomerDefaultPriceSet)
                {
                    // Customer-specific rates carry the same keys as vendor rates, with Customer
                    // in place of Contractor.
                    var entity = new CustomerDefaultRate(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;                    
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.RateValue = dto.Rate;
                    entity.LanguageCombination = langCombinations.FirstOrDefault(x => x.Id == dto.LanguageId);                    
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                    entity.DateActive = dto.DateActive;
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.WorkFieldCategory = cats.FirstOrDefault(x => x.Id == dto.WorkFieldCategoryId);
                }
            }

            if (export3.ExportImportDefaultPriceSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Default rates", "Importing...");

                foreach (var dto in export3.ExportImportDefaultPriceSet)
                {
                    // General rates have no customer or vendor; otherwise they follow the same key
                    // set as the two rate sets above.
                    var entity = new DefaultPrice(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.RateValue = dto.Rate;
                    entity.LanguageCombination = langCombinations.FirstOrDefault(x => x.Id == dto.LanguageId);
                    entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                    entity.DateActive = dto.DateActive;
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.WorkFieldCategory = cats.FirstOrDefault(x => x.Id == dto.WorkFieldCategoryId);
                }
            }

            if (export3.ExportImportIncomeOtherSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Income", "Importing...");

                foreach (var dto in export3.ExportImportIncomeOtherSet)
                {
                    // Other income is typed by an expense type through IncomeTypeId.
                    var entity = new IncomeOther(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;                    
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);                    
                    entity.Notes = dto.Notes;
                    entity.Date = dto.Date;
                    entity.DocNum = dto.DocNum;
                    entity.Amount = dto.Amount;
                    entity.AmountBase = dto.AmountBase;
                    entity.IncomeType = expenseTypes.FirstOrDefault(x => x.Id == dto.IncomeTypeId);
                    entity.Payer = dto.Payer;
                }
            }

            if (export3.ExportImportTranslationProjectSet != null)
            {
                // Projects get a counted status text. With 250 projects the label goes from
                // "Projects 1/250" to "Projects 250/250", because i is shown before it is
                // incremented.
                int i = 1;
                int max = export3.ExportImportTranslationProjectSet.Count;

                foreach (var dto in export3.ExportImportTranslationProjectSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Projects {i}/{max}", "Importing...");
                    i++;

                    // The default edit time is zero when the file holds none.
                    TimeSpan val = new TimeSpan();

                    // EditTime is stored in the file as a point in time measured from a fixed base
                    // date. Subtracting that base turns it back into a duration: a stored value of
                    // the base date plus 2 hours 30 minutes gives a TimeSpan of 02:30:00.
                    if (dto.EditTime != null)
                        val = dto.EditTime.Value - new DateTime(1753, 1, 1);

                    var entity = new TranslationProject(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.DocNum = dto.DocNum;
                    entity.Amount = dto.Amount;
                    entity.Date = dto.Date;                    
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.Term = dto.Term;
                    entity.DateLast = dto.DateLast;
                    entity.Description = dto.Description;
                    entity.Quantity = dto.Quantity;
                    entity.Field = workFields.FirstOrDefault(x => x.Id == dto.FieldId);
                    entity.ProjectName = dto.ProjectName;
                    entity.PONumber = dto.PONumber;                    
                    // The responsible person of a project is a vendor record, matched in the
                    // contractors list.
                    entity.ResponsiblePerson = contractors.FirstOrDefault(x => x.Id == dto.ResponsiblePerson);
                    entity.IncludeInCV = dto.IncludeInCV;
                    entity.FolderFixed = dto.FixFolder;
                    entity.Folder = dto.Folder;
                    entity.Status = (BusinessObjects.Enums.ProjectBigStatus)dto.Status;
                    entity.EditTime = val;
                    entity.EditTimeFixed = dto.EditTimeFixed;
                    entity.EditTimeMinutes = dto.EditTimeMinutes;
                    entity.WordsPerHour = dto.WordsPerHour;
                    entity.AmountPerHour = dto.AmountPerHour;
                    entity.TradosProjectFilePath = dto.TradosProjectFilePath;
                    entity.TradosProjectId = dto.TradosProjectId;

                    if (dto.SourceLanguage != null)
                        entity.SourceLanguage = languages.FirstOrDefault(x => x.Id == dto.SourceLanguage.Value);                                        

                    // Target languages form a collection. Each ID is looked up on its own, and
                    // unknown IDs are skipped silently instead of adding null.
                    if (dto.TargetLanguages != null)
                    {
                        foreach (var targetLanguage in dto.TargetLanguages)
                        {
                            var language = languages.FirstOrDefault(x => x.Id == targetLanguage);
                            if (language != null)
                                entity.TargetLanguageCollection.Add(language);
                        }
                    }

                    if (dto.FuzzySchemeId != null)
                        entity.FuzzyScheme = fuzzySchemes.FirstOrDefault(x => x.Id == dto.FuzzySchemeId.Value);

                    if (dto.WorkflowId != null)
                        entity.Workflow = workflows.FirstOrDefault(x => x.Id == dto.WorkflowId.Value);

                    if (dto.AutomationRuleId != null)
                        entity.AutomationRule = automationRules.FirstOrDefault(x => x.Id == dto.AutomationRuleId.Value);

                    if (dto.CustomerContactId != null)
                        entity.CustomerContact = employees.FirstOrDefault(x => x.Id == dto.CustomerContactId.Value);

                    // Uses First, so a missing settings ID throws here.
                    if (dto.AnalysisImportSettingsId != null)
                        entity.AnalysisImportSettings = analysisImportSettings.First(x => x.Id == dto.AnalysisImportSettingsId.Value);
                }
            }

            // Projects are read before quotes and jobs, which link to them, and are used again by
            // expenses, document messages and checklist items.
            var projects = os.GetObjects<TranslationProject>().ToList();

            if (export3.ExportImportQuoteSet != null)
            {
                int i = 1;
                int max = export3.ExportImportQuoteSet.Count;

                foreach (var dto in export3.ExportImportQuoteSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Quotes {i}/{max}", "Importing...");
                    i++;

                    // Quotes follow projects because TranslationProjectId is resolved against the
                    // projects list.
                    var entity = new Quote(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.DocNum = dto.DocNum;
                    entity.Date = dto.Date;
                    entity.Number = dto.Number;                    
                    entity.DeliveryDate = dto.DeliveryDate;
                    // Status is cast from its stored number to QuoteStatus.
                    entity.Status = (BusinessObjects.Enums.QuoteStatus)dto.Status;
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Notes = dto.Notes;
                    entity.PaymentPolicy = dto.PaymentPolicy;
                    entity.AmountNet = dto.AmountNet;
                    entity.AdditionalExpenses = dto.AdditionalExpenses;
                    entity.AdditionalExpensesDescription = dto.AdditionalExpensesDescription;
                    entity.Tax1 = taxes.FirstOrDefault(x => x.Id == dto.Tax1Id);
                    entity.Tax2 = taxes.FirstOrDefault(x => x.Id == dto.Tax2Id);
                    entity.Tax3 = taxes.FirstOrDefault(x => x.Id == dto.Tax3Id);
                    entity.Tax1Amount = dto.Tax1Amount;
                    entity.Tax2Amount = dto.Tax2Amount;
                    entity.Tax3Amount = dto.Tax3Amount;
                    entity.Amount = dto.Amount;
                    entity.CurrencyRate = dto.CurrencyRate;
                    entity.AmountBase = dto.AmountBase;
                    entity.JobTitle = dto.JobTitle;
                    entity.TradosProjectId = dto.TradosProjectId;
                    entity.TradosProjectFilePath = dto.TradosProjectFilePath;

                    if (dto.TranslationProjectId != null)
                        entity.TranslationProject = projects.FirstOrDefault(x => x.Id == dto.TranslationProjectId.Value);
                    
                    if (dto.FuzzySchemeId != null)
                        entity.FuzzyScheme = fuzzySchemes.FirstOrDefault(x => x.Id == dto.FuzzySchemeId.Value);

                    if (dto.ResponsiblePersonId != null)
                        entity.ResponsiblePerson = contractors.FirstOrDefault(x => x.Id == dto.ResponsiblePersonId.Value);
                }
            }

            // Quotes are used by quote items, by jobs created from a quote and by document
            // messages.
            var quotes = os.GetObjects<Quote>().ToList();            

            if (export3.ExportImportQuoteItemSet != null)
            {
                int i = 1;
                int max = export3.ExportImportQuoteItemSet.Count;

                foreach (var dto in export3.ExportImportQuoteItemSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Quote items {i}/{max}", "Importing...");
                    i++;

                    // Quote items have no null check on QuoteId; an unmatched item is still
                    // created with a null Quote.
                    var entity = new QuoteItem(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.Quote = quotes.FirstOrDefault(x => x.Id == dto.QuoteId);
                    entity.Order = dto.Order;
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.Description = dto.Description;
                    entity.Language = langCombinations.FirstOrDefault(x => x.Id == dto.LanguageId);
                    entity.Quantity = dto.Quantity;
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.Price = dto.Price;
                    entity.DiscountPercent = dto.DiscountPercent;
                    entity.PriceWithDiscount = dto.PriceWithDiscount;
                    entity.Amount = dto.Amount;
                }
            }

            if (export3.ExportImportTranslationJobSet != null)
            {
                int i = 1;
                int max = export3.ExportImportTranslationJobSet.Count;

                foreach (var dto in export3.ExportImportTranslationJobSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Jobs {i}/{max}", "Importing...");
                    i++;

                    TimeSpan val = new TimeSpan();

                    if (dto.EditTime != null)
                        val = dto.EditTime.Value - new DateTime(1753, 1, 1);

                    // Jobs come after projects and quotes so that both links can be resolved. The
                    // same zero-default and base-date conversion is used for EditTime as for
                    // projects.
                    var entity = new TranslationJob(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;                    
                    entity.Amount = dto.Amount;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);                    
                    entity.Notes = dto.Notes;
                    entity.Date = dto.Date;
                    entity.DocNum = dto.DocNum;
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.AmountBase = dto.AmountBase;
                    entity.Term = dto.Term;
                    entity.CurrencyRate = dto.CurrencyRate;
                    entity.Number = dto.Number;
                    // Status and StatusPayment are separate enums, each cast from its stored
                    // number.
                    entity.Status = (BusinessObjects.Enums.ProjectStatus)dto.Status;
                    entity.StatusPayment = (BusinessObjects.Enums.JobStatusPayment)dto.StatusPayment;
                    entity.DeliveryDate = dto.DeliveryDate;
                    entity.LanguageCombination = langCombinations.FirstOrDefault(x => x.Id == dto.LanguageCombinationId);                    
                    entity.Field = workFields.FirstOrDefault(x => x.Id == dto.FieldId);
                    entity.CustomerContact = employees.FirstOrDefault(x => x.Id == dto.CustomerContactId);
                    entity.ProjectName = dto.ProjectName;
                    entity.Instructions = dto.Instructions;
                    entity.Invoices = dto.Invoices;
                    entity.PONumber = dto.PONumber;
                    entity.PODate = dto.PODate;
                    // WeighQuantity and AverageRate from the file become WeightQuantity and
                    // WeightRate.
                    entity.WeightQuantity = dto.WeighQuantity;                    
                    // The job's link to its project goes through TranslationProjectBig, matched by
                    // TranslationProjectId.
                    entity.TranslationProjectBig = projects.FirstOrDefault(x => x.Id == dto.TranslationProjectId);
                    entity.AssignedAmount = dto.AssignedAmount;
                    entity.AssignedQuantity = dto.AssignedQuantity;
                    entity.ClientRef = dto.ClientRef;
                    entity.Contractors = dto.Contractors;
                    entity.DeliveryMethod = dto.DeliveryMethod;
                    entity.EditTime = val;
                    entity.EditTimeFixed = dto.EditTimeFixed;
                    entity.Folder = dto.Folder;
                    entity.FolderFixed = dto.FolderFixed;
                    entity.InvoicedAmount = dto.InvoicedAmount;
                    entity.Margin = dto.Margin;
                    entity.MemoQId = dto.MemoQId;
                    entity.RejectionDate = dto.RejectionDate;
                    entity.ScheduleManual = dto.ScheduleManual;
                    entity.WIWOId = dto.WIWOId;                    
                    entity.WIWOPosted = dto.WIWOPosted;
                    entity.ResponsiblePerson = contractors.FirstOrDefault(x => x.Id == dto.ResponsiblePerson);
                    entity.WeightRate = dto.AverageRate;

                    if (dto.QuoteId != null)
                        entity.Quote = quotes.FirstOrDefault(x => x.Id == dto.QuoteId);

                    if (dto.FuzzySchemeId != null)
                        entity.FuzzyScheme = fuzzySchemes.FirstOrDefault(x => x.Id == dto.FuzzySchemeId.Value);

                    // Uses First, so an unknown analysis settings ID aborts the import here.
                    if (dto.AnalysisImportSettingsId != null)
                        entity.AnalysisImportSettings = analysisImportSettings.First(x => x.Id == dto.AnalysisImportSettingsId.Value);
                }
            }

            // Jobs are used by job tasks, receivables, the planner schedule, expenses, invoice
            // rows, assignments, document messages and checklist items.
            var jobs = os.GetObjects<TranslationJob>().ToList();

            if (export3.ExportImportTranslationJobDetailSet != null)
            {
                int i = 1;
                int max = export3.ExportImportTranslationJobDetailSet.Count;

                foreach (var dto in export3.ExportImportTranslationJobDetailSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Job tasks {i}/{max}", "Importing...");
                    i++;

                    TimeSpan val = new TimeSpan();

                    // Job tasks convert EditTime the same way as jobs and projects.
                    if (dto.EditTime != null)
                        val = dto.EditTime.Value - new DateTime(1753, 1, 1);

                    var entity = new TranslationJobDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Amount = dto.Amount;
                    entity.Notes = dto.Notes;
                    entity.Rate = dto.Rate;
                    entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                    // Despite its name, TranslationProject here receives a job from the jobs list,
                    // matched by TranslationJobId.
                    entity.TranslationProject = jobs.FirstOrDefault(x => x.Id == dto.TranslationJobId);
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.WorkingType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.Sort = dto.Sort;
                    entity.Quantity = dto.Quantity;
                    entity.DiscountMarkup = dto.DiscountMarkup;
                    entity.RateWithDiscountMarkup = dto.RateWithDiscountMarkup;
                    entity.EditTime = val;
                }
            }

            // Job tasks are later matched by assignment tasks through TranslationJobDetailId.
            var jobTasks = os.GetObjects<TranslationJobDetail>().ToList();

            if (export3.ExportImportTranslationJobReceivableSet != null)
            {
                int i = 1;
                int max = export3.ExportImportTranslationJobReceivableSet.Count;

                foreach (var dto in export3.ExportImportTranslationJobReceivableSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Job rceivables {i}/{max}", "Importing...");
                    i++;

                    // Receivable rows attach to jobs through the TranslationJob property.
                    var entity = new TranslationJobReceivable(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.TranslationJob = jobs.FirstOrDefault(x => x.Id == dto.TranslationJobId);
                    entity.Sort = dto.Sort;
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.Rate = dto.Rate;
                    entity.DiscountMarkup = dto.DiscountMarkup;
                    entity.RateWithDiscountMarkup = dto.RateWithDiscountMarkup;
                    entity.Quantity = dto.Quantity;
                    entity.Amount = dto.Amount;
                    entity.Notes = dto.Notes;
                }
            }

            if (export3.ExportImportTranslationJobScheduleSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Workload planner", "Importing...");

                foreach (var dto in export3.ExportImportTranslationJobScheduleSet)
                {
                    var entity = new TranslationJobSchedule(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Date = dto.Date;
                    // As with job tasks, TranslationProject on a schedule entry holds a job
                    // matched by TranslationJobId. Each entry is a dated volume.
                    entity.TranslationProject = jobs.FirstOrDefault(x => x.Id == dto.TranslationJobId);
                    entity.Volume = dto.Volume;
            }
            }

            if (export3.ExportImportExpenseSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Expenses", "Importing...");

                foreach (var dto in export3.ExportImportExpenseSet)
                {
                    // Expenses can point at both a job and a project; each link is optional.
                    var entity = new Expense(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);                    
                    entity.Tax = taxes.FirstOrDefault(x => x.Id == dto.TaxId);
                    entity.Notes = dto.Notes;
                    entity.Date = dto.Date;
                    entity.DocNum = dto.DocNum;
                    entity.Amount = dto.Amount;
                    entity.AmountBase = dto.AmountBase;
                    entity.Distribution = dto.Distribution;
                    entity.ExpenseType = expenseTypes.FirstOrDefault(x => x.Id == dto.ExpenseTypeId);
                    entity.Payee = dto.Payee;
                    entity.AmountTax = dto.AmountTax;

                    if (dto.JobId != null)
                        entity.TranslationJob = jobs.FirstOrDefault(x => x.Id == dto.JobId.Value);
                    
                    if (dto.ProjectId != null)
                        entity.TranslationProject = projects.FirstOrDefault(x => x.Id == dto.ProjectId.Value);

                    // A zero AmountNet in the file falls back to the gross amount. For example,
                    // Amount 120 with AmountNet 0 stores AmountNet 120, while AmountNet 100 is
                    // kept as 100.
                    if (dto.AmountNet == 0)
                        entity.AmountNet = dto.Amount;
                    else
                        entity.AmountNet = dto.AmountNet;
                }
            }

            if (export3.ExportImportInvoiceSet != null)
            {
                int i = 1;
                int max = export3.ExportImportInvoiceSet.Count;

                foreach (var dto in export3.ExportImportInvoiceSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Invoices {i}/{max}", "Importing...");
                    i++;

                    // Outgoing invoices are created with their totals as stored; the amounts are
                    // copied, not recomputed from the rows imported below.
                    var entity = new Invoice(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Notes = dto.Notes;
                    entity.Date = dto.Date;
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.Amount = dto.Amount;
                    entity.DocNum = dto.DocNum;
                    entity.AmountBase = dto.AmountBase;
                    entity.Discount = dto.Discount;
                    entity.AmountDetails = dto.AmountDetails;                    
                    // The file's TaxNAmount fields map to AmountTaxN on the invoice.
                    entity.AmountTax1 = dto.Tax1Amount;
                    entity.AmountTax2 = dto.Tax2Amount;
                    entity.AmountTax3 = dto.Tax3Amount;
                    entity.DiscountFixed = dto.DiscountFixed;
                    entity.AmountDue = dto.AmountDue;
                    entity.AmountPaid = dto.AmountPaid;
                    entity.ChargedExpenses = dto.ChargedExpenses;
                    entity.ContractDate = dto.ContractDate;
                    entity.ContractNumber = dto.ContractNumber;
                    entity.CurrencyRate = dto.CurrencyRate;
                    entity.CustomerContact = employees.FirstOrDefault(x => x.Id == dto.CustomerContactId);
                    entity.Number = dto.Number;
                    entity.Tax1 = taxes.FirstOrDefault(x => x.Id == dto.Tax1Id);
                    entity.Tax2 = taxes.FirstOrDefault(x => x.Id == dto.Tax2Id);
                    entity.Tax3 = taxes.FirstOrDefault(x => x.Id == dto.Tax3Id);
                    entity.Term = dto.Term;
                    entity.PaymentMethods = dto.PaymentMethods;
                    entity.Status = dto.Status;
                    entity.PaymentReminderSent = dto.PaymentReminderSent;
                }
            }

            // Invoices are used by invoice rows, credit notes and incoming payment details.
            var invoices = os.GetObjects<Invoice>().ToList();

            if (export3.ExportImportInvoiceDetailSet != null)
            {
                int i = 1;
                int max = export3.ExportImportInvoiceDetailSet.Count;

                foreach (var dto in export3.ExportImportInvoiceDetailSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Invoice rows {i}/{max}", "Importing...");
                    i++;

                    var entity = new InvoiceDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Notes = dto.Notes;
                    entity.Amount = dto.Amount;
                    entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.Invoice = invoices.FirstOrDefault(x => x.Id == dto.InvoiceId);
                    entity.Description = dto.Description;
                    // PartialFactor is converted to decimal with an explicit cast.
                    entity.PartialFactor = (decimal)dto.PartialFactor;
                    entity.Quantity = dto.Quantity;
                    entity.Price = dto.Price;
                    entity.Sort = dto.Sort;
                    // A row may be tied to the job it bills; an unknown TranslationJobId leaves
                    // the link null.
                    entity.TranslationJob = jobs.FirstOrDefault(x => x.Id == dto.TranslationJobId);
                }
            }

            if (export3.ExportImportCreditNoteSet != null)
            {
                int i = 1;
                int max = export3.ExportImportCreditNoteSet.Count;

                foreach (var dto in export3.ExportImportCreditNoteSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Credit notes {i}/{max}", "Importing...");
                    i++;

                    // Credit notes name a customer and the invoice they apply to, both matched
                    // without null checks.
                    var entity = new CreditNote(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Notes = dto.Notes;
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.Amount = dto.Amount;
                    entity.AmountBase = dto.AmountBase;
                    entity.Date = dto.Date;
                    entity.DocNum = dto.DocNum;
                    entity.Invoice = invoices.FirstOrDefault(x => x.Id == dto.InvoiceId);
                }
            }

            if (export3.ExportImportPaymentSet != null)
            {
                int i = 1;
                int max = export3.ExportImportPaymentSet.Count;

                foreach (var dto in export3.ExportImportPaymentSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Payments {i}/{max}", "Importing...");
                    i++;

                    // Payments take a customer and a payment method; the distributed and
                    // undistributed amounts are copied as stored.
                    var entity = new Payment(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Notes = dto.Notes;                    
                    entity.Amount = dto.Amount;
                    entity.Date = dto.Date;
                    entity.DocNum = dto.DocNum;
                    entity.Customer = customers.FirstOrDefault(x => x.Id == dto.CustomerId);
                    entity.AmountBase = dto.AmountBase;                    
                    entity.CurrencyRate = dto.CurrencyRate;                    
                    // The file's Amountndistributed field feeds AmountUndistributed.
                    entity.AmountUndistributed = dto.Amountndistributed;
                    entity.Charges = dto.Charges;
                    entity.InvoiceAmountTax = dto.InvoiceAmountTax;
                    entity.InvoiceAmountWithoutTax = dto.InvoiceAmountWithoutTax;
                    entity.Invoices = dto.Invoices;                    
                    entity.PaymentMethod = paymentMethods.FirstOrDefault(x => x.Id == dto.PaymentMethodId);
                }
            }

            // Payments are read here so that payment details can attach to them.
            var payments = os.GetObjects<Payment>().ToList();

            if (export3.ExportImportPaymentDetailSet != null)
            {
                int i = 1;
                int max = export3.ExportImportPaymentDetailSet.Count;

                foreach (var dto in export3.ExportImportPaymentDetailSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Payment details {i}/{max}", "Importing...");
                    i++;

                    // Each detail ties one payment to one invoice, with the rate and the amount in
                    // invoice currency. Zero rates are kept as they are here, unlike outgoing
                    // payment details below.
                    var entity = new PaymentDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Payment = payments.FirstOrDefault(x => x.Id == dto.PaymentId);
                    entity.Amount = dto.Amount;
                    entity.Invoice = invoices.FirstOrDefault(x => x.Id == dto.InvoiceId);                    
                    entity.CurrencyRate = dto.CurrencyRate;                    
                    entity.AmountInvoiceCurrency = dto.AmountInvoiceCurrency;                    
                }
            }

            if (export3.ExportImportTranslationAssignmentSet != null)            
            {
                int i = 1;
                int max = export3.ExportImportTranslationAssignmentSet.Count;

                foreach (var dto in export3.ExportImportTranslationAssignmentSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Assignments {i}/{max}", "Importing...");
                    i++;

                    // Assignments hand job work to vendors, so they need both the contractors and
                    // jobs lists.
                    var entity = new TranslationAssignment(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Notes = dto.Notes;                    
                    entity.Amount = dto.Amount;
                    entity.Date = dto.Date;                    
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    entity.DocNum = dto.DocNum;
                    entity.AmountBase = dto.AmountBase;
                    entity.TranslationJob = jobs.FirstOrDefault(x => x.Id == dto.TranslationJobId);
                    // Status and StatusPayment are cast to their assignment-specific enums.
                    entity.Status = (BusinessObjects.Enums.ProjectAssignmentStatus)dto.Status;
                    entity.StatusPayment = (BusinessObjects.Enums.ProjectAssignmentStatusPayment)dto.StatusPayment;
                    entity.Term = dto.Term;
                    entity.Number = dto.Number;
                    entity.Instructions = dto.Instructions;
                    entity.JobName = dto.JobName;
                    entity.PODate = dto.PODate;
                    entity.PONumber = dto.PONumber;
                    entity.PaymentTerm = dto.PaymentTerm;
                    entity.Rating = dto.Rating;
                    entity.WeightQuantity = dto.WeighQuantity;
                    entity.NoteFromVendor = dto.NotesFromVendor;
                    entity.FuzzyScheme = fuzzySchemes.FirstOrDefault(x => x.Id == dto.FuzzySchemeId);
                    entity.TradosFileIds = dto.TradosFileIds;
                }
            }

            // Assignments are used by their tasks, payables, pick-ups, dependencies, incoming
            // invoice rows, outgoing payment details and checklist items.
            var assignments = os.GetObjects<TranslationAssignment>().ToList();

            if (export3.ExportImportTranslationAssignmentDetailSet != null)
            {
                int i = 1;
                int max = export3.ExportImportTranslationAssignmentDetailSet.Count;

                foreach (var dto in export3.ExportImportTranslationAssignmentDetailSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Assignment tasks {i}/{max}", "Importing...");
                    i++;

                    // Assignment tasks attach to an assignment and may mirror one job task.
                    var entity = new TranslationAssignmentDetail(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Amount = dto.Amount;                    
                    entity.Rate = dto.Rate;                    
                    entity.FuzzyType = fuzzyTypes.FirstOrDefault(x => x.Id == dto.FuzzyTypeId);
                    entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                    entity.WorkingType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                    entity.Sort = dto.Sort;
                    entity.TranslationAssignment = assignments.FirstOrDefault(x => x.Id == dto.TranslationAssignmentId);
                    entity.Quantity = dto.Quantity;

                    // The job task link is optional and resolved against jobTasks, which was read
                    // right after job tasks were created.
                    if (dto.TranslationJobDetailId != null)
                        entity.TranslationJobDetail = jobTasks.FirstOrDefault(x => x.Id == dto.TranslationJobDetailId.Value);
                }
            }

            if (export3.ExportImportTranslationAssignmentPayableSet != null)
            {
                int i = 1;
                int max = export3.ExportImportTranslationAssignmentPayableSet.Count;

                foreach (var dto in export3.ExportImportTranslationAssignmentPayableSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Assignment payables {i}/{max}", "Importing...");
                    i++;

                    // A payable without a WorkTypeId is skipped entirely; it still counts in the
                    // progress text because i was already advanced.
                    if (dto.WorkTypeId != null)
                    {
                        var entity = new TranslationAssignmentPayable(((XPObjectSpace)os).Session);
                        entity.isRestrictedForEditing = true;

                        entity.Id = dto.Id;
                        entity.TranslationAssignment = assignments.FirstOrDefault(x => x.Id == dto.TranslationAssignmentId);
                        entity.Sort = dto.Sort;
                        entity.WorkType = workingTypes.FirstOrDefault(x => x.Id == dto.WorkTypeId);
                        entity.Unit = units.FirstOrDefault(x => x.Id == dto.UnitId);
                        entity.Rate = dto.Rate;                        
                        entity.Quantity = dto.Quantity;
                        entity.Amount = dto.Amount;
                        entity.Notes = dto.Notes;
                    }
                }
            }

            if (export3.ExportImportTranslationAssignmentPickSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Assignment pick-up", "Importing...");

                foreach (var dto in export3.ExportImportTranslationAssignmentPickSet)
                {
                    // A pick-up entry records one vendor's status and estimated amount for one
                    // assignment; the estimate's currency is optional.
                    var entity = new TranslationAssignmentPick(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    entity.TranslationAssignment = assignments.FirstOrDefault(x => x.Id == dto.TranslationAssignmentId);
                    entity.Status = (BusinessObjects.Enums.ProjectAssignmentPickupStatus)dto.Status;
                    entity.EstimatedAmount = dto.EstimatedAmount;

                    if (dto.CurrencyId != null)
                        entity.EstimatedAmountCurrency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId.Value);                    
                }
            }

            // Dependencies are applied after all assignments exist. Both the assignment and its
            // dependent must be found, otherwise the pair is skipped without error.
            if (export3.ExportImportTranslationAssignmentDependentSet != null)
            {
                foreach (var dto in export3.ExportImportTranslationAssignmentDependentSet)
                {
                    var entity = assignments.FirstOrDefault(x => x.Id == dto.TranslationAssignmentId);
                    if (entity != null)
                    {
                        var dependent = assignments.FirstOrDefault(x => x.Id == dto.DependentAssignmentId);
                        if (dependent != null)
                            entity.AssignmentsDependentCollection.Add(dependent);
                    }
                }
            }

            if (export3.ExportImportInvoiceInSet != null)
            {
                int i = 1;
                int max = export3.ExportImportInvoiceInSet.Count;

                foreach (var dto in export3.ExportImportInvoiceInSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Invoices incoming {i}/{max}", "Importing...");
                    i++;

                    // Incoming invoices come from vendors, so they resolve contractors, currencies
                    // and taxes like outgoing invoices do.
                    var entity = new InvoiceIn(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Number = dto.Number;
                    entity.Date = dto.Date;
                    entity.Term = dto.Term;
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);
                    entity.Notes = dto.Notes;
                    // PaymentMethodInfo from the file is stored as NotesPayment.
                    entity.NotesPayment = dto.PaymentMethodInfo;
                    entity.AmountNet = dto.AmountNet;
                    entity.Discount = dto.Discount;
                    entity.Tax1 = taxes.FirstOrDefault(x => x.Id == dto.Tax1Id);
                    entity.Tax2 = taxes.FirstOrDefault(x => x.Id == dto.Tax2Id);
                    entity.Tax3 = taxes.FirstOrDefault(x => x.Id == dto.Tax3Id);
                    entity.AmountTax1 = dto.Tax1Amount;
                    entity.AmountTax2 = dto.Tax2Amount;
                    entity.AmountTax3 = dto.Tax3Amount;
                    entity.CurrencyRate = dto.CurrencyRate;
                    entity.AmountBase = dto.AmountBase;
                    entity.AmountDue = dto.AmountDue;
                    entity.AmountPaid = dto.AmountPaid;
                    // InvoiceType is cast to IncomingInvoiceType.
                    entity.InvoiceType = (BusinessObjects.Enums.IncomingInvoiceType)dto.InvoiceType;
                    entity.Party = dto.Party;
                }
            }

            
            // Incoming invoices are read here for their rows and for outgoing payment details.
            var invoicesIn = os.GetObjects<InvoiceIn>().ToList();

            if (export3.ExportImportInvoiceInDetailSet != null)
            {
                int i = 1;
                int max = export3.ExportImportInvoiceInDetailSet.Count;

                foreach (var dto in export3.ExportImportInvoiceInDetailSet)
                {                    
                    // Incoming invoice rows use the same "Invoice rows" label as outgoing ones.
                    LongOperations.UpdateLongOperationStatus(application, $"Invoice rows {i}/{max}", "Importing...");
                    i++;

                    var entity = new InvoiceInDetail(((XPObjectSpace)os).Session);                    
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Amount = dto.Amount;
                    // Each row ties an incoming invoice to the assignment it bills, matched
                    // without null checks.
                    entity.Invoice = invoicesIn.FirstOrDefault(x => x.Id == dto.InvoiceId);
                    entity.TranslationAssignment = assignments.FirstOrDefault(x => x.Id == dto.TranslationAssignmentId);
                }
            }

            if (export3.ExportImportPaymentOutSet != null)
            {
                int i = 1;
                int max = export3.ExportImportPaymentOutSet.Count;

                foreach (var dto in export3.ExportImportPaymentOutSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Outgoing payments {i}/{max}", "Importing...");
                    i++;

                    // Outgoing payments pay vendors. PaymentMethod is a plain copied value, while
                    // the optional PaymentMethodId resolves to a payment method object stored as
                    // Account.
                    var entity = new PaymentOut(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Currency = currencies.FirstOrDefault(x => x.Id == dto.CurrencyId);                    
                    entity.Notes = dto.Notes;                    
                    entity.Amount = dto.Amount;
                    entity.Date = dto.Date;
                    entity.DocNum = dto.DocNum;
                    entity.Contractor = contractors.FirstOrDefault(x => x.Id == dto.ContractorId);
                    entity.PaymentMethod = dto.PaymentMethod;

                    if (dto.PaymentMethodId != null)
                        entity.Account = paymentMethods.FirstOrDefault(x => x.Id == dto.PaymentMethodId.Value);
                        
                    entity.PartyExternal = dto.PartyExternal;
                }
            }

            // Outgoing payments are read here so that their details can attach to them.
            var paymentsOut = os.GetObjects<PaymentOut>().ToList();

            if (export3.ExportImportPaymentOutDetailSet != null)
            {
                int i = 1;
                int max = export3.ExportImportPaymentOutDetailSet.Count;

                if (export3.ExportImportPaymentOutDetailSet != null)
                {
                    foreach (var dto in export3.ExportImportPaymentOutDetailSet)
                    {
                        LongOperations.UpdateLongOperationStatus(application, $"Outgoing payment details", "Importing...");
                        i++;

                        var entity = new PaymentOutDetail(((XPObjectSpace)os).Session);
                        entity.isRestrictedForEditing = true;

                        entity.Id = dto.Id;
                        entity.Amount = dto.Amount;
                        entity.CurrencyRate = dto.CurrencyRate;                        
                        entity.AmountInvoiceCurrency = dto.AmountInvoiceCurrency;
                        // Each detail links an outgoing payment to an assignment and an incoming
                        // invoice. The file's TranslationssignmentId field carries the assignment
                        // ID.
                        entity.PaymentOut = paymentsOut.FirstOrDefault(x => x.Id == dto.PaymentOutId);
                        entity.TranslationAssignment = assignments.FirstOrDefault(x => x.Id == dto.TranslationssignmentId);                        
                        entity.Invoice = invoicesIn.FirstOrDefault(x => x.Id == dto.InvoiceInId);

                        // A zero rate becomes 1 and a zero amount in invoice currency becomes the
                        // payment amount. For example, Amount 50 with rate 0 and invoice amount 0
                        // is stored as rate 1 and invoice amount 50.
                        if (entity.CurrencyRate == 0)
                            entity.CurrencyRate = 1;

                        if (entity.AmountInvoiceCurrency == 0)
                            entity.AmountInvoiceCurrency = entity.Amount;

                        // Save is called on each detail here and on Blue Board entries below; the
                        // other records are left to the final CommitChanges.
                        entity.Save();
                    }
                }
            }

            if (export3.ExportImportDocumentMessageSet != null)
            {
                LongOperations.UpdateLongOperationStatus(application, "Document messages", "Importing...");

                foreach (var dto in export3.ExportImportDocumentMessageSet)
                {
                    // Document messages can hang off a job, a quote and a project at once; each
                    // link is optional.
                    var entity = new DocumentMessage(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;                    
                    entity.Date = dto.Date;
                    entity.Message = dto.Message;

                    if (dto.JobId != null)
                        entity.TranslationJob = jobs.FirstOrDefault(x => x.Id == dto.JobId.Value);

                    if (dto.QuoteId != null)
                        entity.Quote = quotes.FirstOrDefault(x => x.Id == dto.QuoteId.Value);

                    if (dto.ProjectId != null)
                        entity.TranslationProject = projects.FirstOrDefault(x => x.Id == dto.ProjectId.Value);

                    // The author is fetched by key as a PermissionPolicyUserEvvavo through the
                    // object space.
                    if (dto.AuthorId != null)
                        entity.Author = os.GetObjectByKey<PermissionPolicyUserEvvavo>(dto.AuthorId);
                }
            }

            if (export3.ExportImportDocumentChecklistItemSet != null)
            {
                foreach (var dto in export3.ExportImportDocumentChecklistItemSet)
                {
                    // Checklist items on documents can attach to a job, a project and an
                    // assignment, each optional, and keep their Completed flag.
                    var entity = new DocumentChecklistItem(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;

                    entity.Id = dto.Id;
                    entity.Contents = dto.Contents;
                    entity.Priority = (BusinessObjects.Enums.ChecklistPriority)dto.Priority;
                    entity.Completed = dto.Completed;

                    if (dto.JobId != null)
                        entity.TranslationJob = jobs.FirstOrDefault(x => x.Id == dto.JobId.Value);

                    if (dto.ProjectId != null)
                        entity.TranslationProject = projects.FirstOrDefault(x => x.Id == dto.ProjectId.Value);

                    if (dto.AssignmentId != null)
                        entity.TranslationAssignment = assignments.FirstOrDefault(x => x.Id == dto.AssignmentId.Value);
                }
            }

            if (export3.ExportImportBlueboardSet != null)
            {
                int i = 1;
                int max = export3.ExportImportBlueboardSet.Count;

                foreach (var dto in export3.ExportImportBlueboardSet)
                {                    
                    LongOperations.UpdateLongOperationStatus(application, $"Blue Board entries {i}/{max}", "Importing...");
                    i++;

                    // Blue Board entries stand alone and reference no other imported record.
                    var entity = new BlueBoard(((XPObjectSpace)os).Session);
                    entity.isRestrictedForEditing = true;
                    entity.Id = dto.Id;
                    entity.DateAdded = dto.DateAdded;
                    entity.LwaOverall = dto.LwaOverall;
                    entity.Marked = dto.Marked;
                    entity.Country = dto.Country;
                    entity.DateUpdate = dto.DateUpdate;
                    entity.LWA12Months = dto.Lwa12Months;
                    entity.LWAEntries = dto.LwaEntries;
                    entity.LWAEntries12 = dto.LwaEntries12;
                    entity.Name = dto.Name;
                    entity.Notes = dto.Notes;
                    entity.ProzId = dto.ProzId;
                    entity.Url = dto.Url;
                    entity.Save();
                }                
            }

            // Everything created above is persisted in one CommitChanges. The long operation is
            // stopped on both success and failure.
            try
            {
                    os.CommitChanges();
                    LongOperations.StopLongOperation(application);                
            }
            catch (Exception ex)
            {
                LongOperations.StopLongOperation(application);
                // The exception is added to the message through string concatenation, which uses
                // its ToString text, so the user sees the exception type, message and stack trace.
                Helpers.ShowMessage(application, "Error while importing data." + Environment.NewLine + Environment.NewLine + ex, InformationType.Error);
                // Helpers.ProcessException runs after the message is shown.
                Helpers.ProcessException(ex);
            }
        }
    }
}
