/*
 * Browsing a cloud drive as the file pickers show it: the drive's list (DropboxController,
 * GoogleDriveController, OnedriveController) shows the root folder in the tree editor
 * (TreeListEditorMy); expanding a folder's node lists that folder at the drive, and a file found there
 * downloads with the drive's helper.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraTreeList.Nodes;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using NorneVio.Module.Helpers.CloudDrives;
using NorneVio.Module.Helpers.Dropbox;
using NorneVio.Module.Win.Editors;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Tests.Cloud
{
    /// <summary>
    /// Adds folders and files to a drive of the CloudService instance, connects that drive in a
    /// headless application and opens its list, whose rows are the root items. Expand puts the list
    /// editor's TreeList on a real Form, appends a node for the folder row and expands it. The test
    /// then reads the folder row's Children, which the expand has filled from the drive. The
    /// remaining tests cover OneDrive listings over several pages, a OneDrive file removed from the
    /// drive, and a Google document exported on download.
    /// </summary>
    public class CloudBrowseTests
    {
        /// <summary>
        /// Six cases: each drive once with a first expand, and once with a node that was already
        /// expanded and collapsed.
        /// </summary>
        [Theory]
        [InlineData("SettingsDropboxConnectAction", false)]
        [InlineData("SettingsGoogleDriveConnectAction", false)]
        [InlineData("SettingsOneDriveConnectAction", false)]
        [InlineData("SettingsDropboxConnectAction", true)]
        [InlineData("SettingsGoogleDriveConnectAction", true)]
        [InlineData("SettingsOneDriveConnectAction", true)]
        public void ExpandingAFolderListsItsFilesWhichDownload(string connectActionId, bool expandedBefore)
        {
            string drive = CloudDrives.Drive(connectActionId);
            CloudItem folder = CloudDrives.Service.AddFolder(drive, null, CloudDrives.Unique("Projects"));
            // Once downloaded, this content is compared as ASCII text with Brief.
            CloudDrives.Service.AddFile(drive, folder, "brief.txt", new byte[] { 66, 114, 105, 101, 102 }, "text/plain");
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                CloudDrives.Connect(app, connectActionId);
                Window list = CloudDrives.ShowDrive(app, drive);
                var listView = (ListView)list.View;
                // The folder's unique name lets Single pick it out among root items that other
                // tests have added.
                object folderRow = CloudDrives.Rows(list).Single(x => CloudDrives.Name(x) == folder.Name);

                Form form = Expand(listView, folder.Name, folderRow, expandedBefore);

                var children = ((DevExpress.Persistent.Base.General.ITreeNode)folderRow).Children.Cast<object>().ToList();
                // Exactly one child is expected, even in the expandedBefore case where the node
                // was expanded twice.
                Assert.Equal(new[] { "brief.txt" }, children.Select(CloudDrives.Name));
                byte[] content;
                // Each drive has its own row type and download helper; a Dropbox file row is an
                // NPDropboxFolder, and its download takes the object space.
                if (children[0] is NPDropboxFolder dropboxFile)
                    content = HelpersDropbox.DropboxGetFile(listView.ObjectSpace, dropboxFile.DropboxId);
                else if (children[0] is NPGoogleDriveItem googleFile)
                    content = HelpersGoogleDrive.DownloadGoogleDriveFile(googleFile.GoogleDriveId).Stream.ToArray();
                else
                    content = HelpersOnedrive.DownloadOneDriveFile(((NPOnedriveItem)children[0]).OnedriveId).ToArray();
                Assert.Equal("Brief", System.Text.Encoding.ASCII.GetString(content));
                // Disposing the form also disposes the tree it holds.
                form.Dispose();
            }
        }

        /// <summary>The user expands the folder's node in the tree, on a form that holds the tree.</summary>
        static Form Expand(ListView listView, string name, object folderRow, bool expandedBefore)
        {
            // The tree comes from the editor that ShowDrive set up and gave controls to.
            var tree = ((TreeListEditorMy)listView.Editor).TreeList;
            var form = new Form();
            form.Controls.Add(tree);
            // Reading Handle makes WinForms create the tree's window handle now.
            IntPtr handle = tree.Handle;
            TreeListNode node = tree.AppendNode(new object[] { name }, null);
            // Tag carries the folder row, and that row's Children are what the caller reads after
            // the expand.
            node.Tag = folderRow;
            // HasChildren lets the node expand even though it has no child nodes yet.
            node.HasChildren = true;
            if (expandedBefore)
            {
                // It was expanded and collapsed once before: its files are listed once all the same.
                node.Expanded = true;
                node.Expanded = false;
            }
            // This is the expand the test checks; in the expandedBefore case it is the second one.
            node.Expanded = true;
            return form;
        }

        [Fact]
        public void ExpandingAOneDriveFolderListsAllItsFilesOverSeveralPages()
        {
            CloudItem folder = CloudDrives.Service.AddFolder(CloudService.Microsoft, null, CloudDrives.Unique("Archive"));
            // One name more than the page size, so the listing needs a second page; with a page
            // size of 10, for example, the names are scan1.pdf to scan11.pdf, ten on the first
            // page and one on the second.
            var names = Enumerable.Range(1, CloudService.OneDrivePageSize + 1).Select(i => "scan" + i + ".pdf").ToList();
            foreach (string name in names)
                CloudDrives.Service.AddFile(CloudService.Microsoft, folder, name, new byte[] { 1 });
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                CloudDrives.Connect(app, "SettingsOneDriveConnectAction");
                Window list = CloudDrives.ShowDrive(app, CloudService.Microsoft);
                object folderRow = CloudDrives.Rows(list).Single(x => CloudDrives.Name(x) == folder.Name);

                Form form = Expand((ListView)list.View, folder.Name, folderRow, false);

                var children = ((DevExpress.Persistent.Base.General.ITreeNode)folderRow).Children.Cast<object>();
                // Compared in order: every name, in the order the names were added.
                Assert.Equal(names, children.Select(CloudDrives.Name));
                form.Dispose();
            }
        }

        [Fact]
        public void AOneDriveFileGoneFromTheDriveDownloadsAsNothing()
        {
            CloudItem file = CloudDrives.Service.AddFile(CloudService.Microsoft, null, CloudDrives.Unique("old.txt"), new byte[] { 79, 108, 100 }, "text/plain");
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                CloudDrives.Connect(app, "SettingsOneDriveConnectAction");
                // The file was picked earlier and has since been deleted at the drive.
                lock (CloudDrives.Service.Items) CloudDrives.Service.Items.Remove(file);

                // The file was taken straight out of the service's item list, under a lock on that
                // list, so the id no longer resolves; the helper answers null instead of throwing.
                Assert.Null(HelpersOnedrive.DownloadOneDriveFile(file.Id));
            }
        }

        [Fact]
        public void AGoogleDocumentDownloadsAsItsOfficeExport()
        {
            byte[] docx = { 80, 75, 3, 4 };
            // A Google document type, which the download turns into an Office export.
            CloudItem doc = CloudDrives.Service.AddFile(CloudService.Google, null, CloudDrives.Unique("Report"), docx, "application/vnd.google-apps.document");
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                CloudDrives.Connect(app, "SettingsGoogleDriveConnectAction");

                GoogleDriveItemDownload download = HelpersGoogleDrive.DownloadGoogleDriveFile(doc.Id);

                // The export is named after the document with .docx added, and its bytes are the
                // content given to the service.
                Assert.Equal(doc.Name + ".docx", download.Name);
                Assert.Equal(docx, download.Stream.ToArray());
            }
        }
    }
}
