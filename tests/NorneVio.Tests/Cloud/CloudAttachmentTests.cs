/*
 * Attachments kept in a cloud drive (InternalFileAttachment with the drive's id, its File named after
 * the drive): picked for a mail they are downloaded from their drive (HelpersFileSender); in the
 * attachment list Open and Save To are blocked while one is selected (FileAttachmentsController); and
 * "Download as zip" packs the selected stored files, leaving cloud ones out
 * (FileAttachmentDownloadZipController and its Windows side).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.Persistent.BaseImpl;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Cloud
{
    /// <summary>
    /// Builds InternalFileAttachment rows in a local database and runs them through three paths:
    /// mail-file loading, the Open and Save To state of the attachment list, and the zip download.
    /// Stored gives an attachment real file content. InCloud gives an attachment an empty FileData
    /// whose file name marks the drive, and puts the drive's id, name and path in the Dropbox-named
    /// fields, which serve all three drives. Attachments are committed in their own object space
    /// and found again later by Oid, either through the mail picks or in the list's object space.
    /// </summary>
    public class CloudAttachmentTests
    {
        /// <summary>
        /// Loads the UTF-8 bytes of text under the given name into a new FileData, so the
        /// attachment carries its content in the database.
        /// </summary>
        private static InternalFileAttachment Stored(IObjectSpace os, string name, string text)
        {
            InternalFileAttachment a = os.CreateObject<InternalFileAttachment>();
            a.File = os.CreateObject<FileData>();
            a.File.LoadFromStream(name, new MemoryStream(Encoding.UTF8.GetBytes(text)));
            return a;
        }

        /// <summary>
        /// Only the FileData's file name is set; in these tests the marker is dropbox, googledrive
        /// or onedrive and picks the drive the file is fetched from.
        /// </summary>
        private static InternalFileAttachment InCloud(IObjectSpace os, string marker, CloudItem file)
        {
            InternalFileAttachment a = os.CreateObject<InternalFileAttachment>();
            a.File = os.CreateObject<FileData>();
            a.File.FileName = marker;
            a.DropboxId = file.Id;
            a.DropboxFileName = file.Name;
            a.DropboxFilePath = file.PathLower;
            return a;
        }

        [Fact]
        public void AttachedCloudFilesAreDownloadedFromTheirDrives()
        {
            CloudService cloud = CloudDrives.Service;
            // One file per drive, each under a unique name so it cannot collide with files that
            // other tests put on the shared service.
            CloudItem dropbox = cloud.AddFile(CloudService.Dropbox, null, CloudDrives.Unique("a.txt"), Encoding.UTF8.GetBytes("from Dropbox"));
            CloudItem google = cloud.AddFile(CloudService.Google, null, CloudDrives.Unique("b.txt"), Encoding.UTF8.GetBytes("from Google Drive"), "text/plain");
            CloudItem onedrive = cloud.AddFile(CloudService.Microsoft, null, CloudDrives.Unique("c.txt"), Encoding.UTF8.GetBytes("from OneDrive"), "text/plain");
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // All three drives are connected so that the helper holds a token for each of
                // them.
                foreach (string action in new[] { "SettingsDropboxConnectAction", "SettingsGoogleDriveConnectAction", "SettingsOneDriveConnectAction" })
                    CloudDrives.Connect(app, action);
                var picks = new List<NPMailSenderFileSelectionFile>();
                using (IObjectSpace os = app.CreateObjectSpace(typeof(InternalFileAttachment)))
                {
                    var attachments = new[] { InCloud(os, "dropbox", dropbox), InCloud(os, "googledrive", google), InCloud(os, "onedrive", onedrive), Stored(os, "local.txt", "stored") };
                    os.CommitChanges();
                    // Each pick refers to its attachment by Oid only, and the helper loads the
                    // attachments itself.
                    picks.AddRange(attachments.Select(x => new NPMailSenderFileSelectionFile { FileAttachmentId = x.Oid }));
                }

                List<KeyValuePair<string, byte[]>> files = HelpersFileSender.GetFilesAsByteArrays(app, picks);

                // The order follows the picks; a cloud file is named after its drive file rather
                // than its marker, and the stored one keeps the name it was loaded under.
                Assert.Equal(new[] { dropbox.Name + "=from Dropbox", google.Name + "=from Google Drive", onedrive.Name + "=from OneDrive", "local.txt=stored" },
                    files.Select(x => x.Key + "=" + Encoding.UTF8.GetString(x.Value)));
            }
        }

        [Fact]
        public void OpenAndSaveToAreBlockedWhileADropboxFileIsSelected()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid cloudId, storedId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(InternalFileAttachment)))
                {
                    // No drive holds this id and nothing is connected, so the blocking depends
                    // only on the row being a cloud file.
                    cloudId = InCloud(os, "dropbox", new CloudItem { Id = "id:blocked", Name = "spec.docx" }).Oid;
                    storedId = Stored(os, "notes.txt", "notes").Oid;
                    os.CommitChanges();
                }
                Window list = app.ShowList<InternalFileAttachment>();
                var attachments = list.GetController<FileAttachmentController>();

                app.Select(list, list.View.ObjectSpace.GetObjectByKey<InternalFileAttachment>(cloudId));
                // Enabled is a list of named flags; selecting the cloud row adds a false flag
                // under the key Dropbox.
                Assert.False(attachments.OpenAction.Enabled["Dropbox"]);
                Assert.False(attachments.SaveToAction.Enabled["Dropbox"]);

                app.Select(list, list.View.ObjectSpace.GetObjectByKey<InternalFileAttachment>(storedId));
                // ResultValue is true only when no flag is false, so selecting the stored row has
                // removed or reset the Dropbox flag.
                Assert.True(attachments.OpenAction.Enabled.ResultValue);
                Assert.True(attachments.SaveToAction.Enabled.ResultValue);
            }
        }

        [Fact]
        public void DownloadAsZipSavesTheSelectedStoredFiles()
        {
            string zipPath = Path.Combine(Path.GetTempPath(), "nornevio-attachments-" + Guid.NewGuid().ToString("N") + ".zip");
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(InternalFileAttachment)))
                {
                    // Two stored files share the name a.txt and one cloud file is added, so the
                    // test covers both renaming and leaving out.
                    var attachments = new[] { Stored(os, "a.txt", "first"), Stored(os, "a.txt", "second"), InCloud(os, "dropbox", new CloudItem { Id = "id:zip", Name = "cloud.docx" }) };
                    os.CommitChanges();
                    ids = attachments.Select(x => x.Oid).ToArray();
                }
                Window list = app.ShowList<InternalFileAttachment>();
                app.Select(list, ids.Select(x => (object)list.View.ObjectSpace.GetObjectByKey<InternalFileAttachment>(x)).ToArray());
                // The save-file dialog is answered before the action runs, so the zip is written
                // to zipPath.
                app.AnswerFile(zipPath);
                app.Execute(list, "FileAttachmentDownloadZipAction");

                try
                {
                    using (ZipArchive zip = ZipFile.OpenRead(zipPath))
                    {
                        // There are only two entries: the cloud file is left out and the second
                        // a.txt becomes a (2).txt. Names and contents are sorted separately, so
                        // the test does not fix which text got the suffix.
                        Assert.Equal(new[] { "a (2).txt", "a.txt" }, zip.Entries.Select(x => x.FullName).OrderBy(x => x));
                        Assert.Equal(new[] { "first", "second" }, zip.Entries.Select(x => new StreamReader(x.Open()).ReadToEnd()).OrderBy(x => x));
                    }
                }
                finally
                {
                    File.Delete(zipPath);
                }
            }
        }
    }
}
