/*
 * Program's CustomizeFormattingCulture handler: the first run saves the running culture as the
 * model's PreferredCulture (in the user's model differences); later runs format with that culture
 * whatever the machine's culture is then.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using NorneVio.Module.ModelExtenders;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    public class FormattingCultureTests
    {
        [Fact]
        public void CultureOfTheFirstRunIsSavedAndUsedOnTheNext()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                using (var db = new LocalDatabase())
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    using (HeadlessApp app = db.Start())
                    {
                        Assert.Equal("de-DE", ((IModelExtenderApplication)app.Model).PreferredCulture);
                    }
                    Assert.Contains("de-DE", File.ReadAllText(Path.Combine(db.Folder, "Model.User.xafml")));

                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    using (HeadlessApp app = db.Start())
                    {
                        Assert.Equal("de-DE", app.FormattingCulture.Name);
                        Assert.Equal("1.234,50", 1234.5m.ToString("N2"));
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
