/*
 * Vendor's reports: "Generate vendor's reports" > "Files" on the contractor list (ContractorController)
 * asks for a period, then builds for each selected contractor the report "Contractors - List of jobs
 * with ratings" narrowed to that contractor and period, named after the contractor, and hands the
 * reports over when the period window closes; the Windows side writes each to "<name>.pdf" in the
 * folder the user picks, as the files step here does. "E-mail" asks for a message template as well and
 * makes a mail draft to each contractor with the report attached as a PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Spr;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class ContractorReportTests
    {
        /// <summary>The contractor controller with the files step of the Windows side, writing to a known folder.</summary>
        private sealed class FilesContractorController : ContractorController
        {
            public string Folder;

            public override void ContractorGenerateReport_GenerateFiles(List<XtraReport> reports)
            {
                foreach (XtraReport report in reports)
                {
                    report.ExportToPdf(Path.Combine(Folder, report.DisplayName + ".pdf"));
                }
            }
        }

        private static TranslationAssignment Assignment(IObjectSpace os, Contractor contractor, string job, DateTime date, int rating, decimal amount)
        {
            TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
            assignment.Contractor = contractor;
            assignment.JobName = job;
            assignment.Date = date;
            assignment.Rating = rating;
            assignment.AmountBase = amount;
            return assignment;
        }

        /// <summary>Anna with two assignments in March and one in January, Bob with one in March.</summary>
        private static Contractor Contractors(IObjectSpace os)
        {
            Contractor anna = os.CreateObject<Contractor>();
            anna.Name = "Anna";
            anna.LastName = "Berg";
            anna.Email = "anna.berg@vendors.example";
            Contractor bob = os.CreateObject<Contractor>();
            bob.Name = "Bob";
            bob.LastName = "Stone";
            Assignment(os, anna, "Supply contract", new DateTime(2024, 3, 4), 5, 160m);
            Assignment(os, anna, "Annual report", new DateTime(2024, 3, 20), 4, 240.5m);
            Assignment(os, anna, "Old brochure", new DateTime(2024, 1, 15), 3, 99m);
            Assignment(os, bob, "Website", new DateTime(2024, 3, 10), 2, 75m);
            os.CommitChanges();
            return anna;
        }

        /// <summary>Runs "Generate vendor's reports" for the contractor and accepts the period March 2024.</summary>
        private static void Generate(ReportsTestApp app, IObjectSpace os, ContractorController controller, Contractor contractor, string choice)
        {
            ListView list = app.CreateListView(os, typeof(Contractor), true);
            app.Show(list, controller);
            list.CurrentObject = contractor;
            ReportsTestApp.Run(controller, "ContractorGenerateReport", choice);
            var period = (DialogDatePeriod)app.Opened.CurrentObject;
            period.DateStart = new DateTime(2024, 3, 1);
            period.DateEnd = new DateTime(2024, 3, 31);
            app.Accept();
        }

        private static void AssertAnnasMarch(string text)
        {
            Assert.Contains("Contractors - List of jobs with ratings", text);
            Assert.Contains("Anna Berg", text);
            Assert.Contains("Supply contract", text);
            Assert.Contains("Annual report", text);
            Assert.Matches(@"Average rating / total\s+4.5\s+400.50", text);
            Assert.DoesNotContain("Old brochure", text);
            Assert.DoesNotContain("Website", text);
            Assert.DoesNotContain("Bob Stone", text);
        }

        [Fact]
        public void VendorsReportFilesListTheContractorsJobsOfThePeriod()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Contractor anna = Contractors(os);

                Generate(app, os, new FilesContractorController { Folder = app.Folder }, anna, "files");

                string file = Path.Combine(app.Folder, "Vendor report - " + anna.FullName + ".pdf");
                Assert.Equal(new[] { file }, Directory.GetFiles(app.Folder));
                AssertAnnasMarch(ReportsTestApp.PdfText(file));
            }
        }

        [Fact]
        public void VendorsReportMailDraftCarriesTheReport()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Contractor anna = Contractors(os);
                MessageTemplate template = os.CreateObject<MessageTemplate>();
                template.Name = "Monthly report";
                template.Subject = "Your jobs this month";
                os.CommitChanges();

                Generate(app, os, new ContractorController(), anna, "email");
                app.Opened.CurrentObject = ((ListView)app.Opened).ObjectSpace.GetObject(template);
                app.Accept();

                using (IObjectSpace check = app.CreateObjectSpace())
                {
                    MailSenderMessage draft = check.GetObjects<MailSenderMessage>().Single();
                    Assert.Equal("Your jobs this month", draft.Subject);
                    Assert.Equal("anna.berg@vendors.example", draft.MailMessageRecipientCollection.Single().Email);
                    InternalFileAttachment report = draft.InternalFileAttachmentCollection.Single();
                    Assert.Equal("Vendor report - " + anna.FullName + ".pdf", report.File.FileName);
                    AssertAnnasMarch(ReportsTestApp.PdfText(report.File.Content));
                }
            }
        }
    }
}
