/*
 * Keeps the running licence state and the main window title in step with one of two sources: a
 * checked-out product licence or, when none is readable, a portal premium membership stored on the
 * first User. CheckOutProductLicense or ShowLicenseDialog loads the licence into the private
 * ProductLicense. UpdateLicensingState then picks an edition, replaces LicenseInfo and calls
 * GenerateWindowCaption, which reads both LicenseInfo and ProductLicense to build the title.
 * Because this static state is shared by all callers, LicenseInfo must be assigned before the
 * caption is generated.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Xpo;
using NorneVio.Module.Win.Helpers;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects;
using Sdl.Common.Licensing.Provider.Core;

namespace NorneVio.Module.Win.Licensing
{
  public static class LicenseHelper
  {
    /// <summary>
    /// Backing field; the getter below replaces null with a new unlicensed LicenseInfo, so callers
    /// never read null.
    /// </summary>
    private static LicenseInfo fLicenseInfo;

    private static IProductLicense ProductLicense { get; set; }

    public static LicenseInfo LicenseInfo
    {
      get
      {
        if (fLicenseInfo == null)
          fLicenseInfo = new LicenseInfo();
        return fLicenseInfo;
      }
      set
      {
        fLicenseInfo = value;
      }
    }

    public static LicenseInfo UpdateLicensingState(XafApplication application)
    {
      // If ProductLicense is null or reading its type throws, the empty catch leaves forceLicense
      // null and the portal branch below runs instead.
      int? forceLicense = null;
      try { forceLicense = ProductLicense.LicenseType; } catch { }

      if (ProductLicense != null && forceLicense != null)
      {
        // Network is tested first and needs no mode check. A freelance licence counts only outside
        // network mode. Any other licensed type, such as 1, falls through to the unlicensed result
        // at the end.
        if (IsNetwork(ProductLicense))
        {
          LicenseInfo = new LicenseInfo(){IsLicensed = true, Edition = LicenseVersion.Network, LicenseDue = ProductLicense.ExpirationDate };
          application.MainWindow.Template.SetCaption(GenerateWindowCaption(application));
          return LicenseInfo;
        }
        else if (IsFreelance(ProductLicense) && !SessionParameters.ProgramSettings.NetworkMode)
        {
          LicenseInfo = new LicenseInfo(){IsLicensed = true, Edition = LicenseVersion.Freelance, LicenseDue = ProductLicense.ExpirationDate };
          application.MainWindow.Template.SetCaption(GenerateWindowCaption(application));
          return LicenseInfo;
        }
      }
      else
      {
        // Reached only when no licence type is readable; the first User's stored portal token
        // decides whether the Freelance edition is granted, and no due date is set.
        using (IObjectSpace os = application.CreateObjectSpace())
        {
          NorneVio.Module.BusinessObjects.User user = os.GetObjects<User>().FirstOrDefault();
          if (CheckProzPlusState(os, user))
          {
            LicenseInfo = new LicenseInfo() { Edition = LicenseVersion.Freelance, IsLicensed = true };
            application.MainWindow.Template.SetCaption(GenerateWindowCaption(application));
            return LicenseInfo;
          }
        }
      }

      // Default result for every path that grants nothing, including a licence whose type matched
      // neither edition above.
      LicenseInfo = new LicenseInfo();
      application.MainWindow.Template.SetCaption(GenerateWindowCaption(application));
      return LicenseInfo;
    }

    /// <summary>
    /// Any exception from the lookup, the check-out or the state update is swallowed. When there is
    /// no current licence, the state is not updated at all.
    /// </summary>
    public static void CheckOutProductLicense(XafApplication application)
    {
      try
      {
        ProductLicense = EvvaVoLicense.CurrentProductLicense;

        if (ProductLicense != null)
        {
          ProductLicense.CheckOut();
          UpdateLicensingState(application);
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Runs only for a logged-in licence. The finally block disposes the licence even when CheckIn
    /// throws, and that exception still reaches the caller.
    /// </summary>
    public static void CheckInProductLicense()
    {
      if ((ProductLicense != null) && ProductLicense.IsLoggedIn)
      {
        try
        {
          ProductLicense.CheckIn();
        }
        finally
        {
          ProductLicense.Dispose();
        }
      }
    }

    /// <summary>
    /// A licensed network user gets windowTitle1 with the version, a space, windowTitle2 with the
    /// full name, windowTitle3 with the short-format expiry date (no space added), then a space and
    /// the network suffix. An unlicensed user gets windowTitle1, a space and the demo text.
    /// </summary>
    public static string GenerateWindowCaption(XafApplication application)
    {
      string windowCaption = string.Empty;

      using (IObjectSpace os = application.CreateObjectSpace())
      {
        NorneVio.Module.BusinessObjects.User user = os.GetObjects<User>().FirstOrDefault();
        if (user != null)
        {
          string temp = CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitle1");
          windowCaption = string.Format(temp, SessionParameters.CurrentVersion);
          if (LicenseInfo.IsLicensed)
          {
            temp = CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitle2");
            windowCaption = windowCaption + " " + string.Format(temp, user.FullName);
            // ExpirationDate is nullable, so the expiry part is added only when the licence
            // carries a date.
            if (ProductLicense.ExpirationDate != null)
            {
              temp = CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitle3");
              windowCaption = windowCaption + string.Format(temp, ((DateTime)ProductLicense.ExpirationDate).ToString("d"));
            }
            if (LicenseInfo.Edition == LicenseVersion.Network)
              windowCaption = windowCaption + " " + CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitleNetwork");
            else if (LicenseInfo.Edition == LicenseVersion.Freelance)
              windowCaption = windowCaption + " " + CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitleFreelance");
          }
          else
          {
            temp = CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitleDemo");
            windowCaption = windowCaption + " " + temp;
          }
          return windowCaption;
        }
        else
        {
          // With no User record, the caption always ends with the freelance suffix, whatever
          // LicenseInfo holds.
          windowCaption = string.Format(CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitle1"), SessionParameters.CurrentVersion);
          windowCaption = windowCaption + " " + CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitleFreelance");
          return windowCaption;
        }
      }
    }

    /// <summary>
    /// Returns true only right after a fresh portal check confirms the plus package; a stored
    /// subscriber flag alone never returns true.
    /// </summary>
    private static bool CheckProzPlusState(IObjectSpace os, NorneVio.Module.BusinessObjects.User user)
    {
      if (user != null && !Module.Helpers.Helpers.IsNullOrWhiteSpace(user.ProzAccessToken))
      {
        // Refreshes once the access token is within a day of expiry. For example, a due time 20
        // hours away, minus one day, is already in the past.
        if (user.ProzAccessTokenDue.AddDays(-1) < DateTime.Now)
        {
          bool refreshResult = false;
          try
          {
            refreshResult = ProzIntegration.RefreshToken(os, user);
          }
          catch (Exception ex)
          {
            string customMessage = "Number of users: " + os.GetObjects<NorneVio.Module.BusinessObjects.User>().Count;
            customMessage = customMessage + Environment.NewLine + "Token expire: " + user.ProzAccessTokenDue.ToString("d");
            customMessage = customMessage + Environment.NewLine + "Refresh token expire: " + user.ProzRefreshTokenDue.ToString("d");

            Module.Helpers.Helpers.ProcessException(ex, customMessage);
            refreshResult = false;
          }
          finally
          {
            // A false result and an exception are handled the same way: the token, last check and
            // subscriber fields are cleared and committed, so the subscriber test below then reads
            // false.
            if (refreshResult == false)
            {
              user.ProzAccessToken = "";
              user.ProzAccessTokenDue = DateTime.Today;
              user.ProzLastCheck = "";
              user.ProzPlusSubscriber = "";
              user.ProzManualMode = false;
              os.CommitChanges();
            }
            // Runs whether or not the refresh succeeded, so the session data mirrors the user
            // record as just saved.
            SessionParametersUser.FillData(user);
          }
        }

        if (HelpersCrypt.DecryptBool(user.ProzPlusSubscriber))
        {
          DateTime lastCheck = HelpersCrypt.DecryptDate(user.ProzLastCheck);

          // Queries the portal again at most every five days. A response without membership data
          // leaves lastCheck at its old value.
          if (lastCheck.AddDays(5) < DateTime.Now)
          {
            var proz = ProzIntegration.GetUserData();
            if (proz != null && proz.proz_membership != null)
            {
              user.ProzPlusSubscriber = HelpersCrypt.EncryptBool(proz.proz_membership.plus_package);
              lastCheck = DateTime.Now;
              user.ProzLastCheck = HelpersCrypt.EncryptDate(lastCheck);
              user.FirstName = proz.contact_info.first_name;
              user.LastName = proz.contact_info.last_name;
              os.CommitChanges();

              // A confirmed plus package logs the login on a background task without waiting, then
              // grants the licence. A non-plus answer has already stored false and carries on with
              // lastCheck set to now.
              if (proz.proz_membership.plus_package)
              {
                Task.Run(() =>
                {
                  Win.Helpers.ProzIntegrationLog.LogEvent("Login (day)", user.FullName, user.Id);
                });
                return true;
              }
            }
          }

          // For example, if the last successful check was fifteen days ago and the portal could
          // not be reached, the user is told, the subscriber flag is stored as false and false is
          // returned.
          if (lastCheck.AddDays(14) < DateTime.Now)
          {
            Module.Helpers.Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Proz", "didnt_connect_to_Proz_com_servers_for_14_days", true);
            user.ProzPlusSubscriber = HelpersCrypt.EncryptBool(false);
            os.CommitChanges();
            return false;
          }
        }
      }

      return false;
    }

    public static bool ShowLicenseDialog(XafApplication application)
    {
      return ShowLicenseDialog(application, false);
    }

    static bool ShowLicenseDialog(XafApplication application, bool startupCheck)
    {
      // When no licence is loaded yet, a successful dialog reloads the current licence before the
      // state update. A cancelled or failed dialog still updates the state, so the caption shows
      // the portal or demo state.
      if (ProductLicense == null)
      {
        ////This is for first licensing operation. It's called when creating the Session if no Product License is available.
        if (EvvaVoLicense.ShowLicensingDialog(GetLicensingFormConfiguration()))
        {
          //User has successfully activated a Product License when passing ApplicationName in the Configuration
          ProductLicense = EvvaVoLicense.CurrentProductLicense;
          UpdateLicensingState(application);
          return true;
        }
        else
        {
          //Something wrong happened or user chose not to license because for example his trial is valid
          UpdateLicensingState(application);
          return false;
        }
      }
      //This is for normal licensing operations.
      bool ok = EvvaVoLicense.ShowLicensingDialog(GetLicensingFormConfiguration());
      ProductLicense = EvvaVoLicense.CurrentProductLicense;
      UpdateLicensingState(application);
      return ok;
    }

    static Sdl.Common.Licensing.Provider.Core.UI.LicensingFormConfiguration GetLicensingFormConfiguration()
    {
      return new Sdl.Common.Licensing.Provider.Core.UI.LicensingFormConfiguration
      {
        LicenseInfoProvider = GetLicenseSummaryInfo,
        StatusPageTitle = "ExampleVendor EvvaVo",
        StatusPageSubtitle = "Advanced translation project management platform."
      };
    }

    /// <summary>
    /// Supplies the dialog's status text. The checks run freelance, network, then plugin, and a
    /// licence whose status is not Licensed reports Unlicensed.
    /// </summary>
    static string GetLicenseSummaryInfo(IProductLicense license)
    {
      if (license == null)
      {
        return string.Empty;
      }

      if (LicenseHelper.IsFreelance(license))
      {
        return "EvvaVo Freelance License";
      }

      if (LicenseHelper.IsNetwork(license))
      {
        return "EvvaVo Network License";
      }

      if (LicenseHelper.IsPlugin(license))
      {
        return "EvvaVo Plugin License";
      }

      return "Unlicensed";
    }

    /// <summary>
    /// Throws for null, unlike the type checks below. Each of those requires Licensed status plus
    /// one type number from the provider's type map.
    /// </summary>
    public static bool IsLicensed(IProductLicense license)
    {
      if (license == null) throw new ArgumentNullException("license");
      return (license.Status == global::Sdl.Common.Licensing.Provider.Core.LicenseStatus.Licensed);
    }

    public static bool IsPlugin(IProductLicense license)
    {
      return ((license.Status == global::Sdl.Common.Licensing.Provider.Core.LicenseStatus.Licensed) && license.LicenseType == 1);
    }

    public static bool IsFreelance(IProductLicense license)
    {
      return ((license.Status == global::Sdl.Common.Licensing.Provider.Core.LicenseStatus.Licensed) && license.LicenseType == 2);
    }

    public static bool IsNetwork(IProductLicense license)
    {
      return ((license.Status == global::Sdl.Common.Licensing.Provider.Core.LicenseStatus.Licensed) && license.LicenseType == 3);
    }
  }

  /// <summary>
  /// The default instance, with IsLicensed false and Edition and LicenseDue null, is what the code
  /// uses as the unlicensed state.
  /// </summary>
  public class LicenseInfo
  {
    public bool IsLicensed { get; set; }
    public LicenseVersion? Edition { get; set; }
    public DateTime? LicenseDue { get; set; }
  }
}
