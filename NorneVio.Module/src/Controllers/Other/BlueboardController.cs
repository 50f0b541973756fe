/*
 * Adds four list-view actions for stored BlueBoard records: marking and unmarking the selected
 * rows, downloading the whole rating board through ProzIntegration, and turning one entry into a
 * new Customer. Every handler resolves selected rows to BlueBoard objects in the same three ways.
 * Depending on its data access mode, the list may deliver real objects, instant-feedback records
 * or data-view records. Mark, unmark and fetch save through the view's own object space. Customer
 * creation works in a separate object space and only opens it in a detail view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Data.Filtering;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Other
{
    public class BlueboardController : ViewController
    {
        private System.ComponentModel.IContainer components = null;
        private SimpleAction BlueboardMarkAction;
        private SimpleAction BlueboardUnmarkAction;
        private SimpleAction BlueboardFetchDataAction;
        private SimpleAction BlueboardCreateCustomerAction;

        public BlueboardController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Sets Marked on every selected row that resolves to a BlueBoard. All of them are saved in
        /// one CommitChanges after the loop, and rows of any other type are skipped.
        /// </summary>
        private void BlueboardMarkAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (object obj in View.SelectedObjects)
            {
                Module.BusinessObjects.Other.BlueBoard item = null;
                if (obj is Module.BusinessObjects.Other.BlueBoard)
                {
                    item = (Module.BusinessObjects.Other.BlueBoard)obj;
                }
                else if (obj is XafInstantFeedbackRecord)
                {
                    // Instant-feedback rows carry only a key, so the object is loaded by that key
                    // into this object space.
                    item = this.ObjectSpace.GetObjectByKey<Module.BusinessObjects.Other.BlueBoard>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                }
                else if (obj is XafDataViewRecord)
                {
                    item = (Module.BusinessObjects.Other.BlueBoard)ObjectSpace.GetObject(obj);
                }
                if (item != null)
                {
                    item.Marked = true;
                }
            }
            ObjectSpace.CommitChanges();
        }

        private void BlueboardUnmarkAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (object obj in View.SelectedObjects)
            {
                Module.BusinessObjects.Other.BlueBoard item = null;
                if (obj is Module.BusinessObjects.Other.BlueBoard)
                {
                    item = (Module.BusinessObjects.Other.BlueBoard)obj;
                }
                else if (obj is XafInstantFeedbackRecord)
                {
                    item = this.ObjectSpace.GetObjectByKey<Module.BusinessObjects.Other.BlueBoard>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                }
                else if (obj is XafDataViewRecord)
                {
                    item = (Module.BusinessObjects.Other.BlueBoard)ObjectSpace.GetObject(obj);
                }
                if (item != null)
                {
                    item.Marked = false;
                }
            }
            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Requests the first page before the wait form is shown, so a failed download only shows
        /// the error and changes nothing.
        /// </summary>
        private void BlueboardFetchDataAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            Module.BusinessObjects.NonPersistent.BlueBoardRequestResult data = ProzIntegration.GetBlueBoardData(string.Empty, 1);
            if (data == null)
            {
                Helpers.Helpers.ShowMessage(this.Application, "Unable to download data. Please check if you're connected to ProZ.com", DevExpress.ExpressApp.InformationType.Error);
                return;
            }
            if (this.Application is DevExpress.ExpressApp.Win.WinApplication)
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm();
            }
            // Existing records are read once and matched in memory by ProzId, instead of querying
            // the database for each downloaded company.
            List<Module.BusinessObjects.Other.BlueBoard> curBlueBoard = ObjectSpace.GetObjects<Module.BusinessObjects.Other.BlueBoard>().ToList();
            int i = 1;
            // Pages are fetched in order starting at 1. The loop ends when a page has no next link
            // or when a request returns null. Example: with three pages, pages 1, 2 and 3 are
            // requested, and page 3, which has no next link, ends the loop.
            while (data != null)
            {
                if (this.Application is DevExpress.ExpressApp.Win.WinApplication)
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Page " + i);
                }
                foreach(Module.BusinessObjects.NonPersistent.BlueBoardSummary summary in data.data)
                {
                    Module.BusinessObjects.Other.BlueBoard item = curBlueBoard.FirstOrDefault(x => x.ProzId == summary.id);
                    if(item == null)
                    {
                        // Unknown ids become new records, with the current time stored as
                        // DateAdded.
                        item = ObjectSpace.CreateObject<Module.BusinessObjects.Other.BlueBoard>();
                        item.DateAdded = DateTime.Now;
                        item.Name = summary.name;
                        item.Country = summary.country;
                        item.LwaOverall = summary.overall_lwa_avg;
                        item.LWAEntries = summary.overall_lwa_num_entries;
                        item.LWA12Months = summary._12mo_lwa_avg;
                        item.LWAEntries12 = summary._12mo_lwa_num_entries;
                        item.Url = summary.web_url;
                        item.ProzId = summary.id;
                    }
                    else if(item.LwaOverall != summary.overall_lwa_avg || item.LWA12Months != summary._12mo_lwa_avg || item.LWAEntries != summary.overall_lwa_num_entries || item.LWAEntries12 != summary._12mo_lwa_num_entries)
                    {
                        // An existing entry counts as changed only when one of its four rating
                        // figures differs from the download. Name and country differences are not
                        // checked, and only the rating figures, update time and link are written.
                        item.LwaOverall = summary.overall_lwa_avg;
                        item.LWAEntries = summary.overall_lwa_num_entries;
                        item.LWA12Months = summary._12mo_lwa_avg;
                        item.LWAEntries12 = summary._12mo_lwa_num_entries;
                        item.DateUpdate = DateTime.Now;
                        item.Url = summary.web_url;
                    }
                }
                if (data._links.next == null || Helpers.Helpers.IsNullOrWhiteSpace(data._links.next.href))
                {
                    break;
                }
                i++;
                data = ProzIntegration.GetBlueBoardData(string.Empty, i);
            }
            // All pages are saved in a single commit, so pages read before a request returned null
            // are still saved. The fetch time is then stored under the BlueBoardLastFetch setting.
            ObjectSpace.CommitChanges();
            Module.BusinessObjects.Other.AppSetting.SaveDateValue("BlueBoardLastFetch", DateTime.Now);
            if (this.Application is DevExpress.ExpressApp.Win.WinApplication)
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
            }
            ObjectSpace.Refresh();
        }

        /// <summary>
        /// Builds an unsaved Customer from the full board entry of the single selected row and
        /// opens it in a detail view. Nothing is committed here, so the customer exists only if the
        /// user saves that view.
        /// </summary>
        private void BlueboardCreateCustomerAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            Module.BusinessObjects.Other.BlueBoard item = null;
            if (View.SelectedObjects.Count != 1)
            {
                return;
            }
            if (View.SelectedObjects[0] is Module.BusinessObjects.Other.BlueBoard)
            {
                item = (Module.BusinessObjects.Other.BlueBoard)View.SelectedObjects[0];
            }
            else if (View.SelectedObjects[0] is XafInstantFeedbackRecord)
            {
                item = this.ObjectSpace.GetObjectByKey<Module.BusinessObjects.Other.BlueBoard>(((XafInstantFeedbackRecord)View.SelectedObjects[0]).ObjectKeyValue);
            }
            else if (View.SelectedObjects[0] is XafDataViewRecord)
            {
                item = (Module.BusinessObjects.Other.BlueBoard)ObjectSpace.GetObject(View.SelectedObjects[0]);
            }
            if (item == null)
            {
                return;
            }
            // A separate object space keeps the new customer and employee apart from the list's
            // object space.
            IObjectSpace os = Application.CreateObjectSpace();
            Module.BusinessObjects.NonPersistent.BlueBoardEntryFullResponse data = ProzIntegration.GetBlueBoardDataFull(item.ProzId);
            // A failed full download ends the action silently, with no message.
            if(data == null)
            {
                os.Dispose();
                return;
            }
            Module.BusinessObjects.Spr.Customer c = os.CreateObject<Module.BusinessObjects.Spr.Customer>();
            c.Name = data.data.summary.name;
            // NameShort takes the first six characters of the name, and Code takes the first three
            // of NameShort, each cut to the available length. Example: "Acme Translations" gives
            // NameShort "Acme T" and Code "Acm", while "AB" gives "AB" for both.
            int l = 6;
            if (c.Name.Length < 6)
            {
                l = c.Name.Length;
            }
            c.NameShort = c.Name.Substring(0, l);
            l = 3;
            if (c.NameShort.Length < 3)
            {
                l = c.NameShort.Length;
            }
            c.Code = c.NameShort.Substring(0, l);
            if (!Helpers.Helpers.IsNullOrWhiteSpace(data.data.summary.country))
            {
                // The country is matched by exact name against Country records; when none matches,
                // CountryRef stays null.
                c.CountryRef = os.GetObjects<Module.BusinessObjects.Spr.Country>().FirstOrDefault(x => x.Name == data.data.summary.country);
            }
            c.BlueBoardId = data.data.summary.id;
            // When contact details are present, they become one Employee added to the customer,
            // with the contact name stored as FirstName; the contact address becomes the
            // customer's address.
            if (data.data.contact != null)
            {
                Module.BusinessObjects.Spr.Employee emp = os.CreateObject<Module.BusinessObjects.Spr.Employee>();
                emp.FirstName = data.data.contact.name;
                emp.Phone = data.data.contact.phone;
                c.EmployeeCollection.Add(emp);

                c.Address = data.data.contact.address;
            }
            DetailView nextView = Application.CreateDetailView(os, c);
            e.ShowViewParameters.CreatedView = nextView;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the four actions. Mark and unmark need at least one selected row and
        /// create customer needs exactly one. The controller applies only to BlueBoard list views.
        /// </summary>
        private void InitializeComponent()
        {
            this.BlueboardMarkAction = new SimpleAction();
            this.BlueboardUnmarkAction = new SimpleAction();
            this.BlueboardFetchDataAction = new SimpleAction();
            this.BlueboardCreateCustomerAction = new SimpleAction();
            // 
            // BlueboardMarkAction
            // 
            this.BlueboardMarkAction.Caption = "Mark selected rows";
            this.BlueboardMarkAction.Category = "Edit";
            this.BlueboardMarkAction.ConfirmationMessage = null;
            this.BlueboardMarkAction.Id = "BlueboardMarkAction";
            this.BlueboardMarkAction.ImageName = "State_Validation_Valid";
            this.BlueboardMarkAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            this.BlueboardMarkAction.ToolTip = "Set selected rows as marked";
            this.BlueboardMarkAction.Execute += new SimpleActionExecuteEventHandler(this.BlueboardMarkAction_Execute);
            // 
            // BlueboardUnmarkAction
            // 
            this.BlueboardUnmarkAction.Caption = "Remove mark from the selected rows";
            this.BlueboardUnmarkAction.Category = "Edit";
            this.BlueboardUnmarkAction.ConfirmationMessage = null;
            this.BlueboardUnmarkAction.Id = "BlueboardUnmarkAction";
            this.BlueboardUnmarkAction.ImageName = "State_Validation_Skipped";
            this.BlueboardUnmarkAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            this.BlueboardUnmarkAction.ToolTip = "Set selected rows as un-marked";
            this.BlueboardUnmarkAction.Execute += new SimpleActionExecuteEventHandler(this.BlueboardUnmarkAction_Execute);
            // 
            // BlueboardFetchDataAction
            // 
            this.BlueboardFetchDataAction.Caption = "Fetch data";
            this.BlueboardFetchDataAction.Category = "Edit";
            this.BlueboardFetchDataAction.ConfirmationMessage = null;
            this.BlueboardFetchDataAction.Id = "BlueboardFetchDataAction";
            this.BlueboardFetchDataAction.ImageName = "other.download";
            this.BlueboardFetchDataAction.ToolTip = "Download data from the Blue Board. Allows to add missing companies and updated existing ones. Caution: may take up to 10 minutes!";
            this.BlueboardFetchDataAction.Execute += new SimpleActionExecuteEventHandler(this.BlueboardFetchDataAction_Execute);
            // 
            // BlueboardCreateCustomerAction
            // 
            this.BlueboardCreateCustomerAction.Caption = "Create customer";
            this.BlueboardCreateCustomerAction.Category = "Edit";
            this.BlueboardCreateCustomerAction.ConfirmationMessage = null;
            this.BlueboardCreateCustomerAction.Id = "BlueboardCreateCustomerAction";
            this.BlueboardCreateCustomerAction.ImageName = "BO_Customer";
            this.BlueboardCreateCustomerAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.BlueboardCreateCustomerAction.ToolTip = null;
            this.BlueboardCreateCustomerAction.Execute += new SimpleActionExecuteEventHandler(this.BlueboardCreateCustomerAction_Execute);
            // 
            // BlueboardController
            // 
            this.Actions.Add(this.BlueboardMarkAction);
            this.Actions.Add(this.BlueboardUnmarkAction);
            this.Actions.Add(this.BlueboardFetchDataAction);
            this.Actions.Add(this.BlueboardCreateCustomerAction);
            this.TargetObjectType = typeof(Module.BusinessObjects.Other.BlueBoard);
            this.TargetViewType = ViewType.ListView;
            this.TypeOfView = typeof(ListView);
        }
    }
}
