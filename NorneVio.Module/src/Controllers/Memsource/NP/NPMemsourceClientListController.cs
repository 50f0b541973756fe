/*
 * Lists the service's clients one page at a time in a non-persistent list view and lets the user
 * create a new client. The constructor builds the create, previous-page and next-page actions, and
 * pageNumber and list are the state they share. Each action ends in LoadData, which fetches the
 * page for the current pageNumber into list and refreshes the object space. The refresh raises
 * ObjectsGetting, and the handler returns list for MemsourceClient requests. The handler is
 * subscribed in OnActivated and unsubscribed in OnDeactivated.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceClientListController : ViewController<ListView>
    {
        /// <summary>
        /// Page index passed to GetClients; it starts at 0 as the first page and is kept from going
        /// below 0.
        /// </summary>
        int pageNumber;
        List<MemsourceClient> list;

        private SimpleAction pagePrev;
        private SimpleAction pageNext;
        private SimpleAction createClient;

        private IContainer components;

        public NPMemsourceClientListController()
	    {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(MemsourceClient);
 
            // Starts empty so the handler has a list to return before the first load.
            list = new List<MemsourceClient>();

            //Create client
            createClient = new SimpleAction(this, "NPMemsourceClientListControllerCreateClient", PredefinedCategory.RecordActions);
            createClient.Caption = "Create a client";
            createClient.Execute += CreateClient_Execute;

            //Previous page
            pagePrev = new SimpleAction(this, "NPMemsourceClientListControllerPagePrev", PredefinedCategory.RecordActions);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            //Next page
            pageNext = new SimpleAction(this, "NPMemsourceClientListControllerPageNext", PredefinedCategory.RecordActions);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        //Create client in a popup
        private void CreateClient_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The new client gets its own object space, separate from the list view's
            // non-persistent one, so the popup edits it on its own.
            IObjectSpace os = Application.CreateObjectSpace(typeof(MemsourceClient));
            MemsourceClient client = os.CreateObject<MemsourceClient>();
            DetailView dv = Application.CreateDetailView(os, client);

            //Show view
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
            {
                // Runs when the popup is accepted; a client without a name is not sent to the
                // service, and no message is shown.
                if (client.name.IsNullOrWhiteSpace())
                {
                    return;
                }
                string newUid = HelpersMemsource.CreateClient(Application, os, client)?.id;
                // A null uid means creation failed, so no message is shown and the list is not
                // reloaded. On success, LoadData reloads the current page so the new client can
                // appear in it.
                if (newUid != null)
                {
                    Helpers.Helpers.ShowMessage(Application, "New client is created. You can now select it in the client list.", InformationType.Info);
                    //You have to refesh the form
                    LoadData();

                }
            });
        }

        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Has no upper bound; moving past the last page simply loads whatever GetClients
            // returns for that index.
            pageNumber++;
            LoadData();
        }
        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            pageNumber--;
            // Going back from page 0 gives -1, which is reset to 0 and returns with no reload;
            // going back from page 2 gives 1, and that page is loaded.
            if (pageNumber < 0)
            {
                pageNumber = 0;
                return;
            }
            LoadData();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            //Fill non-persistant object
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceClientListController_ObjectsGetting;
        }
        private void LoadData()
        {
            // Replaces the list with the fetched page rather than appending to it.
            list = HelpersMemsource.GetClients(ObjectSpace, pageNumber);
            // Refresh makes the non-persistent object space request its objects again, which
            // raises ObjectsGetting so the view shows the new list.
            ObjectSpace.Refresh();
        }
        private void NPMemsourceClientListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Requests for other object types are left untouched by this handler.
            if (e.ObjectType == typeof(MemsourceClient))
            {
                e.Objects = list;
            }
        }

        //Load data when the controller is showing
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Loads the current page once the view's controls exist, after OnActivated has already
            // attached the handler.
            LoadData();
        }
        protected override void OnDeactivated()
        {
            //Remove injection
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceClientListController_ObjectsGetting;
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
            this.components = new System.ComponentModel.Container();
        }
    }
}
