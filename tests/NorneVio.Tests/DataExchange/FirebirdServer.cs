/*
 * The Firebird server of the TO3000 import tests: Data/firebird_server.sh, Debian's Firebird 3 server
 * on 127.0.0.1:3050 with the SYSDBA / masterkey login the program's import uses, set up in a folder of
 * its own. One server serves every test class of the "Firebird server" collection and stops when they
 * are done.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

namespace NorneVio.Tests.DataExchange
{
    public sealed class FirebirdServer : IDisposable
    {
        public const int Port = 3050;

        private readonly Process process;

        /// <summary>The server's folder; the tests' databases go here too.</summary>
        public string Folder { get; }

        public FirebirdServer()
        {
            if (Listening())
                throw new InvalidOperationException("Another server already listens on 127.0.0.1:" + Port + ".");
            Folder = Path.Combine(Path.GetTempPath(), "nornevio-firebird-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            var start = new ProcessStartInfo("/bin/bash")
            {
                Arguments = "\"" + Path.Combine(DataFolder(), "firebird_server.sh") + "\" \"" + Folder + "\"",
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            process = Process.Start(start);
            var stopwatch = Stopwatch.StartNew();
            while (!Listening())
            {
                if (process.HasExited)
                    throw new InvalidOperationException("The Firebird server did not start: " + process.StandardError.ReadToEnd());
                if (stopwatch.Elapsed > TimeSpan.FromSeconds(20))
                    throw new TimeoutException("The Firebird server did not start listening on 127.0.0.1:" + Port + ".");
                Thread.Sleep(100);
            }
        }

        /// <summary>The folder of the files the TO3000 tests use (DataExchange/Data in the source tree).</summary>
        public static string DataFolder([CallerFilePath] string sourceFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sourceFile), "Data");
        }

        private static bool Listening()
        {
            using (var client = new TcpClient())
            {
                try
                {
                    client.Connect("127.0.0.1", Port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            finally
            {
                if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            }
        }
    }

    [CollectionDefinition("Firebird server")]
    public class FirebirdServerCollection : ICollectionFixture<FirebirdServer>
    {
    }
}
