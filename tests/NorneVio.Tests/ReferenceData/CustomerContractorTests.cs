/*
 * Customers and contractors as the user handles them in their lists: batch change, categories,
 * rates cloned into other language pairs, archiving with a reason, a message to the selected
 * contractors and cloning a contractor's default price while the contractor is being edited.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.ReferenceData
{
    /// <summary>
    /// The internal static helpers at the end are used by the other test classes as well. Each one
    /// creates an object in the given object space and leaves committing to the caller.
    /// </summary>
    public class CustomerContractorTests
    {
        [Fact]
        public void BatchChangeWritesOnlyTheTickedFieldsToTheSelectedCustomers()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Only the keys are kept, because the objects belong to an object space that is
                // disposed; each later space looks them up again with GetObjectByKey.
                Guid a, b, c;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    // Every customer starts with "old" invoicing details, so the end of the test
                    // can show that a field the dialog did not touch kept its value.
                    a = Make(os, "Acme", "old").Id;
                    b = Make(os, "Bolt", "old").Id;
                    c = Make(os, "Core", "old").Id;
                    os.CommitChanges();
                }

                Window list = app.ShowList<Customer>();
                IObjectSpace listSpace = list.View.ObjectSpace;
                // Only Acme and Bolt are selected; Core is left out so the test can show that the
                // change stays within the selection.
                app.Select(list, listSpace.GetObjectByKey<Customer>(a), listSpace.GetObjectByKey<Customer>(b));
                Window popup = app.Execute(list, "CustomerBatchChangeAction");
                var param = (BatchChangeParametersCustomer)popup.View.CurrentObject;
                // Setting MinChargeActive is the tick that makes MinCharge part of the change;
                // Comments gets a value without its tick and must not be written.
                param.MinChargeActive = true;
                param.MinCharge = 25;
                param.Comments = "ignored, not ticked";
                // Accepting the popup applies the parameters; the separate object space below then
                // reads what reached the database.
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.Equal(25m, os.GetObjectByKey<Customer>(a).MinCharge);
                    Assert.Equal(25m, os.GetObjectByKey<Customer>(b).MinCharge);
                    // Core was not selected, so it keeps the default of 0.
                    Assert.Equal(0m, os.GetObjectByKey<Customer>(c).MinCharge);
                    Assert.Equal("old", os.GetObjectByKey<Customer>(a).InvoicingDetails);
                }
            }
        }

        [Fact]
        public void MoveToCategoryOffersTheStoredCategoriesAndMovesTheSelection()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid a, b;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    CustomerCategory vip = os.CreateObject<CustomerCategory>();
                    vip.Name = "VIP";
                    Customer acme = Make(os, "Acme", null);
                    // Acme starts in VIP and Bolt in no category, so the move must replace an
                    // existing category as well as fill an empty one.
                    acme.Category = vip;
                    a = acme.Id;
                    b = Make(os, "Bolt", null).Id;
                    os.CommitChanges();
                }

                Window list = app.ShowList<Customer>();
                Window categories = app.Execute(list, "CustomerManageCategories");
                Assert.Equal(typeof(CustomerCategory), categories.View.ObjectTypeInfo.Type);
                CustomerCategory agencies = categories.View.ObjectSpace.CreateObject<CustomerCategory>();
                agencies.Name = "Agencies";
                // The new category is committed in the categories window's own object space, not
                // in the list's.
                categories.View.ObjectSpace.CommitChanges();
                // The list is refreshed after that commit and before the move, so the move action
                // is expected to offer "Agencies" as a choice.
                app.Execute(list, "Refresh");

                IObjectSpace listSpace = list.View.ObjectSpace;
                app.Select(list, listSpace.GetObjectByKey<Customer>(a), listSpace.GetObjectByKey<Customer>(b));
                // The third argument picks the action's item by its text, here the category just
                // stored.
                app.Execute(list, "CustomerMoveCategoryAction", "Agencies");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.Equal("Agencies", os.GetObjectByKey<Customer>(a).Category.Name);
                    Assert.Equal("Agencies", os.GetObjectByKey<Customer>(b).Category.Name);
                }
                // The choice "empty" clears the category. Both customers are still selected, but
                // only Acme is checked.
                app.Execute(list, "CustomerMoveCategoryAction", "empty");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.Null(os.GetObjectByKey<Customer>(a).Category);
                }
            }
        }

        [Fact]
        public void CustomerRatesAreClonedIntoTheChosenLanguagePairs()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid customerId, deId, frId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Customer acme = Make(os, "Acme", null);
                    Language en = Lang(os, "English"), de = Lang(os, "German"), fr = Lang(os, "French"), it = Lang(os, "Italian");
                    CustomerDefaultRate rate = os.CreateObject<CustomerDefaultRate>();
                    rate.Customer = acme;
                    // The customer starts with a single rate, English-Italian at 0.12. The German
                    // and French pairs have no rate, and only their keys are kept for the
                    // selection in the popup.
                    rate.LanguageCombination = Pair(os, en, it);
                    rate.RateValue = 0.12m;
                    deId = Pair(os, en, de).Id;
                    frId = Pair(os, en, fr).Id;
                    os.CommitChanges();
                    customerId = acme.Id;
                }

                // The detail view gets an object space of its own; the rates appear in it as a
                // nested list inside the view.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Customer)).GetObjectByKey<Customer>(customerId));
                var rates = (ListPropertyEditor)((DetailView)detail.View).FindItem("CustomerDefaultRateCollection");
                IObjectSpace detailSpace = detail.View.ObjectSpace;
                // The customer has exactly one rate, and it is made the current row so the clone
                // action knows which rate to copy.
                rates.ListView.CurrentObject = rates.ListView.CollectionSource.List.Cast<object>().Single();
                // The action runs on the nested list's frame, not on the detail window.
                Window popup = app.Execute(rates.Frame, "CustomerPriceCloneLanguageAction");
                var pairs = (ListView)popup.View;
                // Two pairs are chosen, so two copies of the 0.12 rate are expected.
                app.Select(popup, pairs.ObjectSpace.GetObjectByKey<LanguageCombination>(deId), pairs.ObjectSpace.GetObjectByKey<LanguageCombination>(frId));
                app.Accept();
                // The copies are expected to sit unsaved in the detail view's object space until
                // this commit.
                detailSpace.CommitChanges();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Customer acme = os.GetObjectByKey<Customer>(customerId);
                    // Each rate is printed as source-target plus the value with InvariantCulture
                    // and "0.00", so 0.12 prints as "0.12" even where the thread culture, such as
                    // de-DE, would print "0,12". The result is the original Italian rate plus the
                    // two copies, sorted.
                    Assert.Equal(new[] { "English-French 0.12", "English-German 0.12", "English-Italian 0.12" },
                        acme.CustomerDefaultRateCollection.Select(x => x.LanguageCombination.LanguageSource.Name + "-" + x.LanguageCombination.LanguageTarget.Name + " " + x.RateValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).OrderBy(x => x));
                }
            }
        }

        [Fact]
        public void ArchiveAsksForAReasonAndArchivesTheSelectedContractors()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid a, b;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    a = Vendor(os, "Anna", "anna@example.com").Id;
                    b = Vendor(os, "Boris", "boris@example.com").Id;
                    os.CommitChanges();
                }

                Window list = app.ShowList<Contractor>();
                // Only Anna is selected; Boris must stay active.
                app.Select(list, list.View.ObjectSpace.GetObjectByKey<Contractor>(a));
                Window popup = app.Execute(list, "ContractorArchiveAction");
                ((DialogOneString)popup.View.CurrentObject).StringValue = "Retired";
                // The text typed in the dialog becomes the archive reason.
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    Assert.True(os.GetObjectByKey<Contractor>(a).Archived);
                    Assert.Equal("Retired", os.GetObjectByKey<Contractor>(a).ArchiveReason);
                    Assert.False(os.GetObjectByKey<Contractor>(b).Archived);
                }
            }
        }

        [Fact]
        public void WriteMessageAddressesEverySelectedContractor()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid a, b;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    a = Vendor(os, "Anna", "anna@example.com").Id;
                    b = Vendor(os, "Boris", "boris@example.com").Id;
                    os.CommitChanges();
                }

                Window list = app.ShowList<Contractor>();
                IObjectSpace listSpace = list.View.ObjectSpace;
                // Both contractors are selected, so the message should list both addresses.
                app.Select(list, listSpace.GetObjectByKey<Contractor>(a), listSpace.GetObjectByKey<Contractor>(b));
                Window shown = app.Execute(list, "ContractorWriteMessageAction");

                var message = Assert.IsType<MailSenderMessage>(shown.View.CurrentObject);
                Assert.Equal(new[] { "anna@example.com", "boris@example.com" }, message.MailMessageRecipientCollection.Select(x => x.Email).OrderBy(x => x));
                // With two contractors addressed, the message is not tied to either of them.
                Assert.Null(message.Contractor);
            }
        }

        [Fact]
        public void ContractorDefaultPriceClonesWhileTheContractorIsBeingEdited()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    Contractor anna = Vendor(os, "Anna", "anna@example.com");
                    ContractorDefaultPrice price = os.CreateObject<ContractorDefaultPrice>();
                    price.Contractor = anna;
                    price.RateValue = 0.08m;
                    os.CommitChanges();
                    id = anna.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Contractor)).GetObjectByKey<Contractor>(id));
                ((Contractor)detail.View.CurrentObject).City = "Oslo";
                var prices = (ListPropertyEditor)((DetailView)detail.View).FindItem("ContractorDefaultPriceCollection");
                prices.ListView.CurrentObject = prices.ListView.CollectionSource.List.Cast<object>().Single();
                // The generic CloneObject action runs on the nested price list, on the price made
                // current just above.
                app.Execute(prices.Frame, "CloneObject");
                detail.View.ObjectSpace.CommitChanges();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    Contractor anna = os.GetObjectByKey<Contractor>(id);
                    // The original price and its copy, both 0.08.
                    Assert.Equal(new[] { 0.08m, 0.08m }, anna.ContractorDefaultPriceCollection.Select(x => x.RateValue));
                    Assert.Equal("Oslo", anna.City);
                }
            }
        }

        internal static Customer Make(IObjectSpace os, string name, string invoicingDetails)
        {
            Customer customer = os.CreateObject<Customer>();
            customer.Name = name;
            // invoicingDetails may be null; the tests pass null when they do not need it.
            customer.InvoicingDetails = invoicingDetails;
            return customer;
        }

        internal static Contractor Vendor(IObjectSpace os, string name, string email)
        {
            Contractor contractor = os.CreateObject<Contractor>();
            contractor.Name = name;
            // Every contractor gets the same last name, so only the first name and the email tell
            // them apart.
            contractor.LastName = "Test";
            contractor.Email = email;
            return contractor;
        }

        internal static Language Lang(IObjectSpace os, string name)
        {
            Language language = os.CreateObject<Language>();
            language.Name = name;
            return language;
        }

        internal static LanguageCombination Pair(IObjectSpace os, Language source, Language target)
        {
            // Each call creates a new combination, even when the same two languages already form
            // one.
            LanguageCombination pair = os.CreateObject<LanguageCombination>();
            pair.LanguageSource = source;
            pair.LanguageTarget = target;
            return pair;
        }
    }
}
