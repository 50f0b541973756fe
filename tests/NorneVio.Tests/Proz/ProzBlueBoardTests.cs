/*
 * The ProZ.com Blue Board: a customer is linked to an outsourcer found by the search and shows its
 * ratings; the user's feedback is left, edited and withdrawn from the customer; the contact data is
 * copied into the customer; the whole board is fetched into the local list and a customer made from
 * one of its records.
 */
using System;
using System.Linq;
using System.Threading;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.NonPersistent.BlueBoard;
using NorneVio.Module.Controllers.Other;
using NorneVio.Module.Controllers.Spr;
using StandInServers;
using Xunit;
using BlueBoard = NorneVio.Module.BusinessObjects.Other.BlueBoard;

namespace NorneVio.Tests.Proz
{
    /// <summary>
    /// The ratings load asynchronously, so each test waits for them with WaitFor. IDisposable lets
    /// each test instance put back the synchronization context its constructor replaced, since
    /// xUnit creates one instance per test.
    /// </summary>
    public class ProzBlueBoardTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so this holds the context that
        /// was current before the test's own context is set.
        /// </summary>
        private readonly SynchronizationContext before = SynchronizationContext.Current;

        public ProzBlueBoardTests()
        {
            // The customer's ratings arrive on the thread of the view (the UI thread in the program).
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        }

        public void Dispose()
        {
            // Putting the previous context back keeps later tests on the same thread from running
            // with this plain SynchronizationContext.
            SynchronizationContext.SetSynchronizationContext(before);
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms, about five seconds. The final Assert then fails the test
        /// if the condition never turned true, instead of letting it pass silently.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }

        /// <summary>A customer linked to the outsourcer, shown in its detail view with the Blue Board controller.</summary>
        private static CustomerBlueboardController ShowLinkedCustomer(ProzTestApp app, ProzOutsourcer outsourcer, out Customer customer)
        {
            // This object space is not disposed here, because the detail view handed back to the
            // caller keeps using it.
            IObjectSpace os = app.CreateObjectSpace();
            customer = os.CreateObject<Customer>();
            customer.Name = "Customer";
            customer.BlueBoardId = outsourcer.Id;
            os.CommitChanges();
            // An out parameter cannot be used inside a lambda, so the customer is copied into a
            // local that the WaitFor condition captures.
            Customer shown = customer;
            var controller = app.Show(new CustomerBlueboardController(), app.CreateDetailView(os, customer, true));
            // Waiting until both the entry list and LWARecords match the outsourcer's entry count
            // means later steps start with all ratings loaded.
            WaitFor(() => shown.BlueBoardEntries != null && shown.BlueBoardEntries.Count == outsourcer.Entries.Count && shown.LWARecords == outsourcer.Entries.Count);
            return controller;
        }

        [Fact]
        public void ACustomerIsLinkedToTheOutsourcerTheSearchFindsAndShowsItsRatings()
        {
            using (var app = new ProzTestApp(typeof(NPBlueBoardSearchController)))
            {
                ProzOutsourcer words = app.Proz.Outsourcers.Single(x => x.Name == "Words Ltd");
                IObjectSpace os = app.CreateObjectSpace();
                Customer customer = os.CreateObject<Customer>();
                customer.Name = "Words";
                os.CommitChanges();
                var controller = app.Show(new CustomerBlueboardController(), app.CreateDetailView(os, customer, true));

                ProzTestApp.Run(controller, "CustomerBlueboardLinkAction");
                var search = (NPBlueBoardSearch)app.Popup.View.CurrentObject;
                search.SearchString = "words";
                // The search is run through the controller of the popup's own frame, which fills
                // BlueBoardSummaryCollection on the search object.
                ProzTestApp.Run(app.Popup.GetController<NPBlueBoardSearchController>(), "BlueBoardSearchDoSearchAction");
                BlueBoardSummary found = search.BlueBoardSummaryCollection.Single();
                Assert.Equal("Words Ltd", found.name);
                Assert.Equal(4f, found.overall_lwa_avg);
                var results = (ListPropertyEditor)((DetailView)app.Popup.View).FindItem("BlueBoardSummaryCollection");
                // The hit must be made current in the nested list view, because accepting the
                // popup links the customer to the current summary.
                results.ListView.CurrentObject = found;
                app.AcceptPopup();

                Assert.Equal(words.Id, customer.BlueBoardId);
                // BlueBoardId is set when the popup closes, but the ratings arrive later, so the
                // test waits for them before checking the averages.
                WaitFor(() => customer.LWARecords == 1);
                Assert.Equal(4m, customer.LWAOverall);
                Assert.Equal("Pays on time.", customer.BlueBoardEntries.Single().comment);
                // The Words Ltd entry was not left by the signed-in account, so the feedback flag
                // stays false.
                Assert.False(customer.BlueBoardFeedbackLeft);
            }
        }

        [Fact]
        public void FeedbackIsLeftEditedAndWithdrawnFromTheCustomer()
        {
            using (var app = new ProzTestApp(typeof(BlueBoardEntryEditController)))
            {
                ProzOutsourcer lingua = app.Proz.Outsourcers.Single(x => x.Name == "Lingua Berlin GmbH");
                Customer customer;
                var controller = ShowLinkedCustomer(app, lingua, out customer);

                ProzTestApp.Run(controller, "CustomerBlueboardAddEditFeedbackAction");
                var entry = (BlueBoardEntry)app.Popup.View.CurrentObject;
                entry.lwa = 5;
                entry.comment = "Clear instructions.";
                entry.did_work_for = true;
                app.AcceptPopup();

                // The new entry is stored under the outsourcer and credited to the signed-in
                // account's uuid.
                JObject stored = lingua.Entries.Single();
                Assert.Equal(5, (int)stored["lwa"]);
                Assert.Equal("Clear instructions.", (string)stored["comment"]);
                Assert.Equal(app.Proz.SignInUuid, (string)stored["user"]["uuid"]);
                Assert.True(customer.BlueBoardFeedbackLeft);

                ProzTestApp.Run(controller, "CustomerBlueboardRefreshFeedbackAction");
                // Refreshing reloads the entries, so the next add/edit finds the user's entry and
                // opens it as an edit, with op "request_edit", instead of as a new entry.
                WaitFor(() => customer.BlueBoardEntries.Count == 1);
                ProzTestApp.Run(controller, "CustomerBlueboardAddEditFeedbackAction");
                entry = (BlueBoardEntry)app.Popup.View.CurrentObject;
                Assert.Equal("request_edit", entry.op);
                entry.lwa = 3;
                app.AcceptPopup();
                Assert.Equal(3, (int)lingua.Entries.Single()["lwa"]);

                ProzTestApp.Run(controller, "CustomerBlueboardRefreshFeedbackAction");
                // The wait also checks that lwa is 3, so the edited value is loaded before the
                // delete starts.
                WaitFor(() => customer.BlueBoardEntries.Count == 1 && customer.BlueBoardEntries[0].lwa == 3);
                string reason = null;
                // WhenPopup registers a handler for the next dialog the delete action opens. The
                // handler reads the prefilled reason and then accepts the dialog.
                app.WhenPopup(dialog =>
                {
                    reason = ((DialogOneString)dialog.View.CurrentObject).StringValue;
                    app.AcceptPopup();
                });
                ProzTestApp.Run(controller, "CustomerBlueBoardDeleteAction");
                Assert.Equal("Added by mistake", reason);
                Assert.Empty(lingua.Entries);
            }
        }

        [Fact]
        public void FeedbackProzComRefusesKeepsTheDialogOpenWithTheReason()
        {
            using (var app = new ProzTestApp(typeof(BlueBoardEntryEditController)))
            {
                ProzOutsourcer lingua = app.Proz.Outsourcers.Single(x => x.Name == "Lingua Berlin GmbH");
                Customer customer;
                var controller = ShowLinkedCustomer(app, lingua, out customer);

                ProzTestApp.Run(controller, "CustomerBlueboardAddEditFeedbackAction");
                Window dialog = app.Popup;
                ((BlueBoardEntry)dialog.View.CurrentObject).comment = "No rating given.";
                // No lwa was set, so ProZ.com refuses the entry and this Accept must not close the
                // dialog.
                app.AcceptPopup();

                Assert.Empty(lingua.Entries);
                Assert.False(customer.BlueBoardFeedbackLeft);
                // The dialog stays undisposed, so the user can correct the entry. The message must
                // include the reason ProZ.com gave.
                Assert.False(dialog.IsDisposed);
                Assert.Contains(app.Messages, x => x.Contains("lwa: the likelihood of working again must be between 1 and 5."));
            }
        }

        [Fact]
        public void TheOutsourcersContactDataIsCopiedIntoTheCustomer()
        {
            using (var app = new ProzTestApp())
            {
                ProzOutsourcer lingua = app.Proz.Outsourcers.Single(x => x.Name == "Lingua Berlin GmbH");
                Customer customer;
                var controller = ShowLinkedCustomer(app, lingua, out customer);

                ProzTestApp.Run(controller, "CustomerBlueBoardTransferDataAction");

                Assert.Equal("Lingua Berlin GmbH", customer.Name);
                // The outsourcer's address lines are joined with Environment.NewLine, in street,
                // town, country order.
                Assert.Equal("Friedrichstr. 10" + Environment.NewLine + "10117 Berlin" + Environment.NewLine + "Germany", customer.Address);
                Assert.Equal("http://lingua-berlin.example", customer.WebPortal);
            }
        }

        [Fact]
        public void TheBoardIsFetchedPageByPageAndACustomerMadeFromARecord()
        {
            using (var app = new ProzTestApp())
            {
                // With a page size of 2, the three outsourcers take two pages, so seeing all three
                // names proves the second page was read.
                app.Proz.PageSize = 2;
                ProzOutsourcer words = app.Proz.Outsourcers.Single(x => x.Name == "Words Ltd");
                words.Contact["contact_name"] = "Jane Smith";
                words.Contact["phone"] = "+44 113 000";
                IObjectSpace os = app.CreateObjectSpace();
                ListView list = app.CreateListView(os, typeof(BlueBoard), true);
                var controller = app.Show(new BlueboardController(), list);

                ProzTestApp.Run(controller, "BlueboardFetchDataAction");

                var board = os.GetObjects<BlueBoard>().OrderBy(x => x.Name).ToList();
                Assert.Equal(new[] { "Lingua Berlin GmbH", "Traduction Lyon SARL", "Words Ltd" }, board.Select(x => x.Name));
                // After sorting by name, index 2 is Words Ltd, the outsourcer whose ratings
                // average 4.
                Assert.Equal(4f, board[2].LwaOverall);
                Assert.Equal(words.Id, board[2].ProzId);

                list.CurrentObject = board[2];
                ProzTestApp.Run(controller, "BlueboardCreateCustomerAction");
                var customer = (Customer)app.Popup.View.CurrentObject;
                Assert.Equal("Words Ltd", customer.Name);
                // The expected NameShort and Code are the first six and first three characters of
                // "Words Ltd".
                Assert.Equal("Words ", customer.NameShort);
                Assert.Equal("Wor", customer.Code);
                Assert.Equal(words.Id, customer.BlueBoardId);
                Assert.Equal("1 High Street", customer.Address);
                // The contact's phone goes to the customer's single employee; the contact name was
                // set beside it.
                Assert.Equal("+44 113 000", customer.EmployeeCollection.Single().Phone);
            }
        }

        [Fact]
        public void FetchingAgainStoresTheChangedRatings()
        {
            using (var app = new ProzTestApp())
            {
                ProzOutsourcer words = app.Proz.Outsourcers.Single(x => x.Name == "Words Ltd");
                IObjectSpace os = app.CreateObjectSpace();
                ListView list = app.CreateListView(os, typeof(BlueBoard), true);
                var controller = app.Show(new BlueboardController(), list);
                ProzTestApp.Run(controller, "BlueboardFetchDataAction");
                Assert.Equal(4f, os.GetObjects<BlueBoard>().Single(x => x.ProzId == words.Id).LwaOverall);

                // Every entry of Words Ltd is set to 5, so a correct second fetch must raise the
                // stored overall average from 4 to 5.
                foreach (JObject entry in words.Entries)
                    entry["lwa"] = 5;
                ProzTestApp.Run(controller, "BlueboardFetchDataAction");

                // Single() also shows that fetching again updates the existing record for the ProZ
                // id instead of adding a second one.
                Assert.Equal(5f, os.GetObjects<BlueBoard>().Single(x => x.ProzId == words.Id).LwaOverall);
            }
        }
    }
}
