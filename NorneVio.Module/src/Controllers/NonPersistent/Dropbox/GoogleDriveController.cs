/*
 * Supplies the rows of a non-persistent Google Drive list view by answering the object space's
 * ObjectsGetting request. The handler is attached on activation and removed on deactivation. The
 * first request for NPGoogleDriveItem fetches the "root" listing through HelpersGoogleDrive and
 * turns each entry into a folder row or a file row. The rows are kept in a field, so later
 * requests from this controller get the same objects. A null result is reported to the user as a
 * missing Google Drive connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.CloudDrives;
using DevExpress.ExpressApp;


namespace NorneVio.Module.Controllers.NonPersistent.Dropbox
{
    public class GoogleDriveController : ViewController
    {
        public GoogleDriveController()
        {
            TargetViewType = ViewType.ListView;
            TargetObjectType = typeof(NPGoogleDriveItem);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Only a NonPersistentObjectSpace raises ObjectsGetting, so with any other object
            // space this controller supplies no rows.
            if (ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                objectSpace.ObjectsGetting += GoogleDriveController_ObjectsGetting;
            }
        }

        /// <summary>
        /// Cached rows, assigned before the fetch; once set they are returned as they are for every
        /// later request from this controller, even if the fetch returned null and left the list
        /// empty.
        /// </summary>
        List<NPGoogleDriveItem> list;

        private void GoogleDriveController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(NPGoogleDriveItem))
            {
                if (list != null)
                {
                    e.Objects = list;
                    return;
                }

                list = new List<NPGoogleDriveItem>();
                List<GoogleDriveItem> res = HelpersGoogleDrive.GetGoogleDriveFiles("root");

                if (res == null)
                {
                    Helpers.Helpers.ShowMessage(Application, "You're not connected to Google Drive. Please open application Settings - Integrations, and connect to Google Drive", InformationType.Error);
                    return;
                }

                foreach (GoogleDriveItem f in res)
                {
                    // A mime type containing "folder" marks a folder row, which gets no size;
                    // every other item becomes a file row with its size. Each ID is a fresh GUID,
                    // so only GoogleDriveId ties a row to its drive item.
                    if (f.mimeType.Contains("folder"))
                    {
                        NPGoogleDriveItem ff = ObjectSpace.CreateObject<NPGoogleDriveItem>();
                        ff.ID = Guid.NewGuid();
                        ff.IsFolder = true;
                        ff.Name = f.name;
                        ff.GoogleDriveId = f.id;
                        list.Add(ff);
                    }
                    else
                    {
                        NPGoogleDriveItem ff = ObjectSpace.CreateObject<NPGoogleDriveItem>();
                        ff.ID = Guid.NewGuid();
                        ff.Name = f.name;
                        ff.GoogleDriveId = f.id;
                        ff.Size = f.size;
                        list.Add(ff);
                    }
                }

                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Reloads the object space once the list controls exist; any ObjectsGetting call this
            // causes is answered from the cached list if it is set.
            ObjectSpace.Refresh();
        }

        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                objectSpace.ObjectsGetting -= GoogleDriveController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
