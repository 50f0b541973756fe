/*
 * Outside services are reached at the addresses written in the code. A setting of the same name in
 * the program's App.config (appSettings) points a service elsewhere, for example at a stand-in on
 * this machine; without the setting the address in the code is used.
 */
using System.Configuration;

namespace NorneVio.Module.Helpers
{
    public static partial class Helpers
    {
        public static string ServiceAddress(string settingName, string defaultAddress)
        {
            string address = ConfigurationManager.AppSettings[settingName];
            return string.IsNullOrWhiteSpace(address) ? defaultAddress : address;
        }
    }
}
