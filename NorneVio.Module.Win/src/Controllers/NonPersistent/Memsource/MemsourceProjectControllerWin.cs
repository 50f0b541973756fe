/*
 * Shows a wait form while a file is uploaded (stage 0) and closes it on stage -1. Other stage
 * values are ignored.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Controllers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraSplashScreen;

namespace NorneVio.Module.Win.Controllers.NonPersistent.Memsource
{
    public class MemsourceProjectControllerWin : MemsourceProjectController
    {
        public override void FileSendingStatusChange(int stage)
        {
            // A stage 0 call must later be followed by stage -1, or the wait form stays open.
            if (stage == 0)
                SplashScreenManager.ShowDefaultWaitForm("Uploading a file", null);           
            else if (stage == -1)
                SplashScreenManager.CloseDefaultWaitForm();
        }
    }
}
