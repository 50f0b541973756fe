/*
 * Windows subclass of the base-module UserController that gives desktop behaviour to actions
 * declared there. The cloud-storage and manual Proz connect actions open a web page in an external
 * process, and exported data is written to a JSON file the user picks. Handlers go onto each
 * action's Executing event in OnActivated and come off in OnDeactivated, so they run before the
 * action's own Execute and only while the controller is active.
 */
using System;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Controllers;
using NorneVio.Module.Win.Helpers;
using System.Windows.Forms;
using System.ComponentModel;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Utils;
using System.IO;

namespace NorneVio.Module.Win.Controllers
{
    public class UserControllerWin : NorneVio.Module.Controllers.UserController
    {

        protected override void OnActivated()
        {
            base.OnActivated();
            SettingsDropboxConnectAction.Executing += new System.ComponentModel.CancelEventHandler(this.SettingsDropboxConnectAction_Executing);
            SettingsGoogleDriveConnectAction.Executing += new System.ComponentModel.CancelEventHandler(this.SettingsGoogleDriveConnectAction_Executing);
            SettingsOneDriveConnectAction.Executing += new System.ComponentModel.CancelEventHandler(this.SettingsOneDriveConnectAction_Executing);



            ProzConnectManual.Executing += new System.ComponentModel.CancelEventHandler(this.ProzConnectManual_Executing);

        }
        private void SettingsOneDriveConnectAction_Executing(object sender, CancelEventArgs e)
        {
            // The connect URLs come from properties of the base controller.
            HelpersWin.StartProcess(UrlOneDriveConnect, true);
        }

        private void SettingsGoogleDriveConnectAction_Executing(object sender, CancelEventArgs e)
        {
            HelpersWin.StartProcess(UrlGoogleDriveConnect, true);
        }

        private void SettingsDropboxConnectAction_Executing(object sender, CancelEventArgs e)
        {
            HelpersWin.StartProcess(UrlDropboxConnect, true);
        }

        private void ProzConnectManual_Executing(object sender, CancelEventArgs e)
        {
            // Builds an OAuth 2 authorization-code request: the browser goes to the authorize
            // endpoint with the client id, redirect address and requested scopes. The issued code
            // is delivered to the redirect address.
            string redirectUrl = NorneVio.Module.Helpers.Helpers.ServiceAddress("ProzManualRedirectUrl", @"http://www.app-host.example/ProzConnect/EndConnect");
            string clientId = @"YOUR_PROZ_CLIENT_ID";
            HelpersWin.StartProcess(NorneVio.Module.Helpers.Helpers.ServiceAddress("ProzAuthorizeUrl", @"https://www.proz.com/oauth/authorize") + @"?client_id=" + clientId + @"&redirect_uri=" + redirectUrl + @"&response_type=code&scope=public+wiwo+bb.all+bb.write+availability+quickpoll+media.post+invoicing.read+job.post", true);

        }
        /// <summary>
        /// Receives the already serialized export text. If the dialog is cancelled, nothing is
        /// written. A write failure shows the localized export-error message instead of
        /// propagating.
        /// </summary>
        public override void exportDataAction_Execute_Save(string result)
        {
            //add / override
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogFilterJsonFiles");
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    File.WriteAllText(sfd.FileName, result);
                }
                catch (Exception)
                {
                    NorneVio.Module.Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\ExportImport", "ExportUnexpectedError"), DevExpress.ExpressApp.InformationType.Error);
                }
                finally
                {
                    // The wait form is closed after both success and failure of the write, and any
                    // exception from closing it is ignored.
                    try
                    {
                        DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();

                    }
                    catch (Exception)
                    {

                    }
                }

            }
        }
        protected override void OnDeactivated()
        {
            SettingsDropboxConnectAction.Executing -= new System.ComponentModel.CancelEventHandler(this.SettingsDropboxConnectAction_Executing);
            SettingsGoogleDriveConnectAction.Executing -= new System.ComponentModel.CancelEventHandler(this.SettingsGoogleDriveConnectAction_Executing);
            SettingsOneDriveConnectAction.Executing -= new System.ComponentModel.CancelEventHandler(this.SettingsOneDriveConnectAction_Executing);


            ProzConnectManual.Executing -= new System.ComponentModel.CancelEventHandler(this.ProzConnectManual_Executing);

            base.OnDeactivated();

        }

    }
}
