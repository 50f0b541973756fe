/*
 * A small application for the mail tests (TestApplication: a fresh SQLite file, web-mode messages,
 * views in frames with their controllers), with the windows those controllers open kept open for the
 * test to read or accept.
 */
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Mail
{
    public sealed class MailTestApp : TestApplication
    {
        /// <summary>The view of the newest open window (a popup or a view an action opened).</summary>
        public View Opened
        {
            get { return ShowViewStrategy.Windows.Last().View; }
        }
    }
}
