/*
 * Supplies the rows of a non-persistent OneDrive list view by handling ObjectsGetting on its
 * object space while the controller is active. The first request for NPOnedriveItem calls
 * HelpersOnedrive.GetOnedriveItems with an empty string. It maps each returned item to a folder or
 * file row and caches the list in a field, and later requests get that same list. A null result is
 * shown to the user as a missing OneDrive connection.
 */
using System;
using System.Collections.Generic;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.CloudDrives;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;


namespace NorneVio.Module.Controllers.NonPersistent.Dropbox
{
    public class OnedriveController : ViewController
    {
        public OnedriveController()
        {
            TargetViewType = ViewType.ListView;
            TargetObjectType = typeof(NPOnedriveItem);
        }

        /// <summary>
        /// Cached rows, created just after the fetch and before the null check, so a null fetch
        /// leaves an empty list that later requests receive.
        /// </summary>
        private List<NPOnedriveItem> res;

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                objectSpace.ObjectsGetting += OnedriveController_ObjectsGetting;
            }
        }

        private void OnedriveController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // The handler sees requests for every type in this object space and answers only the
            // NPOnedriveItem ones.
            if (e.ObjectType == typeof(NPOnedriveItem))
            {
                if (res != null)
                {
                    e.Objects = res;
                    return;
                }

                var items = HelpersOnedrive.GetOnedriveItems(string.Empty);
                res = new List<NPOnedriveItem>();
                if (items == null)
                {
                    Helpers.Helpers.ShowMessage(Application, "You're not connected to OneDrive. Please open application Settings - Integrations, and connect to OneDrive", InformationType.Error);
                    return;
                }
                foreach (OneDriveItem oneDriveItem in items)
                {
                    // An item with a non-null folder value becomes a folder row with no size; any
                    // other item becomes a file row with its size. IDs are new GUIDs on each
                    // build, while OnedriveId keeps the drive's own id.
                    if (oneDriveItem.folder != null)
                    {
                        NPOnedriveItem npOnedriveItem = ObjectSpace.CreateObject<NPOnedriveItem>();
                        npOnedriveItem.ID = Guid.NewGuid();
                        npOnedriveItem.IsFolder = true;
                        npOnedriveItem.Name = oneDriveItem.name;
                        npOnedriveItem.OnedriveId = oneDriveItem.id;
                        res.Add(npOnedriveItem);
                    }
                    else
                    {
                        NPOnedriveItem npOnedriveItem = ObjectSpace.CreateObject<NPOnedriveItem>();
                        npOnedriveItem.ID = Guid.NewGuid();
                        npOnedriveItem.Name = oneDriveItem.name;
                        npOnedriveItem.OnedriveId = oneDriveItem.id;
                        npOnedriveItem.Size = oneDriveItem.size;
                        res.Add(npOnedriveItem);
                    }
                }
                e.Objects = res;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Reloads the object space after the controls are built; the cached list answers any
            // ObjectsGetting call this triggers.
            ObjectSpace.Refresh();
        }

        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace objectSpace)
            {
                objectSpace.ObjectsGetting -= OnedriveController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
