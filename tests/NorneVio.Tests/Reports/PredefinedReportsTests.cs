/*
 * The predefined reports: every database update (NorneVioModule's report updater) keeps one stored
 * record per report the module registers, leaves the user's choices on it (Disabled), and the
 * program's report storage (MyReportsStorage) loads each record as its report class.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using NorneVio.Module.BusinessObjects.Other;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class PredefinedReportsTests
    {
        [Fact]
        public void UpdatesKeepOneRecordPerReportThatLoadsAsItsClass()
        {
            using (var app = new ReportsTestApp())
            {
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    ReportsTestApp.Report(os, "Quote").Disabled = true;
                    os.CommitChanges();
                }

                app.UpdatePredefinedReports();

                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    var records = os.GetObjects<ReportDataV2Evvavo>();
                    Assert.Equal(27, records.Count);
                    Assert.Equal(27, records.Select(x => x.DisplayName).Distinct().Count());
                    Assert.True(ReportsTestApp.Report(os, "Quote").Disabled);
                    Assert.True(ReportsTestApp.Report(os, "Purchase order").IsInplaceReport);
                    Assert.False(ReportsTestApp.Report(os, "CV1").IsInplaceReport);
                    foreach (ReportDataV2Evvavo record in records)
                    {
                        Assert.Equal(record.PredefinedReportType, ReportDataProvider.ReportsStorage.LoadReport(record).GetType());
                    }
                }
            }
        }
    }
}
