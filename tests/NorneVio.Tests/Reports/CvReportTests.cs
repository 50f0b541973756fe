/*
 * The CV reports, run from their stored records through the program's report storage as the report
 * list runs them: "CV1" prints the user's company name, details, work experience and education from
 * the CV collections of the user record.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.CV;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class CvReportTests
    {
        [Fact]
        public void Cv1PrintsTheUsersExperienceAndEducation()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // ReportsTestApp.Vendor supplies the user record. The company name asserted below
                // comes from it, not from anything set in this test.
                User user = ReportsTestApp.Vendor(os);
                user.PersonalDetails = "Based in Prague";
                UserWorkExperience work = os.CreateObject<UserWorkExperience>();
                // A CV row reaches the user's collections through User_Id alone, so it is the link
                // that makes the report print this row.
                work.User_Id = user;
                work.StartYear = 2012;
                work.FinishYear = 2020;
                work.Position = "Senior translator";
                work.Workplace = "Lingua CZ";
                UserEducation school = os.CreateObject<UserEducation>();
                school.User_Id = user;
                school.StartYear = 2006;
                school.FinishYear = 2011;
                school.Institution = "Charles University";
                school.Degree = "MA";
                school.SubjectArea = "Linguistics";
                os.CommitChanges();

                // No parameters are set. CV1 prints everything from the user record and its CV
                // collections.
                XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(ReportsTestApp.Report(os, "CV1"));
                string text;
                using (var pdf = new System.IO.MemoryStream())
                {
                    report.ExportToPdf(pdf);
                    text = ReportsTestApp.PdfText(pdf.ToArray());
                }

                Assert.Contains("Novak Translations", text);
                Assert.Contains("Based in Prague", text);
                // Work experience prints as "start - finish" followed by the position and
                // workplace joined by a comma.
                Assert.Matches(@"2012 - 2020\s+Senior translator, Lingua CZ", text);
                Assert.Matches(@"2006 - 2011\s+Charles University", text);
                // The education row prints the degree and subject area joined by a comma, apart
                // from the years and institution line.
                Assert.Contains("MA, Linguistics", text);
            }
        }
    }
}
