/*
 * The mail server of the mail tests: Data/smtp_server.py, Debian's aiosmtpd, on 127.0.0.1:18026 (the
 * port App.config gives the program's notification mail server). It keeps what it receives in a
 * Maildir folder, read back here as MimeKit messages. One server serves every test class of the
 * "Mail server" collection and stops when they are done.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using MimeKit;
using Xunit;

namespace NorneVio.Tests.Mail
{
    public sealed class SmtpServer : IDisposable
    {
        public const string Host = "127.0.0.1";
        public const int Port = 18026;

        /// <summary>The login of the mail account the tests send from.</summary>
        public const string Login = "translator@agency.example";
        public const string Password = "mail-secret";

        /// <summary>The login the program's notification mail uses (HelpersNotifications).</summary>
        public const string NotificationLogin = "notifications@notify.example";
        public const string NotificationPassword = "<SMTP_PASSWORD>";

        private readonly Process process;

        public string Folder { get; }

        public SmtpServer()
        {
            Folder = Path.Combine(Path.GetTempPath(), "nornevio-smtp-" + Guid.NewGuid().ToString("N"));
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            var start = new ProcessStartInfo(python)
            {
                Arguments = string.Join(" ", new[] { Path.Combine(DataFolder(), "smtp_server.py"), Port.ToString(), Folder,
                    Login + ":" + Password, NotificationLogin + ":" + NotificationPassword }.Select(a => "\"" + a + "\"")),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            process = Process.Start(start);
            string line = process.StandardOutput.ReadLine();
            if (line != "ready")
                throw new InvalidOperationException("The SMTP server did not start (is python3-aiosmtpd installed?)");
        }

        /// <summary>The folder of the files the mail tests use (Mail/Data in the source tree).</summary>
        public static string DataFolder([CallerFilePath] string sourceFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sourceFile), "Data");
        }

        /// <summary>Every message received so far.</summary>
        public List<MimeMessage> Received()
        {
            string folder = Path.Combine(Folder, "new");
            if (!Directory.Exists(folder)) return new List<MimeMessage>();
            return Directory.GetFiles(folder).OrderBy(f => File.GetLastWriteTimeUtc(f)).Select(f => MimeMessage.Load(f)).ToList();
        }

        /// <summary>The messages whose envelope named the address (To, Cc and Bcc alike).</summary>
        public List<MimeMessage> ReceivedFor(string address)
        {
            return Received().Where(m => (m.Headers["X-RcptTo"] ?? string.Empty).Split(',')
                .Any(a => string.Equals(a.Trim(), address, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.Close();
                if (!process.WaitForExit(5000)) process.Kill();
            }
            finally
            {
                if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            }
        }
    }

    [CollectionDefinition("Mail server")]
    public class MailServerCollection : ICollectionFixture<SmtpServer>
    {
    }
}
