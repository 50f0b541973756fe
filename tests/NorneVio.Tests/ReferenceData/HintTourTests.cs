/*
 * The guided hint tours of the job, invoice, payment and assignment forms: the first time such a
 * form is shown the tour starts by itself beside the first field; Next walks through the steps until
 * the tour ends, and the form doesn't start it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Win;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.ReferenceData
{
    public class HintTourTests
    {
        [Theory]
        [InlineData(typeof(Invoice), "Adorner\\Invoice", "Item01")]
        [InlineData(typeof(TranslationJob), "Adorner\\Job", "Item01")]
        [InlineData(typeof(Payment), "Adorner\\Payment", "Item01")]
        [InlineData(typeof(TranslationAssignment), "Adorner\\Asgn", "Item01")]
        public void TheTourStartsOnTheFirstFormAndWalksToItsEnd(Type type, string group, string firstKey)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(type);
                detail.View.CreateControls();

                AdornerPanel panel = OpenTour();
                Assert.NotNull(panel);
                var texts = new List<string> { panel.labelControl1.Text };
                Assert.Equal(CaptionHelper.GetLocalizedText(group, firstKey), texts[0]);
                while (OpenTour() != null && texts.Count < 30)
                {
                    panel.simpleButton2.PerformClick();
                    if (OpenTour() != null)
                        texts.Add(panel.labelControl1.Text);
                }
                Assert.Null(OpenTour());
                Assert.True(texts.Distinct().Count() > 3, string.Join(" | ", texts));

                Window again = app.ShowDetail(type);
                again.View.CreateControls();
                Assert.Null(OpenTour());
            }
        }

        /// <summary>The panel of the tour's flyout window while it is shown.</summary>
        private static AdornerPanel OpenTour()
        {
            Application.DoEvents();
            return Application.OpenForms.Cast<Form>().Where(x => x.Visible).SelectMany(x => x.Controls.OfType<AdornerPanel>()).FirstOrDefault();
        }
    }
}
