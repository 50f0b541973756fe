/*
 * Builds one shared licence manager on first use, and sends all licence reads and the licensing
 * dialog through it. EvvaVoLicensingProviderConfiguration configures the manager. It supplies one
 * default RMS provider with its licence and commuter files under the common application data
 * folder, a registry path, and a map from licence type numbers 1, 2 and 3 to feature names.
 * Callers such as LicenseHelper use only the static facade, so every query goes to the same
 * manager instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Sdl.Common.Licensing.Manager;
using Sdl.Common.Licensing.Provider.Core;
using Sdl.Common.Licensing.Provider.SafeNetRMS;

namespace NorneVio.Module.Win.Licensing
{
  public static class EvvaVoLicense
  {
    /// <summary>
    /// ExecutionAndPublication makes concurrent first callers wait for a single
    /// CreateAppLicenseManager run; all later calls reuse that one instance.
    /// </summary>
    static readonly Lazy<ApplicationLicenseManager> _appLicenseManager = new Lazy<ApplicationLicenseManager>(CreateAppLicenseManager, LazyThreadSafetyMode.ExecutionAndPublication);

    static ApplicationLicenseManager CreateAppLicenseManager()
    {
      return new ApplicationLicenseManager(new EvvaVoLicensingProviderConfiguration());
    }

    /// <summary>
    /// Asks the manager on every read instead of caching, so the result reflects any activation
    /// done through the dialog since the last read.
    /// </summary>
    public static Sdl.Common.Licensing.Provider.Core.IProductLicense CurrentProductLicense
    {
      get { return _appLicenseManager.Value.GetCurrentProductLicense(); }
    }

    /// <summary>
    /// Returns the manager's dialog result unchanged; customPages stays null when callers pass only
    /// the form configuration.
    /// </summary>
    public static bool ShowLicensingDialog(Sdl.Common.Licensing.Provider.Core.UI.LicensingFormConfiguration formConfiguration, IList<Sdl.Common.Licensing.Provider.Core.UI.CustomStatusPage> customPages = null)
    {
      return _appLicenseManager.Value.ShowLicensingDialog(formConfiguration, customPages);
    }
  }

  ///<summary>
  /// Represents the configurations (and other data) used by the Application License Manager
  ///</summary>
  public class EvvaVoLicensingProviderConfiguration : IApplicationLicensingProviderConfiguration
  {
    const string EvvaVoPreferredProviderId = "SafeNetEMS";
    const string EvvaVoLicenseVersion = "EvvaVo_5";
    const string EvvaVoLicenseProgramDataFilePath = @"ExampleVendor\ExampleVendor Evvavo\EvvaVo_5\Data\EvvaVo.lic";
    const string EvvaVoCommuterLicenseProgramDataFilePath = @"ExampleVendor\ExampleVendor EvvaVo\EvvaVo_5\Data\EvvaVoCommuter.lic";
    const string EvvaVoLicenseRegistryPath = @"SOFTWARE\ExampleVendor\EvvaVo_5License\";

    public ILicensingProviderConfiguration[] Configurations { get; }

    public string LicensingRegistryPath { get; }

    /// <summary>
    /// Always true, so server licensing is enabled regardless of the provider settings.
    /// </summary>
    public bool EnableServerLicensing
    {
      get { return true; }
    }

    public string PreferredProviderId { get; }

    public EvvaVoLicensingProviderConfiguration()
    {
      PreferredProviderId = null;
      PreferredProviderId = EvvaVoPreferredProviderId;
      LicensingRegistryPath = EvvaVoLicenseRegistryPath;

      Configurations = new List<ILicensingProviderConfiguration>
                           {
                               CreateSafeNetRmsProviderConfiguration()
                           }.ToArray();
      GetLicenseFilePath(EvvaVoLicenseProgramDataFilePath);
    }

    /// <summary>
    /// Joins the relative path onto the machine-wide common application data folder, not onto a
    /// per-user folder.
    /// </summary>
    string GetLicenseFilePath(string filePath)
    {
      return Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), filePath);
    }

    #region SafeNetRms Provider

    ILicensingProviderConfiguration CreateSafeNetRmsProviderConfiguration()
    {
      // This is the only entry in Configurations and is marked IsDefault. The commuter definition
      // names a single current edition with no features, which matches the sole AvailableEditions
      // entry.
      ILicensingProviderConfiguration providerConfiguration = new SafeNetRMSProviderConfiguration(LicensingRegistryPath)
      {
        IsDefault = true,
        Name = "EvvaVo SafeNet RMS configuration",
        LicenseFilePath = GetLicenseFilePath(EvvaVoLicenseProgramDataFilePath),
        LicenseCommuterFilePath = GetLicenseFilePath(EvvaVoCommuterLicenseProgramDataFilePath),
        LicenseCommuterDefinition = string.Format("<LicenseDefinition><LicenseEdition><Name>EvvavoTeam</Name><IsCurrent>true</IsCurrent><Features/></LicenseEdition></LicenseDefinition>", ""),
        AvailableEditions = new List<string> { "EvvavoTeam" },
        ProductFeatureMapper = CreateEvvaVoToSafeNetRmsFeatureMap(),
        ProductVersion = "5",
        LicenseTypeMapper = CreateSafeNetRmsLicenseTypeMapper(),
        LicenseDescription = GetLicenseDescription
      };

      return providerConfiguration;
    }

    /// <summary>
    /// Ignores the feature list and always returns the same fixed text.
    /// </summary>
    private string GetLicenseDescription(List<string> features)
    {
      return "ExampleVendor EvvaVo Team";
    }

    static ProductToLicenseProviderFeatureMap<string> CreateEvvaVoToSafeNetRmsFeatureMap()
    {
      // The map is left empty, so no product features are mapped onto provider features.
      var featureMap = new ProductToLicenseProviderFeatureMap<string>();
      return featureMap;
    }

    static ILicenseTypeMapper CreateSafeNetRmsLicenseTypeMapper()
    {
      // These numbers are the LicenseType values that LicenseHelper tests for: 1 in IsPlugin, 2 in
      // IsFreelance and 3 in IsNetwork.
      var typeMap = new LicenseTypeToFeatureMap<string>
        {
            { 1, "EvvavoLite" },
            { 2, "EvvavoDesktop" },
            { 3, "EvvavoTeam" }
        };

      return LicenseTypeMapper.SingleFeatureLicenseTypeMapper(typeMap);
    }
    #endregion
  }
}
