/*
 * Vendor portal, logged on as a user of the Vendor role linked to a contractor: the vendor's
 * assignment list (MainWindowController maps the list view id) shows only the contractor's own
 * assignments; partial and final delivery upload files and add notes to the selected assignment,
 * the final one also needs every checklist item confirmed and marks the assignment Delivered; the
 * profile change request (from "My professional info") and a saved supplier invoice end with their
 * confirmation messages. Each job notifies the staff (Admin).
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Security
{
    /// <summary>
    /// Checks the vendor portal signed on as "vera". PrepareVendor seeds the database that
    /// SecurityTestApp.Run starts with. OwnAssignment opens the assignment list, proves only the
    /// vendor's own assignment shows, and selects it for the delivery actions. Each test runs a
    /// portal action on a window, fills the object the popup or detail view holds, then accepts or
    /// saves. It then checks the assignment's state, app.Messages and
    /// SecurityTestApp.StaffNotifications.
    /// </summary>
    public class VendorPortalTests
    {
        internal static void PrepareVendor(LocalDatabase db)
        {
            SecurityTestApp.Prepare(db, os =>
            {
                Contractor vera = os.CreateObject<Contractor>();
                vera.Name = "Vera";
                // A second contractor gives the foreign assignment an owner other than the
                // vendor's, so the list has a row to hide.
                Contractor other = os.CreateObject<Contractor>();
                other.Name = "Other";
                // The tests expect this link to scope the vendor: only Vera's assignment is
                // listed, and the profile action opens Vera.
                SecurityTestApp.User(os, "vera", "Vendor").Contractor = vera;
                // TranslationAssignment.AfterConstruction does not call the base one that makes the
                // Guid key, and the XPO stand-in does not generate a [Key(true)] key on save.
                TranslationAssignment own = os.CreateObject<TranslationAssignment>();
                own.Id = System.Guid.NewGuid();
                own.Contractor = vera;
                // Sent is the starting status; the final delivery test checks it stays Sent after
                // a refused accept and then becomes Delivered.
                own.Status = ProjectAssignmentStatus.Sent;
                // Exactly one unconfirmed checklist item: the final delivery is refused until it
                // is completed, and the test finds it with Single().
                DocumentChecklistItem check = os.CreateObject<DocumentChecklistItem>();
                check.Contents = "Spell-checked";
                own.ChecklistItemCollection.Add(check);
                // It has the same status as the own assignment, so only the contractor tells the
                // two apart in the list.
                TranslationAssignment foreign = os.CreateObject<TranslationAssignment>();
                foreign.Id = System.Guid.NewGuid();
                foreign.Contractor = other;
                foreign.Status = ProjectAssignmentStatus.Sent;
            });
        }

        /// <summary>
        /// Returns the one assignment the vendor list shows and leaves it selected in list;
        /// Single() fails if the foreign assignment leaks in or the own one is missing.
        /// </summary>
        private static TranslationAssignment OwnAssignment(HeadlessApp app, out Window list)
        {
            list = app.ShowList<TranslationAssignment>();
            Assert.Equal("TranslationAssignment_ListView_Vendor", list.View.Id);
            TranslationAssignment own = ((ListView)list.View).CollectionSource.List.Cast<TranslationAssignment>().Single();
            Assert.Equal("Vera", own.Contractor.Name);
            // Selecting it makes it the assignment the delivery actions then act on.
            app.Select(list, own);
            return own;
        }

        [Fact]
        public void FinalDeliveryNeedsTheChecklistThenUploadsFilesAddsNotesAndMarksDelivered()
        {
            SecurityTestApp.Run(PrepareVendor, "vera", app =>
            {
                TranslationAssignment own = OwnAssignment(app, out Window list);
                Window popup = app.Execute(list, "VendorPortalDeliveryAction");
                var delivery = (NPAssignmentDelivery)popup.View.CurrentObject;
                delivery.File1 = new NPFileData { FileName = "done.docx", Content = new byte[] { 1, 2, 3 } };
                delivery.Notes = "Final version";

                // With the checklist item still open the accept throws; ThrowsAny takes any
                // exception type, and the status check shows nothing was delivered.
                Assert.ThrowsAny<System.Exception>(() => app.Accept());
                Assert.Equal(ProjectAssignmentStatus.Sent, own.Status);

                // Confirming the item on the popup's copy is enough: after the accept, the
                // assignment's own item is completed too.
                delivery.ChecklistItems.Single().Completed = true;
                app.Accept();

                Assert.Equal(ProjectAssignmentStatus.Delivered, own.Status);
                Assert.True(own.ChecklistItemCollection.Single().Completed);
                // EndsWith allows text ahead of the notes in NoteFromVendor.
                Assert.EndsWith("Final version", own.NoteFromVendor);
                Assert.Equal(new byte[] { 1, 2, 3 }, own.InternalFileAttachmentCollection.Single().File.Content);
                Assert.Contains("Your files has been successfully uploaded.", app.Messages);
                // No pending changes in the list's object space means the delivery was committed,
                // not just applied in memory.
                Assert.False(list.View.ObjectSpace.IsModified);
                Assert.Contains(SecurityTestApp.StaffNotifications(app), x => x.StartsWith("Vendor Vera partially or fully delivered"));
            });
        }

        [Fact]
        public void PartialDeliveryUploadsAndKeepsTheAssignmentInWork()
        {
            SecurityTestApp.Run(PrepareVendor, "vera", app =>
            {
                TranslationAssignment own = OwnAssignment(app, out Window list);
                // Same kind of popup as the final delivery, but it is accepted here without
                // confirming the checklist item.
                Window popup = app.Execute(list, "VendorPortalDeliveryPartialAction");
                var delivery = (NPAssignmentDelivery)popup.View.CurrentObject;
                delivery.File1 = new NPFileData { FileName = "part1.docx", Content = new byte[] { 7 } };
                delivery.Notes = "First half";
                app.Accept();

                Assert.Equal(ProjectAssignmentStatus.Sent, own.Status);
                Assert.Contains("First half", own.NoteFromVendor);
                Assert.Equal("part1.docx", own.InternalFileAttachmentCollection.Single().File.FileName);
                Assert.False(list.View.ObjectSpace.IsModified);
            });
        }

        [Fact]
        public void ProfileChangeRequestIsSentFromTheOwnContractor()
        {
            SecurityTestApp.Run(PrepareVendor, "vera", app =>
            {
                // Runs from the main window rather than the list; the detail view it opens must be
                // the vendor variant showing Vera.
                Window profile = app.Execute(app.MainWindow, "VendorPortalEditMyInfoAction");
                Assert.Equal("Contractor_DetailView_Vendor", profile.View.Id);
                Assert.Equal("Vera", ((Contractor)profile.View.CurrentObject).Name);
                // The popup holds a single string, the description that the staff notification
                // quotes after a new line.
                Window popup = app.Execute(profile, "VendorPortalRequestChanges");
                ((DialogOneString)popup.View.CurrentObject).StringValue = "New bank account";
                app.Accept();

                Assert.Contains("Your request has been sent. Thank you!", app.Messages);
                Assert.Contains(SecurityTestApp.StaffNotifications(app), x => x.Contains("Description of requested changes:" + System.Environment.NewLine + "New bank account"));
            });
        }

        [Fact]
        public void SavingASupplierInvoiceConfirmsIt()
        {
            SecurityTestApp.Run(PrepareVendor, "vera", app =>
            {
                Window detail = app.Execute(app.ShowList<InvoiceIn>(), "New");
                var invoice = (InvoiceIn)detail.View.CurrentObject;
                // GetObject brings the current user's contractor into the detail view's object
                // space, so the invoice refers to an object of its own space.
                invoice.Contractor = detail.View.ObjectSpace.GetObject(((PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser).Contractor);
                invoice.Number = "V-1";
                // Saving, not a popup accept, triggers the confirmation and the notification that
                // names the vendor and number.
                app.Execute(detail, "Save");

                Assert.Contains("Your invoice has been successfully created/updated.", app.Messages);
                Assert.Contains(SecurityTestApp.StaffNotifications(app), x => x.StartsWith("Vendor Vera registered an invoice nr. V-1"));
            });
        }
    }
}
