/*
 * Error reports and ideas leave through Helpers.SendMessageViaMailgun: a POST to the Mailgun messages API
 * of the MailgunApiUrl setting (the stand-in ErrorReportService), which keeps what it receives.
 */
using System.IO;
using System.Linq;
using NorneVio.Module.Helpers;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Mail
{
    public class ErrorReportMailTests
    {
        [Fact]
        public void ReportReachesTheMailServiceWithItsTextCopyAndAttachment()
        {
            ErrorReportService service = StandIns.Host.Get<ErrorReportService>();
            string attachment = Path.Combine(SmtpServer.DataFolder(), "glossary.txt");

            bool sent = Helpers.SendMessageViaMailgun("Idea: mail merge", "Merge fields in subjects, please.", attachment, "eva@novak.example");

            Assert.True(sent);
            ErrorReportService.MailgunMessage report = service.Messages.Single(m => m.Field("subject") == "Idea: mail merge");
            Assert.Equal("mailer.example", report.Domain);
            Assert.Equal("api", report.ApiUser);
            Assert.Equal("postmaster@mailer.example", report.Field("from"));
            Assert.Equal("support@mailer.example", report.Field("to"));
            Assert.Equal("eva@novak.example", report.Field("cc"));
            Assert.Equal("Merge fields in subjects, please.", report.Field("text"));
            Assert.Equal(File.ReadAllBytes(attachment), report.Files["glossary.txt"]);
        }

        /// <summary>An HTML body goes as the html field; a blank copy address and a missing attachment file are left out.</summary>
        [Fact]
        public void HtmlReportWithoutCopyOrFileCarriesOnlyItsBody()
        {
            ErrorReportService service = StandIns.Host.Get<ErrorReportService>();

            bool sent = Helpers.SendMessageViaMailgun("Exception 20240301 (NullReferenceException)", "<b>trace</b>", "/no/such/file.log", " ", true);

            Assert.True(sent);
            ErrorReportService.MailgunMessage report = service.Messages.Single(m => m.Field("subject") == "Exception 20240301 (NullReferenceException)");
            Assert.Equal("<b>trace</b>", report.Field("html"));
            Assert.Null(report.Field("text"));
            Assert.Null(report.Field("cc"));
            Assert.Empty(report.Files);
        }
    }
}
