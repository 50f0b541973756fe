/*
 * Lists every project on the server as NPTradosProject objects in a non-persistent list view.
 * Activation hooks the object space's ObjectsGetting event and refreshes it. The handler then
 * fetches all projects in one request, with no paging, through the client from
 * HelpersGroupShare.GetGroupShareClient, and copies each project's fields into a new object.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using Sdl.Community.GroupShareKit;
using System.Threading.Tasks;
using Sdl.Community.GroupShareKit.Models.Response;
using NorneVio.Module.Helpers.Trados;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosProjectListController : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components;

        public NPTradosProjectListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosProject);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Only a non-persistent object space raises ObjectsGetting; with any other object
            // space this controller supplies no projects.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPTradosProjectListController_ObjectsGetting;
            }
            ObjectSpace.Refresh();
        }

        private void NPTradosProjectListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Without a client, the handler returns without supplying objects.
            var result = HelpersGroupShare.GetGroupShareClient();
            if (!result.Key)
            {
                return;
            }
            var groupShareClient = (GroupShareClient)result.Value;

            // The request runs on a pool thread, and the unwrapped task is waited on
            // synchronously, so the UI thread blocks until all projects arrive.
            var task = new TaskFactory().StartNew(() =>
            {
                return groupShareClient.Project.GetAllProjects();
            }).Unwrap();
            var awaiter = task.GetAwaiter();
            var response = awaiter.GetResult();
            var projects = new List<NPTradosProject>();
            // IDs number the projects from 1 in the order the server returns them, so a project's
            // ID can change between refreshes.
            var i = 1;
            foreach (var project in response.Items)
            {
                projects.Add(new NPTradosProject()
                {
                    Name = project.Name,
                    ID = i,
                    TargetLanguage = project.TargetLanguage,
                    SourceLanguage = project.SourceLanguage,
                    ProjectId = project.ProjectId,
                    ProjectDescription = project.ProjectDescription,
                    DueDate = project.DueDate,
                    CreatedAt = project.CreatedAt,
                    CustomerName = project.CustomerName
                });
                i += 1;
            }
            e.Objects = projects;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPTradosProjectListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Disposes the container created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
