/*
 * Seeds named message templates, finds or creates languages, language pairs and countries in an
 * object space, and converts money amounts between currencies. Conversion is relative to the
 * currency of the first User found: each side's rate is the latest CurrencyRate dated on or before
 * the given date, and the user's own currency counts as rate 1. The lookups with the
 * in-transaction flag also see objects created but not yet committed in the same object space.
 * None of these methods call CommitChanges, so the caller must commit to persist what they create.
 */
using System;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Resources;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Xpo;

namespace NorneVio.Module.Helpers
{
    public static partial class Helpers
    {

        /// <summary>
        /// Each template is created only when no template has exactly that name (case-sensitive),
        /// so running this again adds only the templates that are missing.
        /// </summary>
        public static void CreateUserBaseDataDefaultMessageTemplates(IObjectSpace ObjectSpace)
        {


            // The list is read once before any creation, which is enough because the six names
            // checked below are all different.
            var templates = ObjectSpace.GetObjects<BusinessObjects.Other.MessageTemplate>().ToList();

            //purchase order
            if (templates.FirstOrDefault(x => x.Name == "Purchase order") == null)
            {
                var pomessage = ObjectSpace.CreateObject<BusinessObjects.Other.MessageTemplate>();
                pomessage.Name = "Purchase order";
                // The braced token is stored as literal text in the subject; nothing here replaces
                // it.
                pomessage.Subject = "Purchase order {AssignmentPONumber}";
                pomessage.DefaultTargetMessagetype = MessageType.PO;
                pomessage.Text = DefaultMessageTemplates.PO;
            }
            //invoice
            if (templates.FirstOrDefault(x => x.Name == "Invoice") == null)
            {
                var invoicemessage = ObjectSpace.CreateObject<BusinessObjects.Other.MessageTemplate>();
                invoicemessage.Name = "Invoice";
                invoicemessage.Subject = "New invoice ({InvoiceNumber})";
                invoicemessage.DefaultTargetMessagetype = MessageType.Invoice;
                invoicemessage.Text = DefaultMessageTemplates.Invoice;
            }
            //job offer
            if (templates.FirstOrDefault(x => x.Name == "Job offer") == null)
            {
                var mjoboffer = ObjectSpace.CreateObject<BusinessObjects.Other.MessageTemplate>();
                mjoboffer.Name = "Job offer";
                mjoboffer.Subject = "New job offer, {AssignmentLanguagePair}";
                mjoboffer.DefaultTargetMessagetype = MessageType.JobOffer;
                mjoboffer.Text = DefaultMessageTemplates.JobOffer;
            }
            //login
            if (templates.FirstOrDefault(x => x.Name == "Login details") == null)
            {
                var mlogin = ObjectSpace.CreateObject<BusinessObjects.Other.MessageTemplate>();
                mlogin.Name = "Login details";
                mlogin.Subject = "Login details - {UserCompany} portal";
                mlogin.DefaultTargetMessagetype = MessageType.Login;
                mlogin.Text = DefaultMessageTemplates.Login;
            }
            //payment
            if (templates.FirstOrDefault(x => x.Name == "Payment reminder") == null)
            {
                var paymentReminderMessage = ObjectSpace.CreateObject<BusinessObjects.Other.MessageTemplate>();
                paymentReminderMessage.Name = "Payment reminder";
                paymentReminderMessage.Subject = "Payment reminder for invoice {InvoiceNumber}";
                paymentReminderMessage.DefaultTargetMessagetype = MessageType.Payment;
                paymentReminderMessage.Text = DefaultMessageTemplates.PaymentReminder;
            }
            //quote
            if (templates.FirstOrDefault(x => x.Name == "Quote") == null)
            {
                var quoteMessage = ObjectSpace.CreateObject<BusinessObjects.Other.MessageTemplate>();
                quoteMessage.Name = "Quote";
                quoteMessage.Subject = "New quotation for translation in {JobLanguagePair} language pair";
                quoteMessage.DefaultTargetMessagetype = MessageType.Quote;
                quoteMessage.Text = DefaultMessageTemplates.Quote;
            }

        }

        /// <summary>
        /// Matches on exact Name only, stores the same code in both Iso2 and Iso3, sets Flag only
        /// when one is given, and does not call Save on the new object.
        /// </summary>
        private static Language CreateLanguageIfNotExist(IObjectSpace os, string name, string code, Flags? flag = null)
        {
            var result = os.GetObjects<Language>(null, true).FirstOrDefault(x => x.Name == name);
            if (result == null)
            {
                result = os.CreateObject<Language>();
                result.Name = name;
                if (flag != null)
                    result.Flag = (Flags)flag;
                result.Iso2 = code;
                result.Iso3 = code;
            }

            return result;
        }

        /// <summary>
        /// Both the input and the stored codes are normalised to lower case with underscores turned
        /// into hyphens. For example, "PT_br" becomes "pt-br". A language with Iso2 "pt_BR" fails
        /// the direct Iso2 pass ("pt_br" is not "pt-br") but matches in the fallback loop after the
        /// same normalisation. A null name returns null.
        /// </summary>
        public static Language FindLanguage(IObjectSpace os, string name)
        {
            if (name == null)
                return null;
            name = name.Replace("_", "-").ToLower();
            var languages = os.GetObjects<Language>(null, true).ToList();
            // Reloads the listed objects so the comparisons use their current stored values.
            os.ReloadCollection(languages);
            //find by iso2
            var langiso2 = languages.Where(x => !IsNullOrWhiteSpace(x.Iso2)).FirstOrDefault(x => x.Iso2.ToLower() == name);
            if (langiso2 != null)
                return langiso2;
            //find by iso3
            var langiso3 = languages.Where(x => !IsNullOrWhiteSpace(x.Iso3)).FirstOrDefault(x => x.Iso3.ToLower() == name);
            if (langiso3 != null)
                return langiso3;

            foreach (var lang in languages)
            {
                // Each language is compared on one key only: Iso2 if present, otherwise Iso3,
                // otherwise Name. So Name is used only for a language that has no codes, and
                // "english" then matches a language named "English".
                var code = string.Empty;
                if (!IsNullOrWhiteSpace(lang.Iso2))
                    code = lang.Iso2.ToLower();
                else if (!IsNullOrWhiteSpace(lang.Iso3))
                    code = lang.Iso3.ToLower();
                else if (!IsNullOrWhiteSpace(lang.Name))
                    code = lang.Name.ToLower();
                else
                    continue;
                code = code.Replace("_", "-").ToLower();
                if (name == code)
                    return lang;
            }

            return null;
        }


        /// <summary>
        /// Tries the code first and then the name. Because FindLanguage only compares against Name
        /// when a language has no codes, a name like "English" rarely matches a language that has
        /// codes. If neither is found, a new language is created with the code in both Iso fields.
        /// </summary>
        public static Language CreateLanguageByIsoIfNotExist(IObjectSpace os, string name, string code, Flags? flag = null)
        {
            var result = FindLanguage(os, code);
            if (result == null)
                result = FindLanguage(os, name);
            if (result != null)
                return result;
            result = os.CreateObject<Language>();
            result.Name = name;
            if (flag != null)
                result.Flag = (Flags)flag;
            result.Iso2 = code;
            result.Iso3 = code;
            result.Save();
            return result;
        }

        /// <summary>
        /// Returns null when either language is null. The match uses the Ids of both languages and
        /// their order, so source-to-target and target-to-source are separate pairs.
        /// </summary>
        public static LanguageCombination CreateLanguagePairIfNotExist(IObjectSpace os, Language languageSource, Language languageTarget)
        {
            if (languageSource != null && languageTarget != null)
            {
                var result = os.GetObjects<LanguageCombination>(null, true).FirstOrDefault(x => x.LanguageSource != null && x.LanguageSource.Id == languageSource.Id && x.LanguageTarget != null &&
                                                                                      x.LanguageTarget.Id == languageTarget.Id);
                if (result == null)
                {
                    result = os.CreateObject<LanguageCombination>();
                    result.LanguageSource = languageSource;
                    result.LanguageTarget = languageTarget;
                    result.Save();
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Matches on exact Name. The new country is neither saved nor returned, and Region is
        /// assigned only when one is passed.
        /// </summary>
        private static void CreateCountryIfNotExist(IObjectSpace os, string name, string code, Region region = null)
        {
            var result = os.GetObjects<Country>(null, true).FirstOrDefault(x => x.Name == name);
            if (result != null)
                return;
            result = os.CreateObject<Country>();
            result.Name = name;
            result.Code = code;
            if (region != null)
                result.Region = region;
        }

        /// <summary>
        /// Returns Guid.Empty when there is no user or the first user has no currency.
        /// </summary>
        public static Guid GetUserBaseCurrencyId(IObjectSpace os)
        {
            var user = os.GetObjects<User>().FirstOrDefault();
            if (user != null)
            {
                if (user.Currency != null)
                    return user.Currency.Id;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Normalises the date before the rate lookup. Dates earlier than the cutoff,
        /// DateTime.MinValue included, are replaced by the fixed fallback date at midnight. Any
        /// other date is moved to 23:59:59 on the same day, so 14:30 on a day becomes 23:59:59 that
        /// day, and a rate stamped at any time that day qualifies.
        /// </summary>
        public static decimal GetCurrencyRateById(Session session, DateTime date, Guid? currency)
        {
            if (date < new DateTime(1800, 1, 1))
                date = new DateTime(2000, 1, 1);
            else
            {
                var d = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
                d = d.AddDays(1);
                date = d.AddSeconds(-1);
            }

            var currencies = new XPQuery<Currency>(session);
            var currencyRates = new XPQuery<CurrencyRate>(session);
            var user = new XPQuery<User>(session).FirstOrDefault();

            // The method returns 1 when the user has no currency or when the requested currency is
            // the user's own. Without a user it goes on to look up the rate.
            if (user != null)
            {
                if (user.Currency == null)
                {
                    return 1;
                }

                if (currency != null && user.Currency.Id == currency.Value)
                {
                    return 1;
                }
            }


            // A null id or an unknown id matches no Currency, so the rate falls back to 1.
            if (currencies.FirstOrDefault(x => x.Id == currency) == null)
            {
                return 1;
            }

            // Filtering on the date and then sorting newest first selects the most recent rate on
            // or before the date for that currency. If no such rate exists, the rate is 1.
            var result = currencyRates.Where(o => o.Date <= date).OrderByDescending(c => c.Date)
                .FirstOrDefault(p => p.Currency.Id == currency);

            if (result != null)
            {
                return result.Rate;
            }

            return 1;
        }

        /// <summary>
        /// Follows the same rules as the Session overload, but the date is used exactly as passed.
        /// A date at midnight therefore excludes a rate stamped at 09:00 that same day.
        /// </summary>
        public static decimal GetCurrencyRateById(IObjectSpace os, DateTime date, Guid? currency)
        {
            var currencies = os.GetObjects<Currency>();
            var currencyRates = os.GetObjects<CurrencyRate>();
            var user = os.GetObjects<User>().FirstOrDefault();

            if (user != null)
            {
                if (user.Currency == null)
                {
                    return 1;
                }

                if (currency != null && user.Currency.Id == currency.Value)
                {
                    return 1;
                }
            }

            if (currencies.FirstOrDefault(x => x.Id == currency) == null)
            {
                return 1;
            }

            // This query runs in memory over the loaded list, so the null check keeps
            // p.Currency.Id from throwing a NullReferenceException.
            var result = currencyRates.Where(o => o.Date <= date && o.Currency != null).OrderByDescending(c => c.Date)
                .FirstOrDefault(p => p.Currency.Id == currency);

            if (result != null)
            {
                return result.Rate;
            }

            return 1;
        }

        /// <summary>
        /// Converts through the user's currency by multiplying by the source rate and dividing by
        /// the target rate. For example, with amount 100, source rate 1.2 and target rate 0.8, the
        /// result is 100 × 1.2 / 0.8 = 150.00. The rate of the user's own currency stays 1 without
        /// a lookup.
        /// </summary>
        public static decimal CurrencyCast(Session session, DateTime date, decimal amount, Guid? currencySource, Guid? currencyTarget)
        {
            decimal sourceRate = 1;
            decimal targetRate = 1;

            var user = new XPQuery<User>(session).FirstOrDefault();
            if (user == null || user.Currency == null)
            {
                return amount;
            }

            var userCurrency = user.Currency;
            // A null source id never equals the user currency id, so it goes to the lookup, which
            // returns 1 for it.
            if (currencySource != userCurrency.Id)
            {
                sourceRate = GetCurrencyRateById(session, date, currencySource);
            }

            if (currencyTarget != userCurrency.Id)
            {
                targetRate = GetCurrencyRateById(session, date, currencyTarget);
            }

            // A zero target rate returns 1 instead of dividing by zero. The result is rounded to 2
            // places with midpoints away from zero, so 2.345 becomes 2.35.
            return targetRate == 0 ? 1 : Math.Round((amount * sourceRate) / targetRate, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Mirrors the Session overload, but it uses the object-space rate lookup, which does not
        /// move the date to the end of its day.
        /// </summary>
        public static decimal CurrencyCast(IObjectSpace os, DateTime date, decimal amount, Guid? currencySource, Guid? currencyTarget)
        {
            decimal sourceRate = 1;
            decimal targetRate = 1;

            var user = os.GetObjects<User>().FirstOrDefault();
            if (user?.Currency == null)
            {
                return amount;
            }

            var userCurrency = user.Currency;
            if (currencySource != userCurrency.Id)
            {
                sourceRate = GetCurrencyRateById(os, date, currencySource);
            }

            if (currencyTarget != userCurrency.Id)
            {
                targetRate = GetCurrencyRateById(os, date, currencyTarget);
            }

            return targetRate == 0 ? 1 : Math.Round((amount * sourceRate) / targetRate, 2, MidpointRounding.AwayFromZero);
        }
    }
}
