/*
 * Program.Main itself, on a start that fails (network mode, no database server listening): it
 * empties the trace log beside the program once it is past 10,000,000 bytes and writes its start line
 * there, and when the start fails in network mode it turns network mode off, saves that and says so,
 * so that the next start uses the local database.
 */
using System.IO;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    public class ProgramMainTests
    {
        private static LocalDatabase UnreachableServer()
        {
            var db = new LocalDatabase();
            db.Settings.NetworkMode = true;
            db.Settings.NetworkDatabaseEngine = DatabaseEngine.PostgreSql;
            db.Settings.NetworkModeDatabaseServerName = "127.0.0.1;Port=18439";
            db.Settings.NetworkModeDatabaseServerUserName = "postgres";
            db.Settings.NetworkModeDatabaseServerUserPassword = "none";
            db.Settings.NetworkModeDatabaseName = "nornevio";
            return db;
        }

        [Fact]
        public void FailingNetworkStartTurnsNetworkModeOffAndSavesIt()
        {
            using (LocalDatabase db = UnreachableServer())
            {
                ModalDialogs dialogs = db.RunProgramMain();

                Assert.False(ProgramSettings.LoadProgramSettings().NetworkMode);
                Assert.StartsWith("Error during connection with database.", dialogs.Messages[0]);
            }
        }

        [Theory]
        [InlineData(10 * 1000 * 1000 + 1, true)]
        [InlineData(10 * 1000 * 1000, false)]
        public void StartEmptiesTheTraceLogPastTenMillionBytesAndWritesItsStartLine(int size, bool emptied)
        {
            string log = Path.Combine(NorneVio.Module.Helpers.Helpers.GetAppPath(), "evvavo.log");
            try
            {
                using (var stream = File.Create(log))
                    stream.SetLength(size);
                using (LocalDatabase db = UnreachableServer())
                    db.RunProgramMain();

                Assert.Equal(emptied, new FileInfo(log).Length < size);
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    reader.BaseStream.Position = emptied ? 0 : size;
                    Assert.Contains(" Started ", reader.ReadToEnd());
                }
            }
            finally
            {
                File.Delete(log);
            }
        }
    }
}
