/*
 * Shows the startup navigation item and then a one-time first-launch popup. An AppSetting row
 * named FirstLaunch records that the message was shown. When the row is missing or false, it is
 * created or set to true and committed before the NPSimpleMessage popup opens, so later launches
 * skip the popup.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;

namespace NorneVio.Module.Win.Controllers.MainWindow
{
    public class CustomWinShowStartupNavigationItemController : WinShowStartupNavigationItemController
    {
        protected override void ShowStartupNavigationItem(DevExpress.ExpressApp.SystemModule.ShowNavigationItemController controller)
        {
            if (controller == null || Application == null)
                return;
            // Any exception from the base startup navigation is swallowed, so the first-launch
            // check still runs.
            try
            {
                base.ShowStartupNavigationItem(controller);
            }
            catch { }         
            ((WinWindow)Application.MainWindow).Form.BeginInvoke(new MethodInvoker(() =>
            {
                var os = Application.CreateObjectSpace(typeof(AppSetting));                
                AppSetting appSetting = os.FindObject<AppSetting>(new BinaryOperator("ParameterName", "FirstLaunch"));
                if (appSetting == null || !appSetting.ValueBool)
                {
                    if(appSetting == null)
                    {
                        appSetting = os.CreateObject<AppSetting>();
                        appSetting.ParameterName = "FirstLaunch";
                    }
                    appSetting.ValueBool = true;
                    // The flag is saved before the popup appears, so the message is not repeated
                    // on the next launch, whatever happens in the popup.
                    os.CommitChanges();
                    var messageObjectSpace = Application.CreateObjectSpace(typeof(NPSimpleMessage));
                    NPSimpleMessage npSimpleMessage = messageObjectSpace.CreateObject<NPSimpleMessage>();
                    // The named FirstLaunch detail view is created as a root view over its own
                    // object space, separate from the settings object space.
                    var messageView = Application.CreateDetailView(messageObjectSpace, "NPSimpleMessage_DetailView_FirstLaunch", true);
                    messageView.CurrentObject = npSimpleMessage;
                    Application.ShowViewStrategy.ShowViewInPopupWindow(messageView);
                }
                os.Dispose();
            }));
        }
    }
}
