// Stand-in for the six currency-rate feeds NorneVio downloads from (NorneVio.Module's HelpersCurrencyRates): OpenExchangeRates,
// the ECB, Fixer, the Bank of Russia, HMRC and the Croatian National Bank. Each answers in its own wire format from the rates
// this service holds per provider, date and base currency; a test sets them with SetRates (a run with PUT, below) and can take a feed down
// or make it answer nonsense.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace StandInServers
{
    public static partial class Services
    {
        public static void AddRates(StandInHost host) { host.Add(new RatesService()); }
    }

    /// <summary>
    /// A run sets the rates of a day with PUT /rates/&lt;provider&gt;/held/{yyyy-MM-dd}/{BASE} and a JSON body {"USD": 1.08, ...}.
    /// The feeds, each under /rates/&lt;provider&gt;/ (provider = one of the constants below):
    ///   openexchangerates  historical/{yyyy-MM-dd}.json?app_id=...      JSON {timestamp, base, rates}, base USD (or ?base=)
    ///   fixer              {yyyy-MM-dd}?base=X&amp;symbols=Y,Z               JSON {base, date, rates}, the latest day on or before the date
    ///   ecb                eurofxref-hist.xml / eurofxref-daily.xml      gesmes envelope of Cube time/currency/rate, base EUR
    ///   cbr                XML_daily.asp?date_req=dd/MM/yyyy             ValCurs of Valute CharCode/Nominal/Value (roubles, decimal comma)
    ///   hmrc               exrates-monthly-{MMyy}.xml                    exchangeRateMonthList of currencyCode/rateNew, base GBP
    ///   hnb                f{ddMMyy}.dat                                 text lines "000EUR001  buy  middle  sell" (kuna, decimal comma)
    /// </summary>
    public class RatesService : IStandInService
    {
        public const string OpenExchangeRates = "openexchangerates";
        public const string Fixer = "fixer";
        public const string Ecb = "ecb";
        public const string Cbr = "cbr";
        public const string Hmrc = "hmrc";
        public const string Hnb = "hnb";

        private const string Prefix = "/rates/";

        /// <summary>One day's rates of one provider: units of each currency per one unit of Base.</summary>
        public class RateSet
        {
            public string Provider { get; set; }
            public DateTime Date { get; set; }
            public string Base { get; set; }
            public Dictionary<string, decimal> Rates { get; set; }
        }

        private readonly List<RateSet> sets = new List<RateSet>();

        /// <summary>Providers that answer 503 Service Unavailable.</summary>
        public HashSet<string> Down { get; } = new HashSet<string>();

        /// <summary>Providers that answer 200 with this body instead of their feed.</summary>
        public Dictionary<string, string> Nonsense { get; } = new Dictionary<string, string>();

        /// <summary>Every request received, as path and query (e.g. /rates/ecb/eurofxref-hist.xml).</summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>Holds the rates of one provider for one day and base (units per one base unit), replacing what was held for them.</summary>
        public void SetRates(string provider, DateTime date, string baseCurrency, IDictionary<string, decimal> rates)
        {
            lock (sets)
            {
                sets.RemoveAll(s => s.Provider == provider && s.Date == date.Date && s.Base == baseCurrency);
                sets.Add(new RateSet { Provider = provider, Date = date.Date, Base = baseCurrency, Rates = new Dictionary<string, decimal>(rates) });
            }
        }

        /// <summary>Forgets every rate held for the provider, its down or nonsense state too.</summary>
        public void Clear(string provider)
        {
            lock (sets)
            {
                sets.RemoveAll(s => s.Provider == provider);
                Down.Remove(provider);
                Nonsense.Remove(provider);
            }
        }

        /// <summary>
        /// The provider's rates of the day in the given base: a set held with that base, or one held with another base
        /// that lists it (cross rates). Null when neither is held.
        /// </summary>
        public Dictionary<string, decimal> RatesOf(string provider, DateTime date, string baseCurrency)
        {
            lock (sets)
            {
                var day = sets.Where(s => s.Provider == provider && s.Date == date.Date).ToList();
                var held = day.FirstOrDefault(s => s.Base == baseCurrency);
                if (held != null)
                    return new Dictionary<string, decimal>(held.Rates);
                var other = day.FirstOrDefault(s => s.Rates.ContainsKey(baseCurrency) && s.Rates[baseCurrency] != 0);
                if (other == null)
                    return null;
                decimal perBase = other.Rates[baseCurrency];
                var result = other.Rates.Where(r => r.Key != baseCurrency).ToDictionary(r => r.Key, r => r.Value / perBase);
                result[other.Base] = 1 / perBase;
                return result;
            }
        }

        /// <summary>The provider's days held, newest first.</summary>
        private List<DateTime> Days(string provider)
        {
            lock (sets)
                return sets.Where(s => s.Provider == provider).Select(s => s.Date).Distinct().OrderByDescending(d => d).ToList();
        }

        public bool Handle(HttpListenerContext context, string path)
        {
            if (!path.StartsWith(Prefix, StringComparison.Ordinal))
                return false;
            string rest = path.Substring(Prefix.Length);
            int slash = rest.IndexOf('/');
            if (slash < 0)
                return false;
            string provider = rest.Substring(0, slash);
            string file = rest.Substring(slash + 1);
            DateTime heldDate;
            string[] held = file.Split('/');
            if (context.Request.HttpMethod == "PUT" && held.Length == 3 && held[0] == "held" && TryDate(held[1], "yyyy-MM-dd", out heldDate))
            {
                SetRates(provider, heldDate, held[2], JsonConvert.DeserializeObject<Dictionary<string, decimal>>(StandInHost.ReadBody(context)));
                StandInHost.Reply(context, 204, "text/plain", "");
                return true;
            }

            lock (sets)
                Requests.Add(path + context.Request.Url.Query);

            string nonsense;
            lock (sets)
            {
                if (Down.Contains(provider))
                {
                    StandInHost.Reply(context, 503, "text/html", "<html><body>Service Unavailable</body></html>");
                    return true;
                }
                Nonsense.TryGetValue(provider, out nonsense);
            }
            if (nonsense != null)
            {
                StandInHost.Reply(context, 200, "text/html", nonsense);
                return true;
            }

            var query = context.Request.QueryString;
            switch (provider)
            {
                case OpenExchangeRates:
                    return ServeOpenExchangeRates(context, file, query["app_id"], query["base"] ?? "USD");
                case Fixer:
                    return ServeFixer(context, file, query["base"] ?? "EUR", query["symbols"]);
                case Ecb:
                    return ServeEcb(context, file);
                case Cbr:
                    return ServeCbr(context, file, query["date_req"]);
                case Hmrc:
                    return ServeHmrc(context, file);
                case Hnb:
                    return ServeHnb(context, file);
            }
            return false;
        }

        private static bool TryDate(string text, string format, out DateTime date)
        {
            return DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static string Number(decimal value, string format)
        {
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        private bool ServeOpenExchangeRates(HttpListenerContext context, string file, string appId, string baseCurrency)
        {
            DateTime date;
            if (!file.StartsWith("historical/") || !file.EndsWith(".json") || !TryDate(file.Substring(11, file.Length - 16), "yyyy-MM-dd", out date))
                return false;
            if (string.IsNullOrEmpty(appId))
            {
                ReplyJson(context, 401, new { error = true, status = 401, message = "missing_app_id", description = "No App ID provided." });
                return true;
            }
            var rates = RatesOf(OpenExchangeRates, date, baseCurrency);
            if (rates == null)
            {
                ReplyJson(context, 400, new { error = true, status = 400, message = "not_available", description = "No rates for " + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "." });
                return true;
            }
            long timestamp = (long)(date.Date.AddHours(23).AddMinutes(59) - new DateTime(1970, 1, 1)).TotalSeconds;
            ReplyJson(context, 200, new { disclaimer = "Stand-in rates", timestamp, @base = baseCurrency, rates });
            return true;
        }

        private bool ServeFixer(HttpListenerContext context, string file, string baseCurrency, string symbols)
        {
            DateTime date;
            if (!TryDate(file, "yyyy-MM-dd", out date))
                return false;
            DateTime day = Days(Fixer).FirstOrDefault(d => d <= date.Date);
            var rates = day == default(DateTime) ? null : RatesOf(Fixer, day, baseCurrency);
            if (rates == null)
            {
                ReplyJson(context, 422, new { error = "Invalid base" });
                return true;
            }
            if (!string.IsNullOrEmpty(symbols))
            {
                var wanted = symbols.Split(',');
                rates = rates.Where(r => wanted.Contains(r.Key)).ToDictionary(r => r.Key, r => r.Value);
            }
            ReplyJson(context, 200, new { @base = baseCurrency, date = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), rates });
            return true;
        }

        private bool ServeEcb(HttpListenerContext context, string file)
        {
            List<DateTime> days = Days(Ecb);
            if (file == "eurofxref-daily.xml")
                days = days.Where(d => d <= DateTime.Today).Take(1).ToList();
            else if (file != "eurofxref-hist.xml")
                return false;
            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
            xml.Append("<gesmes:Envelope xmlns:gesmes=\"http://www.gesmes.org/xml/2002-08-01\" xmlns=\"http://www.ecb.int/vocabulary/2002-08-01/eurofxref\">\n");
            xml.Append("\t<gesmes:subject>Reference rates</gesmes:subject>\n");
            xml.Append("\t<gesmes:Sender>\n\t\t<gesmes:name>European Central Bank</gesmes:name>\n\t</gesmes:Sender>\n");
            xml.Append("\t<Cube>\n");
            foreach (DateTime day in days)
            {
                var rates = RatesOf(Ecb, day, "EUR");
                if (rates == null)
                    continue;
                xml.AppendFormat("\t\t<Cube time='{0}'>\n", day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                foreach (var rate in rates.Where(r => r.Key != "EUR").OrderBy(r => r.Key))
                    xml.AppendFormat("\t\t\t<Cube currency='{0}' rate='{1}'/>\n", rate.Key, Number(rate.Value, "0.######"));
                xml.Append("\t\t</Cube>\n");
            }
            xml.Append("\t</Cube>\n</gesmes:Envelope>\n");
            StandInHost.Reply(context, 200, "text/xml", xml.ToString());
            return true;
        }

        private bool ServeCbr(HttpListenerContext context, string file, string dateRequested)
        {
            if (file != "XML_daily.asp")
                return false;
            // The day comes as dd/MM/yyyy; the program writes it with its culture's date separator and may add ".xml".
            DateTime date = DateTime.Today;
            if (!string.IsNullOrEmpty(dateRequested))
            {
                string text = dateRequested.EndsWith(".xml") ? dateRequested.Substring(0, dateRequested.Length - 4) : dateRequested;
                if (!TryDate(text.Replace('.', '/').Replace('-', '/'), "dd/MM/yyyy", out date))
                {
                    StandInHost.Reply(context, 200, "text/xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ValCurs>Error in parameters</ValCurs>\n");
                    return true;
                }
            }
            DateTime day = Days(Cbr).FirstOrDefault(d => d <= date.Date);
            var rates = day == default(DateTime) ? null : RatesOf(Cbr, day, "RUB");
            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
            xml.AppendFormat("<ValCurs Date=\"{0}\" name=\"Foreign Currency Market\">\n", (rates == null ? date : day).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
            if (rates != null)
            {
                foreach (var rate in rates.Where(r => r.Key != "RUB" && r.Value != 0).OrderBy(r => r.Key))
                    xml.AppendFormat("<Valute><CharCode>{0}</CharCode><Nominal>1</Nominal><Value>{1}</Value></Valute>\n", rate.Key, Number(1 / rate.Value, "0.0000").Replace('.', ','));
            }
            xml.Append("</ValCurs>\n");
            StandInHost.Reply(context, 200, "text/xml", xml.ToString());
            return true;
        }

        private bool ServeHmrc(HttpListenerContext context, string file)
        {
            DateTime month;
            if (!file.StartsWith("exrates-monthly-") || !file.EndsWith(".xml") || !TryDate(file.Substring(16, file.Length - 20), "MMyy", out month))
                return false;
            // A month's file holds the rates of the first day held in that month.
            DateTime day = Days(Hmrc).Where(d => d.Year == month.Year && d.Month == month.Month).OrderBy(d => d).FirstOrDefault();
            var rates = day == default(DateTime) ? null : RatesOf(Hmrc, day, "GBP");
            if (rates == null)
            {
                StandInHost.Reply(context, 404, "text/html", "<html><body>Page not found</body></html>");
                return true;
            }
            DateTime first = new DateTime(month.Year, month.Month, 1);
            var xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n");
            xml.AppendFormat("<exchangeRateMonthList Period=\"{0} to {1}\">\n", first.ToString("dd/MMM/yyyy", CultureInfo.InvariantCulture), first.AddMonths(1).AddDays(-1).ToString("dd/MMM/yyyy", CultureInfo.InvariantCulture));
            foreach (var rate in rates.Where(r => r.Key != "GBP").OrderBy(r => r.Key))
                xml.AppendFormat("  <exchangeRate>\n    <currencyCode>{0}</currencyCode>\n    <rateNew>{1}</rateNew>\n  </exchangeRate>\n", rate.Key, Number(rate.Value, "0.0000"));
            xml.Append("</exchangeRateMonthList>\n");
            StandInHost.Reply(context, 200, "text/xml", xml.ToString());
            return true;
        }

        private bool ServeHnb(HttpListenerContext context, string file)
        {
            DateTime date;
            if (!file.StartsWith("f") || !file.EndsWith(".dat") || !TryDate(file.Substring(1, file.Length - 5), "ddMMyy", out date))
                return false;
            var rates = RatesOf(Hnb, date, "HRK");
            if (rates == null)
            {
                StandInHost.Reply(context, 404, "text/html", "<html><body>Not found</body></html>");
                return true;
            }
            // Header: list number, day made, day it applies to; then one line per currency: code, unit, buying, middle and selling rate.
            var text = new StringBuilder();
            text.Append(date.DayOfYear.ToString("000") + date.AddDays(-1).ToString("ddMMyyyy", CultureInfo.InvariantCulture) + date.ToString("ddMMyyyy", CultureInfo.InvariantCulture) + "\r\n");
            foreach (var rate in rates.Where(r => r.Key != "HRK" && r.Value != 0).OrderBy(r => r.Key))
            {
                string kuna = Number(1 / rate.Value, "0.000000").Replace('.', ',');
                text.AppendFormat("000{0}001       {1}       {1}       {1}\r\n", rate.Key, kuna);
            }
            StandInHost.Reply(context, 200, "text/plain", text.ToString());
            return true;
        }

        private static void ReplyJson(HttpListenerContext context, int status, object body)
        {
            StandInHost.Reply(context, status, "application/json", JsonConvert.SerializeObject(body));
        }
    }
}
