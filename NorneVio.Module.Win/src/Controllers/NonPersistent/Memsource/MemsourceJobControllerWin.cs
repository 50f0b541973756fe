/*
 * Turns the numeric job-creation stages reported by the base MemsourceJobController into a default
 * wait form. Stages 0, 1 and 2 each show their own message, -1 closes the form, and any other
 * value does nothing.
 */
using NorneVio.Module.Controllers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraSplashScreen;

namespace NorneVio.Module.Win.Controllers.NonPersistent.Memsource
{
    public class MemsourceJobControllerWin : MemsourceJobController
    {
        public override void JobCreateProcessing(int stage)
        {
            if(stage==0)
                SplashScreenManager.ShowDefaultWaitForm("Creating job", null);          
            else if (stage == 1)
                SplashScreenManager.ShowDefaultWaitForm("Sending e-mail message", null);              
            else if (stage == 2)
                SplashScreenManager.ShowDefaultWaitForm("Creating analysis", "May take some time for large files");
            else if (stage == -1)
            {
                // Any exception from closing is ignored, so a stage -1 call never throws.
                try
                {
                    SplashScreenManager.CloseDefaultWaitForm();
                }
                catch { }
            }
        }
    }
}
