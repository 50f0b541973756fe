/*
 * Collects translation jobs that are about to be saved, then creates in-app notification records
 * for them after the save, in a separate object space. The Committing handler sorts the modified
 * jobs into two lists. One holds newly created jobs. The other holds existing jobs whose
 * statusChanged flag is set, kept only when the first User record enables status notifications.
 * The Committed handler reads those lists and chooses recipients among application users, always
 * leaving out the current user. It then creates one MyNotification per recipient, clears the job's
 * statusChanged flag and commits. Committing must rebuild both lists before Committed reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects;
using System.Web.UI.WebControls;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.Office.Utils;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Doc {
    /// <summary>
    /// Targets TranslationJob views and has no actions of its own; all its work happens in the view
    /// object space's commit events.
    /// </summary>
    public class TranslationJobNotificationsController : ViewController {
        /// <summary>
        /// Existing jobs whose statusChanged flag was set in this commit; replaced on every
        /// Committing.
        /// </summary>
        List<TranslationJob> sendNotificationsByStatus;
        /// <summary>
        /// Jobs that are new in this commit; replaced on every Committing.
        /// </summary>
        List<TranslationJob> sendNotificationsByNewEntity;

        public TranslationJobNotificationsController()
        {
            InitializeComponent();
            TargetObjectType = typeof(TranslationJob);
        }

        protected override void OnActivated() {
            base.OnActivated();

            // Leaves the commit events unhooked when there is no connection string or it mentions
            // cpSQLCEProvider, so no notifications are ever produced for such connections.
            if (Helpers.Helpers.IsNullOrWhiteSpace(Application.ConnectionString) || Application.ConnectionString.Contains("cpSQLCEProvider")) {
                return;
            }

            // Committing has to fire before Committed because it fills the lists that
            // SendNotifications reads.
            ObjectSpace.Committing += ObjectSpace_Committing;
            ObjectSpace.Committed += ObjectSpace_Committed;
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }

        void SendNotifications()
        {
            if (Application == null || Application.ObjectSpaceProvider == null)
            {
                return;
            }

            // A separate updating object space lets the notifications and the cleared flags be
            // committed on their own, after the view's commit has finished. Jobs from the view
            // must be fetched into it with GetObject.
            var os = Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);
            try
            {

            // The first User record holds the switches read below; without one, nothing is
            // created.
            var staff = os.GetObjects<User>().FirstOrDefault();
            if (staff == null)
            {
                return;
            }

            // All application users are loaded once and then filtered in memory for each job.
            var appUsersAll = os.GetObjects<PermissionPolicyUserEvvavo>().ToList();
            // Used only to leave the person who saved the change out of every recipient list.
            var currentUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;

            foreach (var newEntity in sendNotificationsByNewEntity)
            {
                // The job is re-read in this object space; a null result skips it.
                var job = os.GetObject<TranslationJob>(newEntity);
                if (job != null)
                {
                    var appUsersF = new List<PermissionPolicyUserEvvavo>();

                    if (job.ResponsiblePerson != null)
                    {
                        // Users linked to the job's responsible contractor, other than the current
                        // user.
                        var appUsers = appUsersAll.Where(x => x.Contractor == job.ResponsiblePerson && x.UserName != currentUser.UserName).ToList();

                        if (appUsers.Any())
                        {
                            appUsersF.AddRange(appUsers);
                        }
                    }

                    if (staff.NotificationsStaffCreatedJobs)
                    {

                        // When enabled, every user whose contractor is of type Contractor is added
                        // too. The UserName check stops a user who was already added as
                        // responsible person from being added a second time, so they get one
                        // notification, not two.
                        var appUsersStaff = appUsersAll.Where(x => x.Contractor != null && x.Contractor.ContractorType == ContractorType.Contractor && x.UserName != currentUser.UserName);

                        foreach (var appUser in appUsersStaff)
                        {
                            if (appUsersF.FirstOrDefault(x => x.UserName == appUser.UserName) == null)
                            {
                                appUsersF.Add(appUser);
                            }
                        }
                    }

                    if (appUsersF.Any())
                    {
                        foreach (var appUser in appUsersF)
                        {
                            // One notification per recipient, stamped with the current time and
                            // linked back to the job.
                            var n = os.CreateObject<MyNotification>();
                            n.LinkedObjectType = NotificationLinkedObjectType.TranslationJob;
                            n.TranslationJob = job;

                            n.AlarmTime = DateTime.Now;

                            string customerName = job.Customer == null ? "n/a" : job.Customer.Name;
                            n.NotificationMessage = "A new job nr. " + job.Number + " (customer: " + customerName + ") has been created by " + job.ModifiedBy + ". Current status is " + CaptionHelper.GetDisplayText(job.Status) + ".";
                            n.User = appUser;
                        }

                        // The flag is cleared, here and on the view's own copy, only when at least
                        // one notification was created.
                        job.statusChanged = false;
                        newEntity.statusChanged = false;
                    }
                }
            }

            // Status-change notices go only to the Contractor-type staff group. The responsible
            // person is not added here, and NotificationsStaffStatusJobs was already checked in
            // Committing.
            foreach (var newEntity in sendNotificationsByStatus)
            {
                var job = os.GetObject<TranslationJob>(newEntity);
                if (job != null)
                {
                    var appUsersF = new List<PermissionPolicyUserEvvavo>();

                    var appUsersStaff = appUsersAll.Where(x => x.Contractor != null && x.Contractor.ContractorType == ContractorType.Contractor && x.UserName != currentUser.UserName);

                    foreach (var appUser in appUsersStaff)
                    {
                        if (appUsersF.FirstOrDefault(x => x.UserName == appUser.UserName) == null)
                        {
                            appUsersF.Add(appUser);
                        }
                    }
                    
                    if (appUsersF.Any())
                    {
                        foreach (var appUser in appUsersF)
                        {
                            var n = os.CreateObject<MyNotification>();
                            n.LinkedObjectType = NotificationLinkedObjectType.TranslationJob;
                            n.TranslationJob = job;

                            n.AlarmTime = DateTime.Now;

                            string customerName = job.Customer == null ? "n/a" : job.Customer.Name;
                            n.NotificationMessage = "Status has been changed for a job nr. " + job.Number + " (customer: " + customerName + ") by " + job.ModifiedBy + ". Current status is " + CaptionHelper.GetDisplayText(job.Status) + ".";
                            n.User = appUser;
                        }

                        job.statusChanged = false;
                        newEntity.statusChanged = false;
                    }
                }
            }

            // Commits only if notifications or flag changes were made, then releases the object
            // space.
            if (os.IsModified)
            {
                os.CommitChanges();
            }
            }
            finally
            {
                os.Dispose();
            }
        }

        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            // Runs after the view's object space has saved, so the listed jobs can be fetched from
            // the new object space.
            SendNotifications();
        }

        void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            // New lists on every commit keep jobs from an earlier save from being notified again.
            sendNotificationsByStatus = new List<TranslationJob>();
            sendNotificationsByNewEntity = new List<TranslationJob>();

            // Without a User record both lists stay empty, so Committed creates nothing.
            var staff = ObjectSpace.GetObjects<User>().FirstOrDefault();
            if (staff == null) {
                return;
            }

            foreach (var entity in ObjectSpace.ModifiedObjects)
            {
                if (entity is TranslationJob)
                {
                    TranslationJob translationJob = (TranslationJob)entity;

                    // A new job is always listed, whatever its flag; whether staff are included is
                    // decided later by NotificationsStaffCreatedJobs.
                    if (ObjectSpace.IsNewObject(translationJob))
                    {
                        sendNotificationsByNewEntity.Add(translationJob);
                    }
                    else if (translationJob.statusChanged && staff.NotificationsStaffStatusJobs)
                    {
                        sendNotificationsByStatus.Add(translationJob);
                    }
                }
            }
        }

        protected override void OnDeactivated() {
            // Removing a handler that was never added, after the early return in OnActivated, is a
            // no-op for .NET events.
            ObjectSpace.Committing -= ObjectSpace_Committing;
            ObjectSpace.Committed -= ObjectSpace_Committed;
            base.OnDeactivated();
        }

        private System.ComponentModel.IContainer components;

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
