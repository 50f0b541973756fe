/*
 * Error reports: an error the program handles goes to Program's CustomHandleException handler,
 * which passes the unexpected kinds to Helpers.ProcessException; that sends the report through
 * the Mailgun API of the MailgunApiUrl setting (the stand-in ErrorReportService). Expected kinds
 * (user-facing, validation, I/O, network, ...) are not reported.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.ExpressApp;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Start
{
    public class ErrorReportTests
    {
        private static ErrorReportService.MailgunMessage WaitForReport(ErrorReportService service, string text)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 10000)
            {
                ErrorReportService.MailgunMessage found = service.Messages.FirstOrDefault(x => (x.Field("text") ?? string.Empty).Contains(text));
                if (found != null)
                    return found;
                Thread.Sleep(50);
            }
            return null;
        }

        /// <summary>Hands the error to the application as the program's windows do, once the last report is two seconds old (Helpers.ProcessException drops reports closer than that).</summary>
        private static void Handle(HeadlessApp app, Exception error)
        {
            Thread.Sleep(2100);
            app.HandleException(error);
        }

        [Fact]
        public void UnexpectedErrorIsReportedToTheErrorReportService()
        {
            ErrorReportService service = StandIns.Host.Get<ErrorReportService>();
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Handle(app, new ApplicationException("Ledger total went negative " + Guid.NewGuid()));

                string text = app.Exceptions.Single().Message;
                ErrorReportService.MailgunMessage report = WaitForReport(service, text);
                Assert.NotNull(report);
                Assert.Equal("Exception " + DateTime.Now.ToString("yyyyMMdd") + " (ApplicationException)", report.Field("subject"));
                Assert.Equal("support@mailer.example", report.Field("to"));
            }
        }

        /// <summary>Expected kinds, alone or wrapped, are left to the message the user sees.</summary>
        [Theory]
        [InlineData(typeof(UserFriendlyException), false)]
        [InlineData(typeof(IOException), false)]
        [InlineData(typeof(InvalidOperationException), true)]
        public void ExpectedKindsAreNotReported(Type kind, bool wrapped)
        {
            ErrorReportService service = StandIns.Host.Get<ErrorReportService>();
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                string expected = "Expected " + Guid.NewGuid();
                var error = (Exception)Activator.CreateInstance(kind, expected);
                Handle(app, wrapped ? new Exception("Wrapper", error) : error);
                string marker = "Unexpected " + Guid.NewGuid();
                Handle(app, new ApplicationException(marker));

                Assert.NotNull(WaitForReport(service, marker));
                Thread.Sleep(200);
                Assert.DoesNotContain(service.Messages, x => (x.Field("text") ?? string.Empty).Contains(expected));
            }
        }
    }
}
