// Stand-in for the OpenExchangeRates client library: historical rates over HTTP and conversion between currencies, only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace OpenExchangeRates
{
    /// <summary>
    /// Fetches the rates of one day from BaseAddress. The app id comes from the appSettings key
    /// "OpenExchangeRates.ApiKey"; the address from "OpenExchangeRates.BaseAddress", else the real
    /// service. Both can be set.
    /// </summary>
    public static class Client
    {
        public static string BaseAddress { get; set; } = ConfigurationManager.AppSettings["OpenExchangeRates.BaseAddress"] ?? "https://openexchangerates.org/api/";
        public static string ApiKey { get; set; } = ConfigurationManager.AppSettings["OpenExchangeRates.ApiKey"];

        /// <summary>The rates of the given day, relative to the base currency of the answer.</summary>
        public static ExchangeRateData Get(DateTime date)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/historical/{1:yyyy-MM-dd}.json?app_id={2}", BaseAddress.TrimEnd('/'), date, Uri.EscapeDataString(ApiKey ?? string.Empty));
            using (var web = new WebClient())
            {
                web.Encoding = Encoding.UTF8;
                return JsonConvert.DeserializeObject<ExchangeRateData>(web.DownloadString(url));
            }
        }
    }

    /// <summary>Rates of one moment: units of each currency per one unit of Base.</summary>
    public class ExchangeRateData
    {
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        [JsonProperty("base")]
        public string Base { get; set; }

        [JsonProperty("rates")]
        public Dictionary<string, decimal> Rates { get; set; } = new Dictionary<string, decimal>();
    }

    public static class CurrencyConverter
    {
        /// <summary>Converts an amount of one currency into another through the base of the data.</summary>
        public static decimal Convert(ExchangeRateData data, decimal amount, string from, string to)
        {
            return amount / RateOf(data, from) * RateOf(data, to);
        }

        static decimal RateOf(ExchangeRateData data, string currency)
        {
            if (string.Equals(currency, data.Base, StringComparison.OrdinalIgnoreCase))
            {
                return 1m;
            }
            decimal rate;
            if (data.Rates == null || !data.Rates.TryGetValue((currency ?? string.Empty).ToUpperInvariant(), out rate) || rate == 0)
            {
                throw new ArgumentException("No rate for currency " + currency, nameof(currency));
            }
            return rate;
        }
    }
}
