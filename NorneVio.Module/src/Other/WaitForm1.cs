/*
 * The wait form shown during long operations (LongOperations). Caption and description come from
 * the SplashScreenManager that shows it; the form adds nothing of its own.
 */
using DevExpress.XtraSplashScreen;

namespace NorneVio.Module.Other
{
    public class WaitForm1 : WaitForm
    {
        public WaitForm1()
        {
        }
    }
}
