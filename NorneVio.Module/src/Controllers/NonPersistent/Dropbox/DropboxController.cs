/*
 * Fills a non-persistent list view with the top-level entries of the user's Dropbox, using the
 * Dropbox.Api client. While the controller is active it handles ObjectsGetting on the object
 * space. The first call reads the stored token through HelpersDropbox, lists the root folder
 * synchronously and maps folders and files to NPDropboxFolder rows. Those rows are cached in a
 * field for later calls. With no token the view gets an empty list and no message is shown.
 */
using System;
using System.Collections.Generic;
using Dropbox.Api;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers.Dropbox;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using NorneVio.Module.Helpers;
namespace NorneVio.Module.Controllers.NonPersistent.Dropbox
{
    public class DropboxController : ViewController
    {
        /// <summary>
        /// Cached rows, returned unchanged for every request after the first, including the empty
        /// list made when no token is stored.
        /// </summary>
        List<NPDropboxFolder> list;
        private System.ComponentModel.IContainer components;
        public DropboxController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewType = ViewType.ListView;
            TargetObjectType = typeof(NPDropboxFolder);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                objectSpace.ObjectsGetting += DropboxController_ObjectsGetting;
            }
        }

        /// <summary>
        /// Unlike the Google Drive and OneDrive handlers, this one does not check e.ObjectType, so
        /// it answers a request for any type from this object space with the Dropbox rows.
        /// </summary>
        private void DropboxController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (list != null)
            {
                e.Objects = list;
                return;
            }

            list = new List<NPDropboxFolder>();
            string token = HelpersDropbox.GetDropboxToken(ObjectSpace);
            if (Helpers.Helpers.IsNullOrWhiteSpace(token))
            {
                e.Objects = list;
                return;
            }

            var client = new DropboxClient(token);
            // An empty path names the root folder in the Dropbox API, and recursive: false keeps
            // the listing to its direct children; mounted folders are included, deleted entries
            // are not.
            var resAsync = client.Files.ListFolderAsync(string.Empty, recursive: false, includeMediaInfo: false, includeDeleted: false, includeHasExplicitSharedMembers: false, includeMountedFolders: true);
            // Reading Result blocks the calling thread until the request completes, and a failed
            // request surfaces here as an AggregateException.
            var res = resAsync.Result;

            foreach (var item in res.Entries)
            {
                // Entries that are neither folder nor file are skipped. Folders get no size, and
                // both kinds keep the lowercased path that Dropbox returns in PathLower, with a
                // new GUID string as ID.
                if (item.IsFolder)
                {
                    NPDropboxFolder npFolder = ObjectSpace.CreateObject<NPDropboxFolder>();
                    npFolder.IsFolder = true;
                    npFolder.Name = item.AsFolder.Name;
                    npFolder.ID = Guid.NewGuid().ToString();
                    npFolder.DropboxId = item.AsFolder.Id;
                    npFolder.FullPath = item.PathLower;
                    list.Add(npFolder);
                }
                else if (item.IsFile)
                {
                    NPDropboxFolder npFolder = ObjectSpace.CreateObject<NPDropboxFolder>();
                    npFolder.IsFolder = false;
                    npFolder.Name = item.AsFile.Name;
                    npFolder.ID = Guid.NewGuid().ToString();
                    npFolder.DropboxId = item.AsFile.Id;
                    npFolder.FullPath = item.PathLower;
                    npFolder.Size = item.AsFile.Size;
                    list.Add(npFolder);
                }
            }
            e.Objects = list;

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            ObjectSpace.Refresh();
        }
        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                objectSpace.ObjectsGetting -= DropboxController_ObjectsGetting;
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
