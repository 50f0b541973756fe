/*
 * Fetches an exchange rate for one date from a chosen online source and, in the batch path, turns
 * each usable rate into a stored CurrencyRate. Each DownloadRate method fetches a feed and picks
 * out the rates of the document currency and the user's base currency. It returns how many
 * base-currency units one unit of the document currency is worth, or 0 on any failure. The two
 * DownloadCurrencyRate overloads look up the Currency by id in the object space, read the base
 * currency name and dispatch on an integer source code. The classes at the end are the shapes that
 * the Fixer JSON and HMRC XML replies deserialize into.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using Newtonsoft.Json;
using OpenExchangeRates;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Helpers
{
    public static class HelpersCurrencyRates {

        /// <summary>
        /// Fetching and conversion are both left to the OpenExchangeRates library, which is asked
        /// for the value of 1 unit of currency in baseCurrencyName. Any exception is swallowed and
        /// reported as 0, the same value callers treat as no rate.
        /// </summary>
        public static decimal DownloadRateOpenExchange(DateTime date, string currency, string baseCurrencyName) {
            decimal rate = 0;
            try {
                var json = Client.Get(date);
                rate = CurrencyConverter.Convert(json, 1, currency, baseCurrencyName);
            }
            catch (Exception) {
                rate = 0;
            }
            return rate;

        }

        public static decimal DownloadRateFixer(DateTime date, string currency, string baseCurrencyName) {
            decimal rate = 0;
            // The query sets the document currency as the base and asks for a single target
            // symbol. The reply's rates dictionary is therefore expected to hold only the
            // base-currency entry, which is why the first entry is taken below.
            var url = $"{Helpers.ServiceAddress("FixerRatesUrl", "http://api.fixer.io/")}{date.ToString("yyyy-MM-dd")}?base={currency}&symbols={baseCurrencyName}";
            var client = new HttpClient();
            try {
                // Result blocks until the download finishes. A network or HTTP error surfaces as
                // an exception, lands in the catch, and gives 0.
                var results = client.GetStringAsync(url).Result;
                var result = JsonConvert.DeserializeObject<FixerIoResult>(results);
                // If rates is empty, FirstOrDefault yields a default pair whose Value is 0. If
                // rates is null, the resulting exception also gives 0.
                rate = result.rates.FirstOrDefault().Value;
            }
            catch (Exception) {
                rate = 0;
            }
            return rate;
        }

        /// <summary>
        /// The file is chosen by the month and two-digit year of the date, so 14 March 2024 gives
        /// suffix 0324 and every day of a month gets the same rate. The code reads each rateNew as
        /// units per pound, so the result is rate_base / rate_new.
        /// </summary>
        public static decimal DownloadRateHMRC(DateTime date, string currency, string baseCurrencyName) {
            decimal rate = 0;
            try {
                WebClient wc = new WebClient();
                string suffix = date.ToString("MMyy");
                string url = Helpers.ServiceAddress("HmrcRatesUrl", "http://www.hmrc.gov.uk/softwaredevelopers/rates/") + "exrates-monthly-" + suffix + ".xml";
                XmlSerializer xDoc = new XmlSerializer(typeof(exchangeRateMonthList));
                using (TextReader reader = new StringReader(wc.DownloadString(url))) {
                    XmlSerializer serializer = new XmlSerializer(typeof(exchangeRateMonthList));
                    exchangeRateMonthList result = (exchangeRateMonthList)serializer.Deserialize(reader);
                    if (result != null && result.exchangeRate != null) {
                        decimal rate_base = 0, rate_new = 0;
                        // GBP defaults to 1 only on the document-currency side. When GBP is the
                        // base currency, rate_base stays 0 unless the file lists GBP, and the
                        // result is then 0.
                        if (currency == "GBP") {
                            rate_new = 1;
                        }
                        var xElBase = result.exchangeRate.FirstOrDefault(x => x.currencyCode == baseCurrencyName);
                        if (xElBase != null) {
                            rate_base = xElBase.rateNew;
                        }

                        var xElRateNew = result.exchangeRate.FirstOrDefault(x => x.currencyCode == currency);
                        if (xElRateNew != null) {
                            rate_new = xElRateNew.rateNew;
                        }
                        // With USD at 1.25 and EUR at 1.15, currency USD and base EUR give 1.15 /
                        // 1.25 = 0.92 base units per dollar. A document currency missing from the
                        // file leaves rate_new at 0, so the division is skipped and 0 is returned.
                        if (rate_new > 0) {
                            rate = rate_base / rate_new;
                        }
                    }
                }
            }
            catch (Exception) {
                rate = 0;
            }
            return rate;
        }

        /// <summary>
        /// Past dates use the full historical file and today uses the daily file. A failed download
        /// is swallowed and leaves resultat empty, so LoadXml throws and the outer catch returns 0.
        /// Only the batch overload reaches this method, with source 1.
        /// </summary>
        public static decimal DownloadRateECB(DateTime date, string currency, string baseCurrencyName) {
            string resultat = string.Empty;
            decimal rate = 0;
            try {

                string dateS = date.ToString("dd/MM/yyyy");
                //выбираем путь:
                string fullsource = Helpers.ServiceAddress("EcbRatesUrl", "https://www.ecb.europa.eu/stats/eurofxref/") + "eurofxref-hist.xml";

                bool IsToday = false;
                // The date is compared with the local clock. IsToday later switches off the date
                // filter, because the daily file is read as a single day.
                if (date.Date == DateTime.Today.Date) { fullsource = Helpers.ServiceAddress("EcbRatesUrl", "https://www.ecb.europa.eu/stats/eurofxref/") + "eurofxref-daily.xml"; IsToday = true; }

                HttpWebResponse rs; HttpWebRequest webrequest;
                webrequest = (HttpWebRequest)WebRequest.Create(fullsource);
                //создаем cookie
                try {
                    webrequest.CookieContainer = new CookieContainer();
                    webrequest.Method = "GET";
                    using (rs = (HttpWebResponse)webrequest.GetResponse()) {
                        using (System.IO.Stream resStream = rs.GetResponseStream()) {
                            using (System.IO.StreamReader readStream = new System.IO.StreamReader(resStream)) {
                                resultat = readStream.ReadToEnd();
                            }
                        }
                    }
                }
                catch (Exception) {

                }


                XmlDocument xD = new XmlDocument();
                xD.LoadXml(resultat);
                decimal rate_base = 0, rate_new = 0;
                // The code reads every rate as units per euro, so EUR is fixed at 1 on whichever
                // side it appears.
                if (baseCurrencyName == "EUR") { rate_base = 1; }
                if (currency == "EUR") { rate_new = 1; }
                // The walk expects the nesting root, then Cube, then Cube with a time attribute,
                // then Cube with currency and rate attributes. Elements with other names are
                // ignored.
                foreach (XmlNode x in xD.DocumentElement.ChildNodes) {
                    if (x.Name == "Cube") {
                        foreach (XmlNode x2 in x.ChildNodes) {
                            if (x2.Name == "Cube") {
                                if (x2.Attributes["time"] != null) {
                                    string dateCheck = x2.Attributes["time"].Value;
                                    // For historical data, day cubes whose time does not parse or
                                    // does not equal the requested date are skipped. A date that
                                    // is absent from the file leaves both rates at their defaults,
                                    // so the result is 0 unless EUR is the document currency.
                                    if (!IsToday) {
                                        try {
                                            DateTime dt = DateTime.ParseExact(dateCheck, "yyyy-MM-dd", null);
                                            if (dt != date.Date) continue;
                                        }
                                        catch { continue; }
                                    }

                                    foreach (XmlNode x3 in x2.ChildNodes) {
                                        // Text and whitespace nodes have null Attributes and are
                                        // passed over.
                                        if (x3.Attributes != null) {
                                            string cur = x3.Attributes["currency"].Value;
                                            string rate_temp = x3.Attributes["rate"].Value;

                                            // The continue keeps one node from feeding both sides.
                                            // A value that fails to parse leaves the earlier value
                                            // in place.
                                            if (cur == currency) { try { rate_new = decimal.Parse(rate_temp, System.Globalization.CultureInfo.InvariantCulture); } catch { } continue; }
                                            if (cur == baseCurrencyName) { try { rate_base = decimal.Parse(rate_temp, System.Globalization.CultureInfo.InvariantCulture); } catch { } }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // With USD at 1.08 and GBP at 0.85 per euro, currency USD and base GBP give 0.85 /
                // 1.08 ≈ 0.787 pounds per dollar.
                if (rate_new > 0) {
                    rate = rate_base / rate_new;
                }
            }
            catch (Exception) {
                rate = 0;
            }
            return rate;
        }

        /// <summary>
        /// The daily list for the date is read as one child per currency, each holding a CharCode
        /// and a Value that the code treats as an amount in roubles. RUB is fixed at 1 on either
        /// side. The ratio is rate_new / rate_base, the reverse of the ECB and HMRC methods,
        /// because here both figures are in the same local unit.
        /// </summary>
        public static decimal DownloadRateCBR(DateTime date, string currency, string baseCurrencyName) {
            string resultat = string.Empty;
            decimal rate = 0;
            try {

                string dateS = date.ToString("dd/MM/yyyy");
                HttpWebResponse rs; HttpWebRequest webrequest;
                webrequest = (HttpWebRequest)WebRequest.Create(Helpers.ServiceAddress("CbrRatesUrl", "http://www.cbr.ru/scripts/") + "XML_daily.asp?date_req=" + dateS + ".xml");
                try {
                    webrequest.CookieContainer = new CookieContainer();
                    webrequest.Method = "GET";
                    using (rs = (HttpWebResponse)webrequest.GetResponse()) {
                        using (System.IO.Stream resStream = rs.GetResponseStream()) {
                            using (System.IO.StreamReader readStream = new System.IO.StreamReader(resStream)) {
                                resultat = readStream.ReadToEnd();
                            }
                        }
                    }
                }
                catch (Exception) {

                }
                XmlDocument xD = new XmlDocument();
                xD.LoadXml(resultat);
                decimal rate_base = 0, rate_new = 0;
                if (baseCurrencyName == "RUB") { rate_base = 1; }
                if (currency == "RUB") { rate_new = 1; }
                foreach (XmlNode x in xD.DocumentElement.ChildNodes) {
                    // cur and rate_temp are reset for every child, so a node missing CharCode or
                    // Value cannot reuse the previous node's data.
                    string cur = string.Empty;
                    string rate_temp = string.Empty;
                    foreach (XmlNode x2 in x.ChildNodes) {
                        if (x2.Name == "CharCode") cur = x2.InnerText;
                        if (x2.Name == "Value") rate_temp = x2.InnerText;
                    }
                    if (cur == currency) { try { rate_new = decimal.Parse(rate_temp.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); } catch { } continue; }
                    if (cur == baseCurrencyName) { try { rate_base = decimal.Parse(rate_temp.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture); } catch { } }

                }
                // With a Value of 90 for USD and 98 for EUR, currency USD and base EUR give 90 /
                // 98 ≈ 0.918. A base currency missing from the list leaves rate_base at 0 and the
                // result at 0.
                if (rate_base > 0) {
                    rate = rate_new / rate_base;
                }
            }
            catch (Exception) {
                rate = 0;
            }
            return rate;
        }

        /// <summary>
        /// Fetches a plain-text file named by the date in ddMMyy form. The file is scanned line by
        /// line for rows of at least four whitespace-separated fields.
        /// </summary>
        public static decimal DownloadRateCroatianBank(DateTime date, string currency, string baseCurrencyName) {
            decimal rate = 0;
            var url = $"{Helpers.ServiceAddress("HnbRatesUrl", "http://www.hnb.hr/tecajn/")}f{date.ToString("ddMMyy")}.dat";
            var client = new HttpClient();
            try {
                decimal rate_base = 0;
                if (baseCurrencyName=="HRK") { rate_base = 1; }
                // rate_new starts at 1, so a document currency that is not found, HRK for example,
                // is priced as 1 / rate_base.
                decimal rate_new = 1;
                var results = client.GetStringAsync(url).Result;

                var resLines = results.Split('\n');
                foreach (var resLine in resLines)
                {
                    var resThis = resLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (resThis.Length>=4) {
                        // Each field of a row is matched on its characters 3 to 5 against the
                        // currency codes. The value itself is always read from the row's third
                        // field.
                        foreach (var r in resThis) {
                            if (r.Substring(3, 3)== baseCurrencyName) {
                                // TryParse writes 0 on failure, so an unparsable base value leaves
                                // rate_base at 0 and the result at 0.
                                decimal.TryParse(resThis[2].Trim().Replace(',', '.'), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out rate_base);
                            }
                            if (r.Substring(3, 3) == currency) {
                                decimal.TryParse(resThis[2].Trim().Replace(',', '.'), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out rate_new);
                            }
                        }
                    }
                }

                // Same orientation as the CBR method, rate_new / rate_base, and 0 when the base
                // currency was not found.
                if (rate_base>0) 
                rate = rate_new/rate_base;
            }
            catch (Exception) {
                rate = 0;
            }
            return rate;
        }

        /// <summary>
        /// Returns 0 if no Currency has the id. Source codes are 0 OpenExchangeRates, 1 Fixer, 3
        /// CBR, 4 HMRC and 5 Croatian bank. Any other code, including 2, leaves the rate at 0.
        /// Nothing is saved here.
        /// </summary>
        public static decimal DownloadCurrencyRate(DateTime docDate, Guid currencyId, int source, IObjectSpace os) {

            string baseCurrencyName = Helpers.GetUserBaseCurrencyName(os);
            var currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Id == currencyId);
            if (currency == null) return 0;
            decimal rate = 0;
            switch (source) {
                case 0:
                    rate = DownloadRateOpenExchange(docDate, currency.Name, baseCurrencyName);
                    break;
                case 1:
                    rate = DownloadRateFixer(docDate, currency.Name, baseCurrencyName);
                    break;
                case 3:
                    rate = DownloadRateCBR(docDate, currency.Name, baseCurrencyName);
                    break;
                case 4:
                    rate = DownloadRateHMRC(docDate, currency.Name, baseCurrencyName);
                    break;
                case 5:
                    rate = DownloadRateCroatianBank(docDate, currency.Name, baseCurrencyName);
                    break;
            }
            return rate;
        }

        /// <summary>
        /// Uses the same codes as the single overload, except that 1 selects ECB and 6 selects
        /// Fixer. For each id that resolves to a Currency with a usable rate, a new CurrencyRate
        /// dated docDate is created in the object space. All new records are committed together,
        /// and the method returns how many were created.
        /// </summary>
        public static int DownloadCurrencyRate(DateTime docDate, Guid[] currencyIds, int source, IObjectSpace os)
        {

            string baseCurrencyName = Helpers.GetUserBaseCurrencyName(os);
            bool save = false;
            int addedCount = 0;
            foreach (var currencyId in currencyIds)
            {
                decimal rate = 0;
                // An id with no matching Currency is skipped silently and does not count toward
                // the result.
                var currency = os.GetObjects<Currency>().FirstOrDefault(x => x.Id == currencyId);
                if (currency != null)
                {
                    switch (source)
                    {
                        case (int)CurrencyRatesSource.OpenExchange:
                            rate = DownloadRateOpenExchange(docDate, currency.Name, baseCurrencyName);
                            break;
                        case (int)CurrencyRatesSource.CentralBank:
                            rate = DownloadRateECB(docDate, currency.Name, baseCurrencyName);
                            break;
                        case (int)CurrencyRatesSource.CBR:
                            rate = DownloadRateCBR(docDate, currency.Name, baseCurrencyName);
                            break;
                        case (int)CurrencyRatesSource.HMRC:
                            rate = DownloadRateHMRC(docDate, currency.Name, baseCurrencyName);
                            break;
                        case (int)CurrencyRatesSource.CroatianBank:
                            rate = DownloadRateCroatianBank(docDate, currency.Name, baseCurrencyName);
                            break;
                        case (int)CurrencyRatesSource.Fixer:
                            rate = DownloadRateFixer(docDate, currency.Name, baseCurrencyName);
                            break;
                    }
                    // A rate of 0 means the download failed. A rate of exactly 1 is also left out,
                    // as when the document currency equals the base currency.
                    if (rate != 0 && rate != 1)
                    {
                        var rateObj = os.CreateObject<CurrencyRate>();
                        rateObj.Date = docDate;
                        rateObj.Currency = currency;
                        rateObj.Rate = rate;
                        save = true;
                        addedCount++;
                    }

                }
            }
            // CommitChanges runs once and only if at least one record was created, so a batch
            // where every download failed commits nothing.
            if (save) os.CommitChanges();
            return addedCount;

        }

    }
    /// <summary>
    /// Shape of the Fixer JSON reply. The attribute binds the JSON key base to baseCurrency.
    /// </summary>
    public class FixerIoResult {
        [JsonProperty("base")]
        public string baseCurrency { get; set; }
        public DateTime date { get; set; }
        public Dictionary<string, decimal> rates { get; set; }
    }

    [Serializable()]
    [DesignerCategoryAttribute("code")]
    [XmlType(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class exchangeRateMonthList {

        private exchangeRateMonthListExchangeRate[] exchangeRateField;

        private string periodField;

        /// <summary>
        /// XmlSerializer collects every exchangeRate element under the root into this array.
        /// DownloadRateHMRC checks it for null before searching it.
        /// </summary>
        [XmlElement("exchangeRate")]
        public exchangeRateMonthListExchangeRate[] exchangeRate {
            get {
                return this.exchangeRateField;
            }
            set {
                this.exchangeRateField = value;
            }
        }

        /// <summary>
        /// Read from an attribute on the root element. The rate lookup does not use it.
        /// </summary>
        [XmlAttribute()]
        public string Period {
            get {
                return this.periodField;
            }
            set {
                this.periodField = value;
            }
        }
    }

    [Serializable()]
    [DesignerCategoryAttribute("code")]
    [XmlType(AnonymousType = true)]
    public partial class exchangeRateMonthListExchangeRate {

        private string countryNameField;

        private string countryCodeField;

        private string currencyNameField;

        private string currencyCodeField;

        private decimal rateNewField;

        public string countryName {
            get {
                return this.countryNameField;
            }
            set {
                this.countryNameField = value;
            }
        }

        public string countryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }

        public string currencyName {
            get {
                return this.currencyNameField;
            }
            set {
                this.currencyNameField = value;
            }
        }

        public string currencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
            }
        }

        /// <summary>
        /// The only numeric field the HMRC lookup reads, matched by currencyCode. A value that is
        /// not a valid decimal makes Deserialize throw, and the HMRC method then returns 0.
        /// </summary>
        public decimal rateNew {
            get {
                return this.rateNewField;
            }
            set {
                this.rateNewField = value;
            }
        }
    }
}
