/*
 * Licence state: the licence server (stand-in) grants nothing and Product Activation shows its refusal, so
 * LicenseHelper keeps the program unlicensed and the main window's title carries the demo text;
 * DemoController then holds the demo limits on every object space: at most 40 jobs, 15 invoices
 * and 15 quotes, and none of them may be deleted.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Win.Licensing;
using NorneVio.Tests.Harness;
using Sdl.Common.Licensing.Provider.Core;
using Xunit;

namespace NorneVio.Tests.Start
{
    /// <summary>
    /// Checks the unlicensed state. The title keeps the demo caption before and after a refused
    /// activation. DemoController's limits hold on object spaces the test creates: exactly the
    /// limit is allowed, one more is refused, and any delete is refused.
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void ActivationIsRefusedAndTheTitleShowsTheDemo()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The demo text is read from the localized captions, so the check holds in any UI
                // language.
                string demo = CaptionHelper.GetLocalizedText(@"Captions\other", "windowTitleDemo");
                Assert.EndsWith(demo, app.Caption);

                // Activation is refused; the checks below show the refusal reached the user and
                // changed neither the licence state nor the title.
                app.Execute(app.MainWindow, "MainWindowActivateAction");

                Assert.Contains(app.Messages, x => x.Contains("Unlicensed") && x.Contains("Activation refused"));
                Assert.Equal(LicenseStatus.NotLicensed, EvvaVoLicense.CurrentProductLicense.Status);
                Assert.False(LicenseHelper.LicenseInfo.IsLicensed);
                Assert.EndsWith(demo, app.Caption);
            }
        }

        [Theory]
        [InlineData(typeof(TranslationJob), 40, "Cannot create a job. Maximum allowed job count exceeded.")]
        [InlineData(typeof(Invoice), 15, "Cannot create an invoice. Maximum allowed invoice count exceeded.")]
        [InlineData(typeof(Quote), 15, "Cannot create a quote. Maximum allowed quote count exceeded.")]
        public void DemoAllowsUpToTheLimitAndNoDeleting(Type type, int limit, string refusal)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The limit is inclusive: for example 40 jobs commit together, and a 41st in the
                // next commit is refused.
                using (IObjectSpace os = app.CreateObjectSpace(type))
                {
                    for (int i = 0; i < limit; i++)
                        os.CreateObject(type);
                    os.CommitChanges();
                }

                using (IObjectSpace os = app.CreateObjectSpace(type))
                {
                    // One object past the limit; the commit throws a UserFriendlyException with
                    // the type's own refusal text.
                    os.CreateObject(type);
                    Assert.Equal(refusal, Assert.Throws<UserFriendlyException>(() => os.CommitChanges()).Message);
                }

                using (IObjectSpace os = app.CreateObjectSpace(type))
                {
                    // Deleting any existing object is refused with one message shared by jobs,
                    // quotes and invoices.
                    os.Delete(os.GetObjects(type).Cast<object>().First());
                    Assert.Equal("Cannot delete jobs, quotes and invoices in demo mode. Please refresh current view.",
                        Assert.Throws<UserFriendlyException>(() => os.CommitChanges()).Message);
                    // A fresh object space still counts exactly limit objects, so neither refused
                    // commit changed the stored data.
                    Assert.Equal(limit, app.CreateObjectSpace(type).GetObjects(type).Count);
                }
            }
        }
    }
}
