/*
 * Seeds a workspace's reference data through one IObjectSpace and saves it all with a single
 * commit at the end. CreateUserBaseData takes the first User it finds and exits with nothing
 * changed if there is none. Otherwise it runs the PredefinedData helpers and makes sure
 * currencies, match types, units and work types exist, matched by name. It then builds a new
 * discount kit and calls CreateLanguageIfNotExist, CreateCountryIfNotExist and
 * CreateUserBaseDataDefaultMessageTemplates for the long lists. Objects found or created along the
 * way are wired into the user's default properties, so each lookup must come before the assignment
 * that uses it.
 */
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using System;
using System.IO;
using System.Linq;

namespace NorneVio.Module.Helpers
{
    public static partial class Helpers
    {
        /// <summary>
        /// Everything below works as one unit: each object created lives in the passed object space
        /// until the final CommitChanges, and the method neither creates nor disposes that object
        /// space, so the caller owns its lifetime. On an already seeded database, a second call
        /// skips currencies, match types, units and work types whose names already exist. It still
        /// adds a fresh FuzzyTypeKit with its details and a fresh AnalysisImportSettings, and it
        /// resets several user defaults.
        /// </summary>
        public static void CreateUserBaseData(IObjectSpace ObjectSpace)
        {
            // The first User the collection yields is taken, with no filter or sort, so all the
            // seeded defaults land on that one record; in a workspace holding several users, the
            // others get no default assignments here.
            User user = ObjectSpace.GetObjects<User>().FirstOrDefault();
            // With no user at all the method returns before any lookup or creation, so nothing is
            // added and CommitChanges is never reached; an empty database stays empty after this
            // call.
            if (user == null)
            {
                return;
            }

            // The PredefinedData calls are made only for their effect on the shared object space;
            // their return values are ignored. They come after the user check, so they are skipped
            // along with everything else when no user exists, and whatever they touch shares the
            // single commit at the end.
            PredefinedData.GetExpenseTypeTranslationIncome(ObjectSpace); 
            PredefinedData.GetExpenseTypeBankCharges(ObjectSpace);
            PredefinedData.GetExpenseTypeTranslationExpense(ObjectSpace);
            PredefinedData.GetExpenseTypeCurrencyDifference(ObjectSpace);
            // The file-type calls follow the same pattern as the expense types above: called for
            // their effect, results discarded, same ObjectSpace passed through.
            PredefinedData.GetFileTypeInvoice(ObjectSpace);
            PredefinedData.GetFileTypeReferenceFile(ObjectSpace);
            PredefinedData.GetFileTypeTranslatableFile(ObjectSpace);
            PredefinedData.GetFileTypeTranslatedFile(ObjectSpace);
            PredefinedData.GetFileTypeGlossary(ObjectSpace);
            PredefinedData.GetFileTypeCV(ObjectSpace);
            PredefinedData.GetFileTypePO(ObjectSpace);
            PredefinedData.GetFileTypeProofreadFile(ObjectSpace);
            #region Generovani predvolenych dat povinnych
            //default currency
            var currencyCollection = ObjectSpace.GetObjects<Currency>();
            // currencyCollection is read once, before any currency is created, and each
            // FirstOrDefault compares Name with ordinary case-sensitive string equality. A
            // currency that already exists is left untouched, symbol included; only a missing one
            // is created with the values below.
            if (currencyCollection.FirstOrDefault(x => x.Name == "USD") == null)
            {
                // Currencies, match types, the kit, kit details, units and work types all get
                // their Id from Guid.NewGuid right after CreateObject, before any other field is
                // set, so every new row in this batch has a distinct key before the commit.
                Currency cur = ObjectSpace.CreateObject<Currency>();
                cur.Id = Guid.NewGuid();
                cur.Name = "USD";
                cur.Symbol = "$";
                // The user's currency is set only inside this branch, that is only when USD has
                // just been created. When USD already exists, user.Currency keeps whatever value
                // it had, and neither EUR nor GBP is ever assigned to the user here.
                user.Currency = cur;
            }
            // EUR and GBP are created only when missing and are not linked to any other object in
            // this method; they exist as selectable reference rows beside USD.
            if (currencyCollection.FirstOrDefault(x => x.Name == "EUR") == null)
            {
                Currency cur = ObjectSpace.CreateObject<Currency>();
                cur.Id = Guid.NewGuid();
                cur.Name = "EUR";
                cur.Symbol = "€";
            }
            if (currencyCollection.FirstOrDefault(x => x.Name == "GBP") == null)
            {
                Currency cur = ObjectSpace.CreateObject<Currency>();
                cur.Id = Guid.NewGuid();
                cur.Name = "GBP";
                cur.Symbol = "£";
            }

            // FuzzyTypes is read before any match type is created below, and every later lookup
            // searches this same collection. A type found by name is reused as it is, keeping its
            // stored MatchType, band limits and SortOrder; only a missing type gets the values
            // written here.
            var FuzzyTypes = ObjectSpace.GetObjects<FuzzyType>();
            // The kit is created on every call without a lookup by name, so each run adds another
            // kit named Default. The details below are attached only to this new instance, never
            // to an older kit.
            FuzzyTypeKit ftk = ObjectSpace.CreateObject<FuzzyTypeKit>();
            ftk.Id = Guid.NewGuid();
            ftk.Name = "Default";
            // The user points at the new kit at once, before it has any details. Since nothing is
            // saved until CommitChanges, the user reference and the filled-in kit reach the
            // database together.
            user.DefaultFuzzyTypeSet = ftk;
            // ft is reused for every match type in turn. Each kit detail must be created after its
            // own lookup and before the next reassignment, because the detail takes whatever ft
            // holds at that moment; moving a lookup above the preceding detail block would link
            // that detail to the wrong type.
            FuzzyType ft = FuzzyTypes.FirstOrDefault(x => x.Name == "No match");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "No match";
                // No match uses a 0 to 0 band, and Machine translation below uses the same band,
                // so the two are told apart by MatchType (New versus NewAt), not by their limits.
                ft.MatchType = FuzzyTypeMatch.New;
                ft.FuzzyBandMin = 0;
                ft.FuzzyBandMax = 0;
                ft.SortOrder = 1;
            }
            // Each FuzzyTypeKitDetail pairs one match type with a Factor and is added to the kit's
            // collection; the same create, set FuzzyType, set Factor, add sequence repeats for
            // every row below.
            FuzzyTypeKitDetail ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            // In creation order, from No match to Exact Match, the kit's factors run 100, 100, 80,
            // 80, 50, 30, 30, 30, 0, 0, 0, so the Factor never rises from one detail to the next.
            ftkd.Factor = 100;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            // Makes sure a Machine translation type exists. If it is new, it gets MatchType NewAt,
            // the same 0 to 0 band as No match and the same SortOrder of 1.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "Machine translation");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "Machine translation";
                ft.MatchType = FuzzyTypeMatch.NewAt;
                ft.FuzzyBandMin = 0;
                ft.FuzzyBandMax = 0;
                ft.SortOrder = 1;
            }
            // The four Fuzzy bands and the 100% type cover 50 to 100 with inclusive limits and no
            // gaps or overlaps: 50-74, 75-84, 85-94, 95-99, 100-100. A score of 90, for example,
            // lies only inside 85% - 94%, while a score of 40 lies inside none of them.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "50% - 74%");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "50% - 74%";
                ft.MatchType = FuzzyTypeMatch.Fuzzy;
                // FuzzyBandMin and FuzzyBandMax are whole percentages with both ends inclusive,
                // which is why each band starts one above the previous band's maximum.
                ft.FuzzyBandMin = 50;
                ft.FuzzyBandMax = 74;
                ft.SortOrder = 2;
            }
            // The 50% - 74% detail keeps Factor 100, the same as No match, so these two rows are
            // the only ones at the full value.
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 100;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "75% - 84%");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "75% - 84%";
                ft.MatchType = FuzzyTypeMatch.Fuzzy;
                ft.FuzzyBandMin = 75;
                ft.FuzzyBandMax = 84;
                ft.SortOrder = 3;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            // 75% - 84% and the following 85% - 94% share Factor 80; the next step down is 50 at
            // 95% - 99%.
            ftkd.Factor = 80;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "85% - 94%");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "85% - 94%";
                ft.MatchType = FuzzyTypeMatch.Fuzzy;
                ft.FuzzyBandMin = 85;
                ft.FuzzyBandMax = 94;
                ft.SortOrder = 4;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 80;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            // 95% - 99% drops the Factor to 50, between the 80 of the two bands below it and the
            // 30 of the 100% and repetition rows after it.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "95% - 99%");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "95% - 99%";
                ft.MatchType = FuzzyTypeMatch.Fuzzy;
                ft.FuzzyBandMin = 95;
                ft.FuzzyBandMax = 99;
                ft.SortOrder = 5;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 50;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            // 100% is a Fuzzy type with both limits at 100. Later types also use a 100 to 100 band
            // but carry their own MatchType values, and SortOrder continues the sequence here at
            // 6.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "100%");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "100%";
                ft.MatchType = FuzzyTypeMatch.Fuzzy;
                ft.FuzzyBandMin = 100;
                ft.FuzzyBandMax = 100;
                ft.SortOrder = 6;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 30;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            // From here on every remaining type has the band 100 to 100, so MatchType
            // (CrossRepetitions, Repetitions, InContext, Perfect, Exact) is the only field that
            // tells them apart, and SortOrder 7 through 11 sets their listing order.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "Cross-file repetitions");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "Cross-file repetitions";
                ft.MatchType = FuzzyTypeMatch.CrossRepetitions;
                ft.FuzzyBandMin = 100;
                ft.FuzzyBandMax = 100;
                ft.SortOrder = 7;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 30;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);
            // Repetitions follows Cross-file repetitions with the same Factor of 30. Lookups use
            // the exact names shown, so a type stored under a different name is not found, and a
            // new one with these values is created beside it.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "Repetitions");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "Repetitions";
                ft.MatchType = FuzzyTypeMatch.Repetitions;
                ft.FuzzyBandMin = 100;
                ft.FuzzyBandMax = 100;
                ft.SortOrder = 8;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 30;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);
            // Context Match, Perfect Match and Exact Match close the kit with Factor 0 each, which
            // brings the kit to eleven details in all.
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "Context Match");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "Context Match";
                ft.MatchType = FuzzyTypeMatch.InContext;
                ft.FuzzyBandMin = 100;
                ft.FuzzyBandMax = 100;
                ft.SortOrder = 9;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 0;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "Perfect Match");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "Perfect Match";
                ft.MatchType = FuzzyTypeMatch.Perfect;
                ft.FuzzyBandMin = 100;
                ft.FuzzyBandMax = 100;
                ft.SortOrder = 10;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 0;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);
            ft = FuzzyTypes.FirstOrDefault(x => x.Name == "Exact Match");
            if (ft == null)
            {
                ft = ObjectSpace.CreateObject<FuzzyType>();
                ft.Id = Guid.NewGuid();
                ft.Name = "Exact Match";
                ft.MatchType = FuzzyTypeMatch.Exact;
                ft.FuzzyBandMin = 100;
                ft.FuzzyBandMax = 100;
                ft.SortOrder = 11;
            }
            ftkd = ObjectSpace.CreateObject<FuzzyTypeKitDetail>();
            ftkd.Id = Guid.NewGuid();
            ftkd.FuzzyType = ft;
            ftkd.Factor = 0;
            ftk.FuzzyTypeKitDetailCollection.Add(ftkd);

            // Units follow the same find-by-name-or-create pattern against a collection read once;
            // an existing unit keeps its stored AdjustmentFactor, IsTime and FlatRate.
            var unitCollection = ObjectSpace.GetObjects<Unit>();
            Unit u = unitCollection.FirstOrDefault(x => x.Name == "Words");
            if (u == null)
            {
                u = ObjectSpace.CreateObject<Unit>();
                u.Id = Guid.NewGuid();
                u.Name = "Words";
                u.AdjustmentFactor = 1;
            }
            // Words becomes the user's default unit whether it was just created or already
            // existed, which is why this assignment sits outside the if block. u is reassigned by
            // the next lookup, so this line must stay before it.
            user.DefaultUnit = u;
            u = unitCollection.FirstOrDefault(x => x.Name == "Hours");
            if (u == null)
            {
                u = ObjectSpace.CreateObject<Unit>();
                u.Id = Guid.NewGuid();
                u.Name = "Hours";
                // Hours gets AdjustmentFactor 500 and IsTime true, the only unit here flagged as
                // time-based; Words and Flat rate both use a factor of 1.
                u.AdjustmentFactor = 500;
                u.IsTime = true;
            }
            // u is reassigned again; neither Hours nor Flat rate is stored on the user or any
            // other object in this method, so only their presence in the object space matters.
            u = unitCollection.FirstOrDefault(x => x.Name == "Flat rate");
            if (u == null)
            {
                u = ObjectSpace.CreateObject<Unit>();
                u.Id = Guid.NewGuid();
                u.Name = "Flat rate";
                u.AdjustmentFactor = 1;
                u.IsTime = false;
                // Flat rate is the only unit with FlatRate set, and IsTime is written as false
                // explicitly when it is created.
                u.FlatRate = true;
            }
            // Work types use separate variables, one per type, instead of one reused variable,
            // because translationWorkType is needed again much later for the analysis-import
            // settings and the others feed different user properties.
            var workingTypeCollection = ObjectSpace.GetObjects<WorkingType>();
            WorkingType translationWorkType = workingTypeCollection.FirstOrDefault(x => x.Name == "Translation");
            if (translationWorkType == null)
            {
                translationWorkType = ObjectSpace.CreateObject<WorkingType>();
                translationWorkType.Id = Guid.NewGuid();
                translationWorkType.Name = "Translation";
            }
            // Translation fills two user properties at once, and the same instance later goes to
            // AnalysisImportSettings.WorkType, so all three refer to one WorkingType object.
            user.DefaultWorkType = translationWorkType;
            user.SDLGroupShareWorkTypeTranslation = translationWorkType;
            WorkingType proofreadingWorkType = workingTypeCollection.FirstOrDefault(x => x.Name == "Proofreading");
            if (proofreadingWorkType == null)
            {
                proofreadingWorkType = ObjectSpace.CreateObject<WorkingType>();
                proofreadingWorkType.Id = Guid.NewGuid();
                proofreadingWorkType.Name = "Proofreading";
            }
            // Proofreading fills the review slot. Like the other SDLGroupShare assignments, it
            // sits outside the if block, so it applies whether the type was found or created.
            user.SDLGroupShareWorkTypeReview = proofreadingWorkType;
            // DTP is made to exist but is not assigned to any user property in this method.
            WorkingType dtpWorkType = workingTypeCollection.FirstOrDefault(x => x.Name == "DTP");
            if (dtpWorkType == null)
            {
                dtpWorkType = ObjectSpace.CreateObject<WorkingType>();
                dtpWorkType.Id = Guid.NewGuid();
                dtpWorkType.Name = "DTP";
            }
            WorkingType editingWorkType = workingTypeCollection.FirstOrDefault(x => x.Name == "Editing");
            if (editingWorkType == null)
            {
                editingWorkType = ObjectSpace.CreateObject<WorkingType>();
                editingWorkType.Id = Guid.NewGuid();
                editingWorkType.Name = "Editing";
            }
            // Editing fills the finalization slot, again set even when Editing already existed.
            user.SDLGroupShareWorkTypeFinalization = editingWorkType;
            //default languages
            CreateLanguageIfNotExist(ObjectSpace, "Afar", "aa", Flags.Djibouti);
            // Calls with no third argument, like this one, pass no flag; many of the less common
            // languages below use that form.
            CreateLanguageIfNotExist(ObjectSpace, "Afrikaans", "af");
            CreateLanguageIfNotExist(ObjectSpace, "Albanian", "sq", Flags.Albania);
            // A base language and its regional variants are separate entries: Albanian with sq and
            // Albanian (Albania) with sq_al each get their own call, and here both carry the same
            // flag.
            CreateLanguageIfNotExist(ObjectSpace, "Albanian (Albania)", "sq_al", Flags.Albania);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic", "ar", Flags.SaudiArabia);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Algeria)", "ar_dz", Flags.Algeria);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Bahrain)", "ar_bh", Flags.Bahrain);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Egypt)", "ar_eg", Flags.Egypt);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Iraq)", "ar_iq", Flags.Iraq);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Israel)", "ar_il", Flags.Israel);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Jordan)", "ar_jo", Flags.Jordan);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Kuwait)", "ar_kw", Flags.Kuwait);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Lebanon)", "ar_lb", Flags.Lebanon);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Libya)", "ar_ly", Flags.Libya);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Morocco)", "ar_ma", Flags.Morocco);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Oman)", "ar_om", Flags.Oman);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Qatar)", "ar_qa", Flags.Qatar);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Saudi Arabia)", "ar_sa", Flags.SaudiArabia);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Sudan)", "ar_sd", Flags.Sudan);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Syria)", "ar_sy", Flags.Syria);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Tunisia)", "ar_tn", Flags.Tunisia);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (United Arab Emirates)", "ar_ae", Flags.UnitedArabEmirates);
            CreateLanguageIfNotExist(ObjectSpace, "Arabic (Yemen)", "ar_ye", Flags.Yemen);
            CreateLanguageIfNotExist(ObjectSpace, "Armenian", "hy", Flags.Armenia);
            CreateLanguageIfNotExist(ObjectSpace, "Belarusian", "be", Flags.Belarus);
            CreateLanguageIfNotExist(ObjectSpace, "Bengali", "bn");
            CreateLanguageIfNotExist(ObjectSpace, "Bengali (Bangladesh)", "bn_bd");
            CreateLanguageIfNotExist(ObjectSpace, "Bengali (India)", "bn_in", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "Bosnian", "bs", Flags.BosniaAndHerzegovina);
            CreateLanguageIfNotExist(ObjectSpace, "Bosnian (Bosnia and Herzegovina)", "bs_ba", Flags.BosniaAndHerzegovina);
            CreateLanguageIfNotExist(ObjectSpace, "Bulgarian", "bg", Flags.Bulgaria);
            CreateLanguageIfNotExist(ObjectSpace, "Bulgarian (Bulgaria)", "bg_bg", Flags.Bulgaria);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese", "zh", Flags.China);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese (China)", "zh_cn", Flags.China);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese (Hong Kong)", "zh_hk", Flags.China);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese (Macau SAR)", "zh_mo", Flags.China);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese (Malaysia)", "zh_my", Flags.Malaysia);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese (Singapore)", "zh_sg", Flags.Singapore);
            CreateLanguageIfNotExist(ObjectSpace, "Chinese (Taiwan)", "zh_tw", Flags.Taiwan);
            CreateLanguageIfNotExist(ObjectSpace, "Croatian", "hr", Flags.Croatia);
            CreateLanguageIfNotExist(ObjectSpace, "Czech", "cs", Flags.CzechRepublic);
            CreateLanguageIfNotExist(ObjectSpace, "Danish", "da", Flags.Denmark);
            CreateLanguageIfNotExist(ObjectSpace, "Danish (Denmark)", "da_dk", Flags.Denmark);
            CreateLanguageIfNotExist(ObjectSpace, "Dutch", "nl", Flags.Netherlands);
            CreateLanguageIfNotExist(ObjectSpace, "Dutch (Belgium)", "nl_be", Flags.Netherlands);
            CreateLanguageIfNotExist(ObjectSpace, "Dutch (Netherlands)", "nl_nl", Flags.Netherlands);
            CreateLanguageIfNotExist(ObjectSpace, "English", "en", Flags.UnitedKingdom);
            CreateLanguageIfNotExist(ObjectSpace, "English (Australia)", "en_au", Flags.Australia);
            CreateLanguageIfNotExist(ObjectSpace, "English (Belize)", "en_bz", Flags.Belize);
            CreateLanguageIfNotExist(ObjectSpace, "English (Canada)", "en_ca", Flags.Canada);
            CreateLanguageIfNotExist(ObjectSpace, "English (Hong Kong)", "en_hk");
            CreateLanguageIfNotExist(ObjectSpace, "English (India)", "en_in", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "English (Indonesia)", "en_id", Flags.Indonesia);
            CreateLanguageIfNotExist(ObjectSpace, "English (Ireland)", "en_ie", Flags.Ireland);
            CreateLanguageIfNotExist(ObjectSpace, "English (Israel)", "en_il", Flags.Israel);
            CreateLanguageIfNotExist(ObjectSpace, "English (Jamaica)", "en_jm", Flags.Jamaica);
            CreateLanguageIfNotExist(ObjectSpace, "English (Lebanon)", "en_lb", Flags.Lebanon);
            CreateLanguageIfNotExist(ObjectSpace, "English (Malaysia)", "en_my", Flags.Malaysia);
            CreateLanguageIfNotExist(ObjectSpace, "English (Malta)", "en_mt", Flags.Malta);
            CreateLanguageIfNotExist(ObjectSpace, "English (New Zealand)", "en_nz", Flags.NewZealand);
            CreateLanguageIfNotExist(ObjectSpace, "English (Philippines)", "en_ph", Flags.Philippines);
            CreateLanguageIfNotExist(ObjectSpace, "English (Saudi Arabia)", "en_sa", Flags.SaudiArabia);
            CreateLanguageIfNotExist(ObjectSpace, "English (Singapore)", "en_sg", Flags.Singapore);
            CreateLanguageIfNotExist(ObjectSpace, "English (South Africa)", "en_za", Flags.SouthAfrica);
            CreateLanguageIfNotExist(ObjectSpace, "English (Trinidad)", "en_tt", Flags.TrinidadTobago);
            CreateLanguageIfNotExist(ObjectSpace, "English (United Kingdom)", "en_gb", Flags.UnitedKingdom);
            // English (United States) and Spanish (United States) both use Flags.us, a lowercase
            // member like Flags.de and Flags.ru.
            CreateLanguageIfNotExist(ObjectSpace, "English (United States)", "en_us", Flags.us);
            CreateLanguageIfNotExist(ObjectSpace, "English (Zimbabwe)", "en_zw", Flags.Zimbabwe);
            CreateLanguageIfNotExist(ObjectSpace, "Esperanto", "eo");
            CreateLanguageIfNotExist(ObjectSpace, "Estonian", "et", Flags.Estonia);
            CreateLanguageIfNotExist(ObjectSpace, "Estonian (Estonia)", "et_ee", Flags.Estonia);
            CreateLanguageIfNotExist(ObjectSpace, "Fijian", "fj", Flags.Fiji);
            CreateLanguageIfNotExist(ObjectSpace, "Finnish", "fi", Flags.Finland);
            CreateLanguageIfNotExist(ObjectSpace, "Finnish (Finland)", "fi_fi", Flags.Finland);
            CreateLanguageIfNotExist(ObjectSpace, "French", "fr", Flags.France);
            CreateLanguageIfNotExist(ObjectSpace, "French (Belgium)", "fr_be", Flags.Belgium);
            CreateLanguageIfNotExist(ObjectSpace, "French (Cameroon)", "fr_cm", Flags.Cameroon);
            CreateLanguageIfNotExist(ObjectSpace, "French (Canada)", "fr_ca", Flags.Canada);
            CreateLanguageIfNotExist(ObjectSpace, "French (France)", "fr_fr", Flags.France);
            CreateLanguageIfNotExist(ObjectSpace, "French (Luxembourg)", "fr_lu", Flags.Luxembourg);
            CreateLanguageIfNotExist(ObjectSpace, "French (Monaco)", "fr_mc", Flags.Monaco);
            CreateLanguageIfNotExist(ObjectSpace, "French (Morocco)", "fr_ma", Flags.Morocco);
            CreateLanguageIfNotExist(ObjectSpace, "French (Switzerland)", "fr_ch", Flags.Switzerland);
            CreateLanguageIfNotExist(ObjectSpace, "Georgian", "ka", Flags.Georgia);
            CreateLanguageIfNotExist(ObjectSpace, "German", "de", Flags.de);
            CreateLanguageIfNotExist(ObjectSpace, "German (Austria)", "de_at", Flags.Austria);
            CreateLanguageIfNotExist(ObjectSpace, "German (Belgium)", "de_be", Flags.Belgium);
            CreateLanguageIfNotExist(ObjectSpace, "German (Germany)", "de_de", Flags.de);
            CreateLanguageIfNotExist(ObjectSpace, "German (Liechtenstein)", "de_li", Flags.Liechtenstein);
            CreateLanguageIfNotExist(ObjectSpace, "German (Luxembourg)", "de_lu", Flags.Luxembourg);
            CreateLanguageIfNotExist(ObjectSpace, "German (Switzerland)", "de_ch", Flags.Switzerland);
            CreateLanguageIfNotExist(ObjectSpace, "Greek", "el", Flags.Greece);
            CreateLanguageIfNotExist(ObjectSpace, "Greek (Cyprus)", "el_cy", Flags.Greece);
            CreateLanguageIfNotExist(ObjectSpace, "Greek (Greece)", "el_gr", Flags.Greece);
            CreateLanguageIfNotExist(ObjectSpace, "Haitian Creole", "ht", Flags.Haiti);
            CreateLanguageIfNotExist(ObjectSpace, "Hebrew", "he");
            CreateLanguageIfNotExist(ObjectSpace, "Hebrew (Israel)", "he_il", Flags.Israel);
            CreateLanguageIfNotExist(ObjectSpace, "Hindi (India)", "hi_in", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "Hungarian", "hu", Flags.Hungary);
            CreateLanguageIfNotExist(ObjectSpace, "Hungarian (Hungary)", "hu_hu", Flags.Hungary);
            CreateLanguageIfNotExist(ObjectSpace, "Icelandic", "is", Flags.Iceland);
            CreateLanguageIfNotExist(ObjectSpace, "Icelandic (Iceland)", "is_is", Flags.Iceland);
            CreateLanguageIfNotExist(ObjectSpace, "Indonesian", "id", Flags.Indonesia);
            CreateLanguageIfNotExist(ObjectSpace, "Indonesian (Indonesia)", "id_id", Flags.Indonesia);
            CreateLanguageIfNotExist(ObjectSpace, "Irish", "ga", Flags.Ireland);
            CreateLanguageIfNotExist(ObjectSpace, "Irish (Ireland)", "ga_ie", Flags.Ireland);
            CreateLanguageIfNotExist(ObjectSpace, "Italian", "it", Flags.Italy);
            CreateLanguageIfNotExist(ObjectSpace, "Italian (Italy)", "it_it", Flags.Italy);
            CreateLanguageIfNotExist(ObjectSpace, "Italian (Switzerland)", "it_ch", Flags.Switzerland);
            CreateLanguageIfNotExist(ObjectSpace, "Japanese", "ja", Flags.Japan);
            CreateLanguageIfNotExist(ObjectSpace, "Japanese (Japan)", "ja_jp", Flags.Japan);
            CreateLanguageIfNotExist(ObjectSpace, "Kannada", "kn");
            CreateLanguageIfNotExist(ObjectSpace, "Kanuri", "kr");
            CreateLanguageIfNotExist(ObjectSpace, "Karen", "kar");
            CreateLanguageIfNotExist(ObjectSpace, "Kashmiri", "ks");
            CreateLanguageIfNotExist(ObjectSpace, "Kazakh", "kk", Flags.Kazakhstan);
            CreateLanguageIfNotExist(ObjectSpace, "Khmer", "km");
            CreateLanguageIfNotExist(ObjectSpace, "Kikuyu", "ki");
            CreateLanguageIfNotExist(ObjectSpace, "Kinyarwanda", "rw", Flags.Rwanda);
            CreateLanguageIfNotExist(ObjectSpace, "Kirundi", "rn");
            CreateLanguageIfNotExist(ObjectSpace, "Komi", "kv");
            CreateLanguageIfNotExist(ObjectSpace, "Kongo", "kg");
            CreateLanguageIfNotExist(ObjectSpace, "Konkani", "kok");
            CreateLanguageIfNotExist(ObjectSpace, "Korean", "ko", Flags.KoreaNorth);
            CreateLanguageIfNotExist(ObjectSpace, "Korean (South Korea)", "ko_kr", Flags.KoreaSouth);
            CreateLanguageIfNotExist(ObjectSpace, "Kpelle", "kpe");
            CreateLanguageIfNotExist(ObjectSpace, "Krio", "kri");
            CreateLanguageIfNotExist(ObjectSpace, "Kunama", "kun");
            CreateLanguageIfNotExist(ObjectSpace, "Kurdish", "ku");
            CreateLanguageIfNotExist(ObjectSpace, "Kurdish (Arabic)", "ku_arab");
            CreateLanguageIfNotExist(ObjectSpace, "Kyrgyz", "ky", Flags.Kyrgyzstan);
            CreateLanguageIfNotExist(ObjectSpace, "Lao", "lo", Flags.LaoPDR);
            CreateLanguageIfNotExist(ObjectSpace, "Latin", "la");
            CreateLanguageIfNotExist(ObjectSpace, "Latvian", "lv", Flags.Latvia);
            CreateLanguageIfNotExist(ObjectSpace, "Latvian (Latvia)", "lv_lv", Flags.Latvia);
            CreateLanguageIfNotExist(ObjectSpace, "Limburgish", "li");
            CreateLanguageIfNotExist(ObjectSpace, "Lingala", "ln");
            CreateLanguageIfNotExist(ObjectSpace, "Lithuanian", "lt", Flags.Lithuania);
            CreateLanguageIfNotExist(ObjectSpace, "Lithuanian (Lithuania)", "lt_lt", Flags.Lithuania);
            CreateLanguageIfNotExist(ObjectSpace, "Luba-Katanga", "lu");
            CreateLanguageIfNotExist(ObjectSpace, "Lule Sami", "smj");
            CreateLanguageIfNotExist(ObjectSpace, "Luxembourgish", "lb", Flags.Luxembourg);
            CreateLanguageIfNotExist(ObjectSpace, "Maay", "ymm");
            CreateLanguageIfNotExist(ObjectSpace, "Macedonian", "mk", Flags.Macedonia);
            CreateLanguageIfNotExist(ObjectSpace, "Macedonian (Macedonia)", "mk_mk", Flags.Macedonia);
            CreateLanguageIfNotExist(ObjectSpace, "Malagasy", "mg");
            CreateLanguageIfNotExist(ObjectSpace, "Malay", "ms", Flags.Malaysia);
            CreateLanguageIfNotExist(ObjectSpace, "Malay (Malaysia)", "ms_my", Flags.Malaysia);
            CreateLanguageIfNotExist(ObjectSpace, "Malay (Singapore)", "ms_sg", Flags.Singapore);
            CreateLanguageIfNotExist(ObjectSpace, "Malayalam", "ml");
            CreateLanguageIfNotExist(ObjectSpace, "Maltese", "mt", Flags.Malta);
            CreateLanguageIfNotExist(ObjectSpace, "Maltese (Malta)", "mt_mt", Flags.Malta);
            CreateLanguageIfNotExist(ObjectSpace, "Mandingo", "man");
            CreateLanguageIfNotExist(ObjectSpace, "Maori", "mi");
            CreateLanguageIfNotExist(ObjectSpace, "Marathi", "mr");
            CreateLanguageIfNotExist(ObjectSpace, "Marshallese", "mh");
            CreateLanguageIfNotExist(ObjectSpace, "Matu Chin", "hlt");
            CreateLanguageIfNotExist(ObjectSpace, "Mixtec, Jamiltepec", "mxt");
            CreateLanguageIfNotExist(ObjectSpace, "Mongolian (Cyrillic)", "mn", Flags.Mongolia);
            CreateLanguageIfNotExist(ObjectSpace, "Navajo", "nv");
            CreateLanguageIfNotExist(ObjectSpace, "Nepali (India)", "ne", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "Northern Kurdish", "kmr");
            CreateLanguageIfNotExist(ObjectSpace, "Northern Ndebele", "nd");
            CreateLanguageIfNotExist(ObjectSpace, "Northern Sami", "se");
            CreateLanguageIfNotExist(ObjectSpace, "Northern Sotho", "nso");
            // Norwegian appears in seven forms with the codes no, no_no_ny, no_no, nb, nb_no, nn
            // and nn_no; each is a separate call with its own code, and all use the Norway flag.
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian", "no", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian (Norway, Nynorsk)", "no_no_ny", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian (Norway)", "no_no", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian Bokmal", "nb", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian Bokmal (Norway)", "nb_no", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian Nynorsk", "nn", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Norwegian Nynorsk (Norway)", "nn_no", Flags.Norway);
            CreateLanguageIfNotExist(ObjectSpace, "Nuosu", "ii");
            CreateLanguageIfNotExist(ObjectSpace, "Occitan", "oc");
            CreateLanguageIfNotExist(ObjectSpace, "Oriya", "or");
            CreateLanguageIfNotExist(ObjectSpace, "Oriya (India)", "or_in", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "Oromo", "om");
            CreateLanguageIfNotExist(ObjectSpace, "Ossetian", "os");
            CreateLanguageIfNotExist(ObjectSpace, "Palauan", "pau");
            CreateLanguageIfNotExist(ObjectSpace, "Papiamento", "pap");
            CreateLanguageIfNotExist(ObjectSpace, "Pashto", "ps");
            CreateLanguageIfNotExist(ObjectSpace, "Picard", "pcd");
            CreateLanguageIfNotExist(ObjectSpace, "Pijin", "pis");
            CreateLanguageIfNotExist(ObjectSpace, "Pohnpeian", "pon");
            CreateLanguageIfNotExist(ObjectSpace, "Polish", "pl", Flags.Poland);
            CreateLanguageIfNotExist(ObjectSpace, "Polish (Poland)", "pl_pl", Flags.Poland);
            CreateLanguageIfNotExist(ObjectSpace, "Portuguese", "pt", Flags.Portugal);
            CreateLanguageIfNotExist(ObjectSpace, "Portuguese (Angola)", "pt_ao", Flags.Angola);
            CreateLanguageIfNotExist(ObjectSpace, "Portuguese (Brazil)", "pt_br", Flags.Brazil);
            CreateLanguageIfNotExist(ObjectSpace, "Portuguese (Portugal)", "pt_pt", Flags.Portugal);
            CreateLanguageIfNotExist(ObjectSpace, "Punjabi", "pa");
            CreateLanguageIfNotExist(ObjectSpace, "Punjabi (India)", "pa_in", Flags.India);
            // pa_arab_pk puts a script part between the language and region parts, the same
            // three-part layout used by the Serbian sr_cyrl_ and sr_latn_ codes below.
            CreateLanguageIfNotExist(ObjectSpace, "Punjabi (Pakistan, Arabic)", "pa_arab_pk", Flags.Pakistan);
            CreateLanguageIfNotExist(ObjectSpace, "Punjabi (Pakistan)", "pa_pk", Flags.Pakistan);
            CreateLanguageIfNotExist(ObjectSpace, "Quechua", "qu");
            CreateLanguageIfNotExist(ObjectSpace, "Romanian", "ro", Flags.Romania);
            CreateLanguageIfNotExist(ObjectSpace, "Romanian (Moldova)", "ro_md", Flags.Moldova);
            CreateLanguageIfNotExist(ObjectSpace, "Romanian (Romania)", "ro_ro", Flags.Romania);
            CreateLanguageIfNotExist(ObjectSpace, "Romansh", "rm");
            CreateLanguageIfNotExist(ObjectSpace, "Russian", "ru", Flags.ru);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Belarus)", "ru_by", Flags.Belarus);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Estonia)", "ru_ee", Flags.Estonia);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Israel)", "ru_il", Flags.Israel);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Latvia)", "ru_lv", Flags.Latvia);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Lithuania)", "ru_lt", Flags.Lithuania);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Moldova)", "ru_md", Flags.Moldova);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Russia)", "ru_ru", Flags.ru);
            CreateLanguageIfNotExist(ObjectSpace, "Russian (Ukraine)", "ru_ua", Flags.Ukraine);
            CreateLanguageIfNotExist(ObjectSpace, "Samoan", "sm");
            CreateLanguageIfNotExist(ObjectSpace, "Sanskrit", "sa");
            CreateLanguageIfNotExist(ObjectSpace, "Sardinian", "sc");
            CreateLanguageIfNotExist(ObjectSpace, "Scottish Gaelic", "gd");
            CreateLanguageIfNotExist(ObjectSpace, "Scottish Gaelic (United Kingdom)", "gd_gb", Flags.UnitedKingdom);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian", "sr", Flags.Serbia);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Bosnia and Herzegovina)", "sr_ba", Flags.BosniaAndHerzegovina);
            // Serbian is listed for every pairing of Cyrillic or Latin script with Bosnia and
            // Herzegovina, Montenegro or Serbia, plus script-only and region-only codes, so each
            // pairing has its own distinct code string.
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Cyrillic, Bosnia and Herzegovina)", "sr_cyrl_ba", Flags.BosniaAndHerzegovina);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Cyrillic, Montenegro)", "sr_cyrl_me", Flags.Montenegro);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Cyrillic, Serbia)", "sr_cyrl_rs", Flags.Serbia);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Cyrillic)", "sr_cyrl");
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Latin, Bosnia and Herzegovina)", "sr_latn_ba", Flags.BosniaAndHerzegovina);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Latin, Montenegro)", "sr_latn_me", Flags.Montenegro);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Latin, Serbia)", "sr_latn_rs", Flags.Serbia);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Latin)", "sr_latn");
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Montenegro)", "sr_me", Flags.Montenegro);
            CreateLanguageIfNotExist(ObjectSpace, "Serbian (Serbia)", "sr_rs", Flags.Serbia);
            CreateLanguageIfNotExist(ObjectSpace, "Serbo-Croatian", "hbs");
            CreateLanguageIfNotExist(ObjectSpace, "Shona", "sn");
            CreateLanguageIfNotExist(ObjectSpace, "Sindhi", "sd");
            CreateLanguageIfNotExist(ObjectSpace, "Sindhi (Arabic)", "sd_arab");
            CreateLanguageIfNotExist(ObjectSpace, "Sinhala", "si");
            CreateLanguageIfNotExist(ObjectSpace, "Skolt Sami", "sms");
            CreateLanguageIfNotExist(ObjectSpace, "Slovak", "sk", Flags.Slovakia);
            CreateLanguageIfNotExist(ObjectSpace, "Slovak (Slovakia)", "sk_sk", Flags.Slovakia);
            CreateLanguageIfNotExist(ObjectSpace, "Slovenian", "sl", Flags.Slovenia);
            CreateLanguageIfNotExist(ObjectSpace, "Slovenian (Slovenia)", "sl_si", Flags.Slovenia);
            CreateLanguageIfNotExist(ObjectSpace, "Somali", "so", Flags.Somalia);
            CreateLanguageIfNotExist(ObjectSpace, "Soninke", "snk");
            CreateLanguageIfNotExist(ObjectSpace, "Sorbian", "wen");
            CreateLanguageIfNotExist(ObjectSpace, "Southern Kurdish", "sdh");
            CreateLanguageIfNotExist(ObjectSpace, "Southern Kurdish (Perso-Arabic)'", "sdh_arab");
            CreateLanguageIfNotExist(ObjectSpace, "Southern Ndebele", "nr");
            CreateLanguageIfNotExist(ObjectSpace, "Southern Sami", "sma");
            CreateLanguageIfNotExist(ObjectSpace, "Southern Sotho", "st");
            CreateLanguageIfNotExist(ObjectSpace, "Spanish", "es", Flags.Spain);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Argentina)", "es_ar", Flags.Argentina);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Bolivia)", "es_bo", Flags.Bolivia);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Chile)", "es_cl", Flags.Chile);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Colombia)", "es_co", Flags.Colombia);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Costa Rica)", "es_cr", Flags.CostaRica);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Dominican Republic)", "es_do", Flags.DominicanRepublic);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Ecuador)", "es_ec", Flags.Ecuador);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (El Salvador)", "es_sv", Flags.ElSalvador);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Guatemala)", "es_gt", Flags.Guatemala);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Honduras)", "es_hn", Flags.Honduras);
            // es_419 uses a numeric region part instead of two letters and, like es_pr, passes no
            // flag.
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Latin America)", "es_419");
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Mexico)", "es_mx", Flags.Mexico);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Nicaragua)", "es_ni", Flags.Nicaragua);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Panama)", "es_pa", Flags.Panama);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Paraguay)", "es_py", Flags.Paraguay);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Peru)", "es_pe", Flags.Peru);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Puerto Rico)", "es_pr");
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Spain)", "es_es", Flags.Spain);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (United States)", "es_us", Flags.us);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Uruguay)", "es_uy", Flags.Uruguay);
            CreateLanguageIfNotExist(ObjectSpace, "Spanish (Venezuela)", "es_ve", Flags.Venezuel);
            CreateLanguageIfNotExist(ObjectSpace, "Sundanese", "su", Flags.Sudan);
            CreateLanguageIfNotExist(ObjectSpace, "Swahili", "sw");
            CreateLanguageIfNotExist(ObjectSpace, "Swati", "ss");
            CreateLanguageIfNotExist(ObjectSpace, "Swedish", "sv", Flags.Sweden);
            CreateLanguageIfNotExist(ObjectSpace, "Swedish (Finland)", "sv_fi", Flags.Finland);
            CreateLanguageIfNotExist(ObjectSpace, "Swedish (Sweden)", "sv_se", Flags.Sweden);
            CreateLanguageIfNotExist(ObjectSpace, "Syriac", "syr");
            CreateLanguageIfNotExist(ObjectSpace, "Tagalog", "tl");
            CreateLanguageIfNotExist(ObjectSpace, "Tajik", "tg");
            CreateLanguageIfNotExist(ObjectSpace, "Tamazight", "tzm");
            CreateLanguageIfNotExist(ObjectSpace, "Tamil", "ta");
            CreateLanguageIfNotExist(ObjectSpace, "Tamil (India)", "ta_in", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "Tamil (Malaysia)", "ta_my", Flags.Malaysia);
            CreateLanguageIfNotExist(ObjectSpace, "Tamil (Singapore)", "ta_sg", Flags.Singapore);
            CreateLanguageIfNotExist(ObjectSpace, "Tamil (Sri Lanka)", "ta_lk", Flags.SriLanka);
            CreateLanguageIfNotExist(ObjectSpace, "Tatar", "tt");
            CreateLanguageIfNotExist(ObjectSpace, "Telugu", "te");
            CreateLanguageIfNotExist(ObjectSpace, "Tetum", "tet");
            CreateLanguageIfNotExist(ObjectSpace, "Thai", "th", Flags.Thailand);
            CreateLanguageIfNotExist(ObjectSpace, "Thai (Thailand)", "th_th", Flags.Thailand);
            CreateLanguageIfNotExist(ObjectSpace, "Tibetan", "bo");
            CreateLanguageIfNotExist(ObjectSpace, "Tigrinya", "ti");
            CreateLanguageIfNotExist(ObjectSpace, "Tok Pisin", "tpi");
            CreateLanguageIfNotExist(ObjectSpace, "Tongan", "to");
            CreateLanguageIfNotExist(ObjectSpace, "Tongan (New Zealand)", "to_nz", Flags.NewZealand);
            CreateLanguageIfNotExist(ObjectSpace, "Tornedalen Finnish", "fit", Flags.Finland);
            CreateLanguageIfNotExist(ObjectSpace, "Tsonga", "ts");
            CreateLanguageIfNotExist(ObjectSpace, "Tswana", "tn");
            CreateLanguageIfNotExist(ObjectSpace, "Turkish", "tr", Flags.Turkey);
            CreateLanguageIfNotExist(ObjectSpace, "Turkish (Turkey)", "tr_tr", Flags.Turkey);
            CreateLanguageIfNotExist(ObjectSpace, "Turkmen", "tk", Flags.Turkmenistan);
            CreateLanguageIfNotExist(ObjectSpace, "Twi", "tw");
            CreateLanguageIfNotExist(ObjectSpace, "Uighur", "ug");
            CreateLanguageIfNotExist(ObjectSpace, "Uighur (Arabic)", "ug_arab");
            CreateLanguageIfNotExist(ObjectSpace, "Ukrainian", "uk", Flags.Ukraine);
            CreateLanguageIfNotExist(ObjectSpace, "Ukrainian (Ukraine)", "uk_ua", Flags.Ukraine);
            CreateLanguageIfNotExist(ObjectSpace, "Urdu", "ur");
            CreateLanguageIfNotExist(ObjectSpace, "Urdu (India)", "ur_in", Flags.India);
            CreateLanguageIfNotExist(ObjectSpace, "Urdu (Pakistan)", "ur_pk", Flags.Pakistan);
            CreateLanguageIfNotExist(ObjectSpace, "Urdu (Sri Lanka)", "ur_lk", Flags.SriLanka);
            CreateLanguageIfNotExist(ObjectSpace, "Uzbek (Latin)", "uz");
            CreateLanguageIfNotExist(ObjectSpace, "Venda", "ve");
            CreateLanguageIfNotExist(ObjectSpace, "Vietnamese", "vi", Flags.VietNam);
            CreateLanguageIfNotExist(ObjectSpace, "Vietnamese (Vietnam)", "vi_vn", Flags.VietNam);
            CreateLanguageIfNotExist(ObjectSpace, "Walloon", "wa");
            CreateLanguageIfNotExist(ObjectSpace, "Welsh", "cy");
            CreateLanguageIfNotExist(ObjectSpace, "Western Frisian", "fy");
            CreateLanguageIfNotExist(ObjectSpace, "Wolof", "wo");
            CreateLanguageIfNotExist(ObjectSpace, "Xhosa", "xh");
            CreateLanguageIfNotExist(ObjectSpace, "Yiddish", "yi");
            CreateLanguageIfNotExist(ObjectSpace, "Yoruba", "yo");
            CreateLanguageIfNotExist(ObjectSpace, "Yupik", "ypk");
            CreateLanguageIfNotExist(ObjectSpace, "Zaza", "zza");
            CreateLanguageIfNotExist(ObjectSpace, "Zhuang", "za");
            CreateLanguageIfNotExist(ObjectSpace, "Zou", "zom");
            CreateLanguageIfNotExist(ObjectSpace, "Zulu", "zu");
            //default countries
            Region euRegion = PredefinedData.GetRegionEU(ObjectSpace);
            // Each country call passes a display name and an uppercase two-letter code in ISO
            // 3166-1 alpha-2 form. Where a third argument is present, it is euRegion, fetched
            // once from PredefinedData.GetRegionEU just before this list.
            CreateCountryIfNotExist(ObjectSpace, "Afghanistan", "AF");
            CreateCountryIfNotExist(ObjectSpace, "Aland Islands", "AX");
            CreateCountryIfNotExist(ObjectSpace, "Albania", "AL");
            CreateCountryIfNotExist(ObjectSpace, "Algeria", "DZ");
            CreateCountryIfNotExist(ObjectSpace, "American Samoa", "AS");
            CreateCountryIfNotExist(ObjectSpace, "Andorra", "AD");
            CreateCountryIfNotExist(ObjectSpace, "Angola", "AO");
            CreateCountryIfNotExist(ObjectSpace, "Anguilla", "AI");
            CreateCountryIfNotExist(ObjectSpace, "Antarctica", "AQ");
            CreateCountryIfNotExist(ObjectSpace, "Antigua and Barbuda", "AG");
            CreateCountryIfNotExist(ObjectSpace, "Argentina", "AR");
            CreateCountryIfNotExist(ObjectSpace, "Armenia", "AM");
            CreateCountryIfNotExist(ObjectSpace, "Aruba", "AW");
            CreateCountryIfNotExist(ObjectSpace, "Australia", "AU");
            // Austria is the first of 28 countries given euRegion; every other country call
            // leaves out the region argument.
            CreateCountryIfNotExist(ObjectSpace, "Austria", "AT", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Azerbaijan", "AZ");
            CreateCountryIfNotExist(ObjectSpace, "Bahamas", "BS");
            CreateCountryIfNotExist(ObjectSpace, "Bahrain", "BH");
            CreateCountryIfNotExist(ObjectSpace, "Bangladesh", "BD");
            CreateCountryIfNotExist(ObjectSpace, "Barbados", "BB");
            CreateCountryIfNotExist(ObjectSpace, "Belarus", "BY");
            CreateCountryIfNotExist(ObjectSpace, "Belgium", "BE", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Belize", "BZ");
            CreateCountryIfNotExist(ObjectSpace, "Benin", "BJ");
            CreateCountryIfNotExist(ObjectSpace, "Bermuda", "BM");
            CreateCountryIfNotExist(ObjectSpace, "Bhutan", "BT");
            CreateCountryIfNotExist(ObjectSpace, "Bolivia", "BO");
            CreateCountryIfNotExist(ObjectSpace, "Bosnia and Herzegovina", "BA");
            CreateCountryIfNotExist(ObjectSpace, "Botswana", "BW");
            CreateCountryIfNotExist(ObjectSpace, "Bouvet Island", "BV");
            CreateCountryIfNotExist(ObjectSpace, "Brazil", "BR");
            CreateCountryIfNotExist(ObjectSpace, "British Virgin Islands", "VG");
            CreateCountryIfNotExist(ObjectSpace, "British Indian Ocean Territory", "IO");
            CreateCountryIfNotExist(ObjectSpace, "Brunei Darussalam", "BN");
            CreateCountryIfNotExist(ObjectSpace, "Bulgaria", "BG", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Burkina Faso", "BF");
            CreateCountryIfNotExist(ObjectSpace, "Burundi", "BI");
            CreateCountryIfNotExist(ObjectSpace, "Cambodia", "KH");
            CreateCountryIfNotExist(ObjectSpace, "Cameroon", "CM");
            CreateCountryIfNotExist(ObjectSpace, "Canada", "CA");
            CreateCountryIfNotExist(ObjectSpace, "Cape Verde", "CV");
            CreateCountryIfNotExist(ObjectSpace, "Cayman Islands", "KY");
            CreateCountryIfNotExist(ObjectSpace, "Central African Republic", "CF");
            CreateCountryIfNotExist(ObjectSpace, "Chad", "TD");
            CreateCountryIfNotExist(ObjectSpace, "Chile", "CL");
            CreateCountryIfNotExist(ObjectSpace, "China", "CN");
            CreateCountryIfNotExist(ObjectSpace, "Hong Kong, SAR China", "HK");
            CreateCountryIfNotExist(ObjectSpace, "Macao, SAR China", "MO");
            CreateCountryIfNotExist(ObjectSpace, "Christmas Island", "CX");
            CreateCountryIfNotExist(ObjectSpace, "Cocos (Keeling) Islands", "CC");
            CreateCountryIfNotExist(ObjectSpace, "Colombia", "CO");
            CreateCountryIfNotExist(ObjectSpace, "Comoros", "KM");
            CreateCountryIfNotExist(ObjectSpace, "Congo\u00A0(Brazzaville)", "CG");
            CreateCountryIfNotExist(ObjectSpace, "Congo, (Kinshasa)", "CD");
            CreateCountryIfNotExist(ObjectSpace, "Cook Islands", "CK");
            CreateCountryIfNotExist(ObjectSpace, "Costa Rica", "CR");
            CreateCountryIfNotExist(ObjectSpace, "Côte d'Ivoire", "CI");
            CreateCountryIfNotExist(ObjectSpace, "Croatia", "HR", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Cuba", "CU");
            CreateCountryIfNotExist(ObjectSpace, "Cyprus", "CY", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Czech Republic", "CZ", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Denmark", "DK", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Djibouti", "DJ");
            CreateCountryIfNotExist(ObjectSpace, "Dominica", "DM");
            CreateCountryIfNotExist(ObjectSpace, "Dominican Republic", "DO");
            CreateCountryIfNotExist(ObjectSpace, "Ecuador", "EC");
            CreateCountryIfNotExist(ObjectSpace, "Egypt", "EG");
            CreateCountryIfNotExist(ObjectSpace, "El Salvador", "SV");
            CreateCountryIfNotExist(ObjectSpace, "Equatorial Guinea", "GQ");
            CreateCountryIfNotExist(ObjectSpace, "Eritrea", "ER");
            CreateCountryIfNotExist(ObjectSpace, "Estonia", "EE", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Ethiopia", "ET");
            CreateCountryIfNotExist(ObjectSpace, "Falkland Islands (Malvinas)", "FK");
            CreateCountryIfNotExist(ObjectSpace, "Faroe Islands", "FO");
            CreateCountryIfNotExist(ObjectSpace, "Fiji", "FJ");
            CreateCountryIfNotExist(ObjectSpace, "Finland", "FI", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "France", "FR", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "French Guiana", "GF");
            CreateCountryIfNotExist(ObjectSpace, "French Polynesia", "PF");
            CreateCountryIfNotExist(ObjectSpace, "French Southern Territories", "TF");
            CreateCountryIfNotExist(ObjectSpace, "Gabon", "GA");
            CreateCountryIfNotExist(ObjectSpace, "Gambia", "GM");
            CreateCountryIfNotExist(ObjectSpace, "Georgia", "GE");
            CreateCountryIfNotExist(ObjectSpace, "Germany", "DE", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Ghana", "GH");
            CreateCountryIfNotExist(ObjectSpace, "Gibraltar", "GI");
            CreateCountryIfNotExist(ObjectSpace, "Greece", "GR", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Greenland", "GL");
            CreateCountryIfNotExist(ObjectSpace, "Grenada", "GD");
            CreateCountryIfNotExist(ObjectSpace, "Guadeloupe", "GP");
            CreateCountryIfNotExist(ObjectSpace, "Guam", "GU");
            CreateCountryIfNotExist(ObjectSpace, "Guatemala", "GT");
            CreateCountryIfNotExist(ObjectSpace, "Guernsey", "GG");
            CreateCountryIfNotExist(ObjectSpace, "Guinea", "GN");
            CreateCountryIfNotExist(ObjectSpace, "Guinea-Bissau", "GW");
            CreateCountryIfNotExist(ObjectSpace, "Guyana", "GY");
            CreateCountryIfNotExist(ObjectSpace, "Haiti", "HT");
            CreateCountryIfNotExist(ObjectSpace, "Heard and Mcdonald Islands", "HM");
            CreateCountryIfNotExist(ObjectSpace, "Holy See\u00A0(Vatican City State)", "VA");
            CreateCountryIfNotExist(ObjectSpace, "Honduras", "HN");
            CreateCountryIfNotExist(ObjectSpace, "Hungary", "HU", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Iceland", "IS");
            CreateCountryIfNotExist(ObjectSpace, "India", "IN");
            CreateCountryIfNotExist(ObjectSpace, "Indonesia", "ID");
            CreateCountryIfNotExist(ObjectSpace, "Iran, Islamic Republic of", "IR");
            CreateCountryIfNotExist(ObjectSpace, "Iraq", "IQ");
            CreateCountryIfNotExist(ObjectSpace, "Ireland", "IE", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Isle of Man", "IM");
            CreateCountryIfNotExist(ObjectSpace, "Israel", "IL");
            CreateCountryIfNotExist(ObjectSpace, "Italy", "IT", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Jamaica", "JM");
            CreateCountryIfNotExist(ObjectSpace, "Japan", "JP");
            CreateCountryIfNotExist(ObjectSpace, "Jersey", "JE");
            CreateCountryIfNotExist(ObjectSpace, "Jordan", "JO");
            CreateCountryIfNotExist(ObjectSpace, "Kazakhstan", "KZ");
            CreateCountryIfNotExist(ObjectSpace, "Kenya", "KE");
            CreateCountryIfNotExist(ObjectSpace, "Kiribati", "KI");

            // Both Korea names contain the non-breaking space, and the codes KP and KR keep the
            // two entries apart.
            CreateCountryIfNotExist(ObjectSpace, "Korea\u00A0(North)", "KP");
            CreateCountryIfNotExist(ObjectSpace, "Korea\u00A0(South)", "KR");
            CreateCountryIfNotExist(ObjectSpace, "Kuwait", "KW");
            CreateCountryIfNotExist(ObjectSpace, "Kyrgyzstan", "KG");
            CreateCountryIfNotExist(ObjectSpace, "Lao PDR", "LA");
            CreateCountryIfNotExist(ObjectSpace, "Latvia", "LV", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Lebanon", "LB");
            CreateCountryIfNotExist(ObjectSpace, "Lesotho", "LS");
            CreateCountryIfNotExist(ObjectSpace, "Liberia", "LR");
            CreateCountryIfNotExist(ObjectSpace, "Libya", "LY");
            CreateCountryIfNotExist(ObjectSpace, "Liechtenstein", "LI");
            CreateCountryIfNotExist(ObjectSpace, "Lithuania", "LT", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Luxembourg", "LU", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Macedonia, Republic of", "MK");
            CreateCountryIfNotExist(ObjectSpace, "Madagascar", "MG");
            CreateCountryIfNotExist(ObjectSpace, "Malawi", "MW");
            CreateCountryIfNotExist(ObjectSpace, "Malaysia", "MY");
            CreateCountryIfNotExist(ObjectSpace, "Maldives", "MV");
            CreateCountryIfNotExist(ObjectSpace, "Mali", "ML");
            CreateCountryIfNotExist(ObjectSpace, "Malta", "MT", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Marshall Islands", "MH");
            CreateCountryIfNotExist(ObjectSpace, "Martinique", "MQ");
            CreateCountryIfNotExist(ObjectSpace, "Mauritania", "MR");
            CreateCountryIfNotExist(ObjectSpace, "Mauritius", "MU");
            CreateCountryIfNotExist(ObjectSpace, "Mayotte", "YT");
            CreateCountryIfNotExist(ObjectSpace, "Mexico", "MX");
            CreateCountryIfNotExist(ObjectSpace, "Micronesia, Federated States of", "FM");
            CreateCountryIfNotExist(ObjectSpace, "Moldova", "MD");
            CreateCountryIfNotExist(ObjectSpace, "Monaco", "MC");
            CreateCountryIfNotExist(ObjectSpace, "Mongolia", "MN");
            CreateCountryIfNotExist(ObjectSpace, "Montenegro", "ME");
            CreateCountryIfNotExist(ObjectSpace, "Montserrat", "MS");
            CreateCountryIfNotExist(ObjectSpace, "Morocco", "MA");
            CreateCountryIfNotExist(ObjectSpace, "Mozambique", "MZ");
            CreateCountryIfNotExist(ObjectSpace, "Myanmar", "MM");
            CreateCountryIfNotExist(ObjectSpace, "Namibia", "NA");
            CreateCountryIfNotExist(ObjectSpace, "Nauru", "NR");
            CreateCountryIfNotExist(ObjectSpace, "Nepal", "NP");
            CreateCountryIfNotExist(ObjectSpace, "Netherlands", "NL", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Netherlands Antilles", "AN");
            CreateCountryIfNotExist(ObjectSpace, "New Caledonia", "NC");
            CreateCountryIfNotExist(ObjectSpace, "New Zealand", "NZ");
            CreateCountryIfNotExist(ObjectSpace, "Nicaragua", "NI");
            CreateCountryIfNotExist(ObjectSpace, "Niger", "NE");
            CreateCountryIfNotExist(ObjectSpace, "Nigeria", "NG");
            CreateCountryIfNotExist(ObjectSpace, "Niue", "NU");
            CreateCountryIfNotExist(ObjectSpace, "Norfolk Island", "NF");
            CreateCountryIfNotExist(ObjectSpace, "Northern Mariana Islands", "MP");
            CreateCountryIfNotExist(ObjectSpace, "Norway", "NO");
            CreateCountryIfNotExist(ObjectSpace, "Oman", "OM");
            CreateCountryIfNotExist(ObjectSpace, "Pakistan", "PK");
            CreateCountryIfNotExist(ObjectSpace, "Palau", "PW");
            CreateCountryIfNotExist(ObjectSpace, "Palestinian Territory", "PS");
            CreateCountryIfNotExist(ObjectSpace, "Panama", "PA");
            CreateCountryIfNotExist(ObjectSpace, "Papua New Guinea", "PG");
            CreateCountryIfNotExist(ObjectSpace, "Paraguay", "PY");
            CreateCountryIfNotExist(ObjectSpace, "Peru", "PE");
            CreateCountryIfNotExist(ObjectSpace, "Philippines", "PH");
            CreateCountryIfNotExist(ObjectSpace, "Pitcairn", "PN");
            CreateCountryIfNotExist(ObjectSpace, "Poland", "PL", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Portugal", "PT", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Puerto Rico", "PR");
            CreateCountryIfNotExist(ObjectSpace, "Qatar", "QA");
            CreateCountryIfNotExist(ObjectSpace, "Reunion", "RE");
            CreateCountryIfNotExist(ObjectSpace, "Romania", "RO", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Russian Federation", "RU");
            CreateCountryIfNotExist(ObjectSpace, "Rwanda", "RW");
            CreateCountryIfNotExist(ObjectSpace, "Saint-Barthélemy", "BL");
            CreateCountryIfNotExist(ObjectSpace, "Saint Helena", "SH");
            CreateCountryIfNotExist(ObjectSpace, "Saint Kitts and Nevis", "KN");
            CreateCountryIfNotExist(ObjectSpace, "Saint Lucia", "LC");
            CreateCountryIfNotExist(ObjectSpace, "Saint-Martin (French part)", "MF");
            CreateCountryIfNotExist(ObjectSpace, "Saint Pierre and Miquelon", "PM");
            CreateCountryIfNotExist(ObjectSpace, "Saint Vincent and Grenadines", "VC");
            CreateCountryIfNotExist(ObjectSpace, "Samoa", "WS");
            CreateCountryIfNotExist(ObjectSpace, "San Marino", "SM");
            CreateCountryIfNotExist(ObjectSpace, "Sao Tome and Principe", "ST");
            CreateCountryIfNotExist(ObjectSpace, "Saudi Arabia", "SA");
            CreateCountryIfNotExist(ObjectSpace, "Senegal", "SN");
            CreateCountryIfNotExist(ObjectSpace, "Serbia", "RS");
            CreateCountryIfNotExist(ObjectSpace, "Seychelles", "SC");
            CreateCountryIfNotExist(ObjectSpace, "Sierra Leone", "SL");
            CreateCountryIfNotExist(ObjectSpace, "Singapore", "SG");
            CreateCountryIfNotExist(ObjectSpace, "Slovakia", "SK", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Slovenia", "SI", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Solomon Islands", "SB");
            CreateCountryIfNotExist(ObjectSpace, "Somalia", "SO");
            CreateCountryIfNotExist(ObjectSpace, "South Africa", "ZA");
            CreateCountryIfNotExist(ObjectSpace, "South Georgia and the South Sandwich Islands", "GS");
            CreateCountryIfNotExist(ObjectSpace, "South Sudan", "SS");
            CreateCountryIfNotExist(ObjectSpace, "Spain", "ES", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Sri Lanka", "LK");
            CreateCountryIfNotExist(ObjectSpace, "Sudan", "SD");
            CreateCountryIfNotExist(ObjectSpace, "Suriname", "SR");
            CreateCountryIfNotExist(ObjectSpace, "Svalbard and Jan Mayen Islands", "SJ");
            CreateCountryIfNotExist(ObjectSpace, "Swaziland", "SZ");
            CreateCountryIfNotExist(ObjectSpace, "Sweden", "SE", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "Switzerland", "CH");
            CreateCountryIfNotExist(ObjectSpace, "Syrian Arab Republic\u00A0(Syria)", "SY");
            CreateCountryIfNotExist(ObjectSpace, "Taiwan, Republic of China", "TW");
            CreateCountryIfNotExist(ObjectSpace, "Tajikistan", "TJ");
            CreateCountryIfNotExist(ObjectSpace, "Tanzania, United Republic of", "TZ");
            CreateCountryIfNotExist(ObjectSpace, "Thailand", "TH");
            CreateCountryIfNotExist(ObjectSpace, "Timor-Leste", "TL");
            CreateCountryIfNotExist(ObjectSpace, "Togo", "TG");
            CreateCountryIfNotExist(ObjectSpace, "Tokelau", "TK");
            CreateCountryIfNotExist(ObjectSpace, "Tonga", "TO");
            CreateCountryIfNotExist(ObjectSpace, "Trinidad and Tobago", "TT");
            CreateCountryIfNotExist(ObjectSpace, "Tunisia", "TN");
            CreateCountryIfNotExist(ObjectSpace, "Turkey", "TR");
            CreateCountryIfNotExist(ObjectSpace, "Turkmenistan", "TM");
            CreateCountryIfNotExist(ObjectSpace, "Turks and Caicos Islands", "TC");
            CreateCountryIfNotExist(ObjectSpace, "Tuvalu", "TV");
            CreateCountryIfNotExist(ObjectSpace, "Uganda", "UG");
            CreateCountryIfNotExist(ObjectSpace, "Ukraine", "UA");
            CreateCountryIfNotExist(ObjectSpace, "United Arab Emirates", "AE");
            // United Kingdom is the last of the 28 countries given euRegion.
            CreateCountryIfNotExist(ObjectSpace, "United Kingdom", "GB", euRegion);
            CreateCountryIfNotExist(ObjectSpace, "United States of America", "US");
            CreateCountryIfNotExist(ObjectSpace, "US Minor Outlying Islands", "UM");
            CreateCountryIfNotExist(ObjectSpace, "Uruguay", "UY");
            CreateCountryIfNotExist(ObjectSpace, "Uzbekistan", "UZ");
            CreateCountryIfNotExist(ObjectSpace, "Vanuatu", "VU");
            CreateCountryIfNotExist(ObjectSpace, "Venezuela\u00A0(Bolivarian Republic)", "VE");
            CreateCountryIfNotExist(ObjectSpace, "Viet Nam", "VN");
            CreateCountryIfNotExist(ObjectSpace, "Virgin Islands, US", "VI");
            CreateCountryIfNotExist(ObjectSpace, "Wallis and Futuna Islands", "WF");
            CreateCountryIfNotExist(ObjectSpace, "Western Sahara", "EH");
            CreateCountryIfNotExist(ObjectSpace, "Yemen", "YE");
            CreateCountryIfNotExist(ObjectSpace, "Zambia", "ZM");
            CreateCountryIfNotExist(ObjectSpace, "Zimbabwe", "ZW");
            // Message templates come from a separate helper on the same object space. It runs
            // after languages and countries and before the analysis-import settings, and its
            // changes share the final commit.
            CreateUserBaseDataDefaultMessageTemplates(ObjectSpace);
            //dalsi predvolena data
            AnalysisImportSettings ais = ObjectSpace.CreateObject<AnalysisImportSettings>();
            // AnalysisImportSettings is created on every call without a lookup, like the fuzzy
            // kit, so repeated calls add another settings object named Default and move the user's
            // default to the newest one.
            ais.Name = "Default";
            ais.UnitType = UnitType.Words;
            // translationWorkType is the Translation work type resolved earlier, so these settings, the
            // user's DefaultWorkType and the SDLGroupShare translation slot all share one instance.
            ais.WorkType = translationWorkType;
            user.DefaultAnalysisImportSettings = ais;
            // Both defaults are set to null explicitly, so any value the user had before this call
            // is cleared.
            user.DefaultLanguageCombination = null;
            user.DefaultTax = null;
            #endregion
            #region Generovani predvolenych dat nepovinnych
            // Environment.GetFolderPath with SpecialFolder.Personal gives the user's documents
            // folder, and Path.Combine appends EvvaVo and database to it. An exception from either call
            // is caught and ignored, which leaves BackupPath at its previous value and lets setup
            // go on to the commit. The path is only stored; no folder is created here.
            try
            {
                user.BackupPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "EvvaVo", "database");
            }
            catch { }
            #endregion
            // One commit saves everything created or changed above, including anything the helper
            // calls added to this object space. If an earlier step throws, this line is never
            // reached and none of this call's changes are committed.
            ObjectSpace.CommitChanges();
        }

    }
}
