/*
 * Fills NPTradosRole list views with the roles defined on the translation server. Each time the
 * non-persistent object space raises ObjectsGetting for NPTradosRole, the handler gets a client
 * from HelpersGroupShare and fetches all roles synchronously. It wraps them in new NPTradosRole
 * objects numbered from 1. OnActivated hooks the handler and calls Refresh to force the first
 * load, and OnDeactivated unhooks it.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Layout;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.PivotChart;
using DevExpress.ExpressApp.PivotGrid;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Validation.ValidationResultsWindow;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.ClientServer;
using DevExpress.Utils;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.AuditTrail;
using DevExpress.ExpressApp.DC;
using System.Threading;
using System.Threading.Tasks;
using Sdl.Community.GroupShareKit;
using Sdl.Community.GroupShareKit.Auth;
using Sdl.Community.GroupShareKit.Helpers;
using Sdl.Community.GroupShareKit.Models.Response;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosRoleListController : ViewController<ListView>
    {
        public NPTradosRoleListController()
        {
            TargetObjectType = typeof(NPTradosRole);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            //Process the objects yourself: Add logic to the corresponding event handler events to load data from servers with properties marked with the NonPersistentAttribute.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPTradosRoleListController_ObjectsGetting;
            }

            // Refresh raises ObjectsGetting again now that the handler is attached. Exceptions,
            // including ones thrown by the role request, are swallowed so the view still opens.
            try
            {
                ObjectSpace.Refresh();
            }
            catch
            {
                //Sometimes we have currently an error, while server is being reset after applying different settings
            }
        }

        private void NPTradosRoleListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Requests for other types in the same object space are left to other handlers.
            if (e.ObjectType != typeof(NPTradosRole)) return;

            var clientResult = HelpersGroupShare.GetGroupShareClient();

            // When Key is false no client is available; e.Objects stays unset, so this handler
            // supplies no roles.
            if (!clientResult.Key)
            {
                return;
            }

            // Value holds the client typed as object, so it must be cast.
            var client = (GroupShareClient)clientResult.Value;

            // GetAllRoles is asynchronous. Starting it on the default thread-pool scheduler and
            // blocking on the result keeps its continuations off the UI synchronization context,
            // which would otherwise risk a deadlock. GetResult rethrows the original exception
            // rather than an AggregateException.
            var res = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default)
                .StartNew(() => client.Role.GetAllRoles()).Unwrap().GetAwaiter().GetResult();


            var roles = new List<NPTradosRole>();
            // ID is a running number in server order, so three roles get 1, 2 and 3 and the
            // numbers can change between loads; RoleId keeps the server's unique id as text.
            var i = 1;
            foreach (var role in res)
            {
                roles.Add(new NPTradosRole()
                {
                    Name = role.Name,
                    ID = i,
                    RoleId = role.UniqueId.ToString()
                });
                i ++;
            }

            // The list is built anew on every request, so each refresh yields new role objects.
            e.Objects = roles;
        }


        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            

            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPTradosRoleListController_ObjectsGetting;
            }

            base.OnDeactivated();
        }
    }
}
