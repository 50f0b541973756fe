// Stand-in for the SDL licensing libraries (SafeNet Sentinel RMS): only what NorneVio calls. It never grants a licence.
using System;
using System.Collections.Generic;
using System.Linq;
using Sdl.Common.Licensing.Provider.Core;
using Sdl.Common.Licensing.Provider.Core.UI;

namespace Sdl.Common.Licensing.Provider.Core
{
    /// <summary>Licence state as the provider reports it.</summary>
    public enum LicenseStatus
    {
        NotLicensed = 0,
        Licensed = 1
    }

    /// <summary>The product licence a manager hands out; CheckOut takes a seat, CheckIn gives it back.</summary>
    public interface IProductLicense : IDisposable
    {
        int? LicenseType { get; }
        DateTime? ExpirationDate { get; }
        LicenseStatus Status { get; }
        bool IsLoggedIn { get; }
        void CheckOut();
        void CheckIn();
    }

    /// <summary>One licensing provider's settings.</summary>
    public interface ILicensingProviderConfiguration
    {
        string Name { get; }
        bool IsDefault { get; }
    }

    /// <summary>Maps provider features to licence type numbers.</summary>
    public interface ILicenseTypeMapper
    {
        /// <summary>Returns the licence type of the first feature that has one, or null.</summary>
        int? GetLicenseType(IEnumerable<string> features);
    }

    /// <summary>Product feature name to provider feature.</summary>
    public class ProductToLicenseProviderFeatureMap<T> : Dictionary<string, T>
    {
    }

    /// <summary>Licence type number to provider feature.</summary>
    public class LicenseTypeToFeatureMap<T> : Dictionary<int, T>
    {
    }

    public static class LicenseTypeMapper
    {
        /// <summary>A mapper where each licence type is granted by exactly one feature.</summary>
        public static ILicenseTypeMapper SingleFeatureLicenseTypeMapper(LicenseTypeToFeatureMap<string> map)
        {
            return new SingleFeatureMapper(map);
        }

        class SingleFeatureMapper : ILicenseTypeMapper
        {
            readonly LicenseTypeToFeatureMap<string> map;

            public SingleFeatureMapper(LicenseTypeToFeatureMap<string> map)
            {
                this.map = map ?? new LicenseTypeToFeatureMap<string>();
            }

            public int? GetLicenseType(IEnumerable<string> features)
            {
                foreach (string feature in features ?? Enumerable.Empty<string>())
                {
                    foreach (KeyValuePair<int, string> pair in map)
                    {
                        if (string.Equals(pair.Value, feature, StringComparison.OrdinalIgnoreCase))
                        {
                            return pair.Key;
                        }
                    }
                }
                return null;
            }
        }
    }
}

namespace Sdl.Common.Licensing.Provider.Core.UI
{
    /// <summary>What the licensing dialog shows.</summary>
    public class LicensingFormConfiguration
    {
        public Func<IProductLicense, string> LicenseInfoProvider { get; set; }
        public string StatusPageTitle { get; set; }
        public string StatusPageSubtitle { get; set; }
    }

    /// <summary>An extra page of the licensing dialog.</summary>
    public class CustomStatusPage
    {
    }
}

namespace Sdl.Common.Licensing.Provider.SafeNetRMS
{
    /// <summary>Settings of the SafeNet RMS provider: licence files, editions and feature maps.</summary>
    public class SafeNetRMSProviderConfiguration : ILicensingProviderConfiguration
    {
        public SafeNetRMSProviderConfiguration(string registryPath)
        {
            RegistryPath = registryPath;
        }

        public string RegistryPath { get; }
        public bool IsDefault { get; set; }
        public string Name { get; set; }
        public string LicenseFilePath { get; set; }
        public string LicenseCommuterFilePath { get; set; }
        public string LicenseCommuterDefinition { get; set; }
        public List<string> AvailableEditions { get; set; }
        public ProductToLicenseProviderFeatureMap<string> ProductFeatureMapper { get; set; }
        public string ProductVersion { get; set; }
        public ILicenseTypeMapper LicenseTypeMapper { get; set; }
        public Func<List<string>, string> LicenseDescription { get; set; }
    }
}

namespace Sdl.Common.Licensing.Manager
{
    /// <summary>The application's licensing setup: its providers and which one to prefer.</summary>
    public interface IApplicationLicensingProviderConfiguration
    {
        ILicensingProviderConfiguration[] Configurations { get; }
        string LicensingRegistryPath { get; }
        bool EnableServerLicensing { get; }
        string PreferredProviderId { get; }
    }

    /// <summary>
    /// Hands out the current product licence of the configured provider. This stand-in has no
    /// licence server and no activation: every licence it returns holds no feature, so it is not
    /// licensed and has no licence type, and the licensing dialog always refuses.
    /// </summary>
    public class ApplicationLicenseManager
    {
        readonly IApplicationLicensingProviderConfiguration configuration;

        public ApplicationLicenseManager(IApplicationLicensingProviderConfiguration configuration)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public IProductLicense GetCurrentProductLicense()
        {
            return new ProductLicense(GetProvider(), new List<string>());
        }

        /// <summary>Activation is refused: shows the current licence and the refusal in a plain window, returns false and changes nothing.</summary>
        public bool ShowLicensingDialog(LicensingFormConfiguration formConfiguration, IList<CustomStatusPage> customPages)
        {
            string info = formConfiguration?.LicenseInfoProvider?.Invoke(GetCurrentProductLicense());
            System.Windows.Forms.MessageBox.Show(string.Join(Environment.NewLine + Environment.NewLine, new[] { formConfiguration?.StatusPageSubtitle, info,
                "Activation refused: there is no licence server to activate with, so no licence was granted." }.Where(x => !string.IsNullOrEmpty(x))),
                formConfiguration?.StatusPageTitle ?? "Product Activation", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return false;
        }

        ILicensingProviderConfiguration GetProvider()
        {
            ILicensingProviderConfiguration[] all = configuration.Configurations ?? new ILicensingProviderConfiguration[0];
            return all.FirstOrDefault(x => x.IsDefault) ?? all.FirstOrDefault();
        }

        /// <summary>A licence made of the provider features that were granted.</summary>
        class ProductLicense : IProductLicense
        {
            readonly ILicensingProviderConfiguration provider;
            readonly List<string> features;

            public ProductLicense(ILicensingProviderConfiguration provider, List<string> features)
            {
                this.provider = provider;
                this.features = features;
            }

            public int? LicenseType
            {
                get
                {
                    var rms = provider as Provider.SafeNetRMS.SafeNetRMSProviderConfiguration;
                    return rms?.LicenseTypeMapper?.GetLicenseType(features);
                }
            }

            public DateTime? ExpirationDate { get; private set; }

            public LicenseStatus Status
            {
                get { return LicenseType.HasValue ? LicenseStatus.Licensed : LicenseStatus.NotLicensed; }
            }

            public bool IsLoggedIn { get; private set; }

            /// <summary>Takes a seat only for a licensed licence; an unlicensed one stays logged out.</summary>
            public void CheckOut()
            {
                IsLoggedIn = Status == LicenseStatus.Licensed;
            }

            public void CheckIn()
            {
                IsLoggedIn = false;
            }

            public void Dispose()
            {
                IsLoggedIn = false;
            }
        }
    }
}
