/*
 * Vendors (MemsourceContractorController on a contractor's view): create a Memsource user for the
 * contractor, which links them, make it active and send the vendor their login; link a contractor
 * with an existing user, which copies the user's name, e-mail, languages and domains. A user the
 * service refuses is reported as an error and the form opens again.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraEditors;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Memsource;
using NorneVio.Module.Helpers.Memsource;
using Xunit;

namespace NorneVio.Tests.Memsource
{
    /// <summary>
    /// Every test follows one pattern. It makes its own MemsourceTestApp and object space and shows
    /// the contractor controller on a vendor's detail view. It then runs the single link action
    /// through its items and fills or accepts the popup. Finally it checks the user records held in
    /// app.Service, or the vendor's own properties.
    /// </summary>
    public class MemsourceVendorTests
    {
        /// <summary>
        /// Every test runs this one action and names its item (Create, Send or Link) as the third
        /// argument to MemsourceTestApp.Run.
        /// </summary>
        private const string Action = "ContractorLinkWithMemsourceAction";

        private static Contractor Vendor(IObjectSpace os, string name)
        {
            var source = os.CreateObject<Language>();
            source.Iso2 = "en";
            var target = os.CreateObject<Language>();
            target.Iso2 = "de";
            var combination = os.CreateObject<LanguageCombination>();
            combination.LanguageSource = source;
            combination.LanguageTarget = target;
            var contractor = os.CreateObject<Contractor>();
            contractor.Name = name;
            contractor.LastName = "Berg";
            contractor.Email = name.ToLowerInvariant() + "@vendor.example";
            var language = os.CreateObject<ContractorLanguage>();
            language.Language = combination;
            contractor.ContractorLanguageCollection.Add(language);
            // The vendor and its language are committed before any detail view is made, so the
            // controller sees saved objects and not pending ones.
            os.CommitChanges();
            return contractor;
        }

        /// <summary>Runs Create and fills the form as the user would: user name, password and the clients ticked.</summary>
        private static MemsourceUserCreate CreateUser(MemsourceTestApp app, MemsourceContractorController controller, string userName, List<MemsourceClient> clients)
        {
            // Create opens a popup whose current object is the form. Its fields are set directly
            // on that object, as the user would type them.
            MemsourceTestApp.Run(controller, Action, "Create");
            var user = (MemsourceUserCreate)app.Popup.CurrentObject;
            user.userName = userName;
            user.password = "Start-123";
            user.clients = clients;
            // Domains and sub-domains are set to empty lists, so the accepted form carries none.
            // The last test leaves the domains to the checked-list editor instead.
            user.domains = new List<MemsourceDomain>();
            user.subDomains = new List<MemsourceSubDomain>();
            // This first Accept submits the form. In the first test a second Accept follows, to
            // answer the activation question.
            app.Accept();
            return user;
        }

        [Fact]
        public void CreatedUserLinksTheVendorIsActivatedAndGetsTheLogin()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Contractor vendor = Vendor(os, "Anna");
                MemsourceClient client = HelpersMemsource.CreateClient(app, os, new MemsourceClient { name = "Agency " + app.Mark });
                var controller = app.Show(new MemsourceContractorController(), app.CreateDetailView(os, vendor));

                CreateUser(app, controller, "anna" + app.Mark, new List<MemsourceClient> { client });
                app.Accept(); // "make this user active?" - yes

                // The user is looked up by the id the controller wrote into vendor.MemsourceId, so
                // a missing link would make this lookup fail before any field is compared.
                JObject user = app.Service.FindUser(vendor.MemsourceId);
                Assert.Equal("anna" + app.Mark, (string)user["userName"]);
                Assert.Equal("anna@vendor.example", (string)user["email"]);
                Assert.Equal("LINGUIST", (string)user["role"]);
                // The source and target lists come from the vendor's single en>de combination
                // built by Vendor, so each list holds exactly one code.
                Assert.Equal(new[] { "en" }, user["sourceLangs"].Select(x => (string)x));
                Assert.Equal(new[] { "de" }, user["targetLangs"].Select(x => (string)x));
                Assert.Equal(client.id, (string)user["clients"].Single()["id"]);
                Assert.True((bool)user["active"]);
                // Messages.Last() is the latest message. The activation confirmation must
                // therefore be the last one shown before Send runs.
                Assert.Equal("User has been set as Active.", app.Messages.Last());

                MemsourceTestApp.Run(controller, Action, "Send");
                // SentMails keeps each sent mail as a JObject, and the test matches one by its
                // "type" and "to" values.
                Assert.Contains(app.Service.SentMails, m => (string)m["type"] == "LOGIN_INFORMATION" && (string)m["to"] == "anna@vendor.example");
                Assert.Equal("Login information has been successfully sent.", app.Messages.Last());
            }
        }

        [Fact]
        public void ARefusedUserIsReportedAndTheFormOpensAgain()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Contractor vendor = Vendor(os, "Bruno");
                var controller = app.Show(new MemsourceContractorController(), app.CreateDetailView(os, vendor));

                // app.Login is a user name the service already holds: the final assertion still
                // finds exactly one user with it. Creating a second user with that name is what
                // gets refused.
                MemsourceUserCreate user = CreateUser(app, controller, app.Login, new List<MemsourceClient>());

                // On refusal no id is written, so the vendor stays unlinked.
                Assert.Null(vendor.MemsourceId);
                Assert.Equal(InformationType.Error, app.ShowViewStrategy.ShownMessages.Last().Type);
                // The popup shows the very same form object afterwards, so the entries the user
                // typed are kept when the form opens again.
                Assert.Same(user, app.Popup.CurrentObject);
                // Exactly one user with that name must remain, which shows the refused create
                // added nothing to the service.
                Assert.Single(app.Service.Users, x => (string)x["userName"] == app.Login);
            }
        }

        [Fact]
        public void LinkCopiesTheUsersNameLanguagesAndDomains()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Contractor vendor = Vendor(os, "Carla");
                MemsourceDomain domain = HelpersMemsource.CreateDomain(app, os, new MemsourceDomain { name = "Medicine " + app.Mark });
                // The existing linguist has en as its source, de and it as targets, and one
                // domain. These are the values the link is expected to copy onto the vendor.
                JObject linguist = app.Service.AddUser("carla" + app.Mark, "pw", "LINGUIST", "Carla", "Rossi", "carla@rossi.example");
                linguist["sourceLangs"] = new JArray("en");
                linguist["targetLangs"] = new JArray("de", "it");
                linguist["domains"] = new JArray(JObject.FromObject(domain));
                var controller = app.Show(new MemsourceContractorController(), app.CreateDetailView(os, vendor));

                MemsourceTestApp.Run(controller, Action, "Link");
                // Pick selects, from the list the Link item opens, the user whose id matches the
                // linguist. Accepting that selection performs the link.
                app.Accept(app.Pick<MemsourceUser>(x => x.id == (string)linguist["id"]));

                Assert.Equal((string)linguist["id"], vendor.MemsourceId);
                Assert.Equal("Carla", vendor.Name);
                Assert.Equal("Rossi", vendor.LastName);
                Assert.Equal("carla@rossi.example", vendor.Email);
                var pairs = vendor.ContractorLanguageCollection.Select(x => x.Language.LanguageSource.Iso2 + ">" + x.Language.LanguageTarget.Iso2).ToList();
                // There are three pairs because the vendor keeps its own en>de and gains the
                // user's en>de and en>it. Sorting puts the duplicate en>de first.
                Assert.Equal(new[] { "en>de", "en>de", "en>it" }, pairs.OrderBy(x => x));
                // The user's one domain must become a single work field named exactly like the
                // domain.
                Assert.Equal("Medicine " + app.Mark, vendor.ContractorWorkFieldCollection.Single().WorkField.Name);
                // Vendor already created en and de, so it is the only language left to create, and
                // the message counts (1).
                Assert.Contains("new languages were created (1)", app.Messages.Last());
            }
        }

        [Fact]
        public void ADomainOfTheVendorsWorkFieldShowsCheckedAndUncheckingItLeavesItOut()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // Registering the checked-list editor for List<MemsourceDomain> is what gives the
                // popup's domains property a CheckedListBoxControl. Without it, the cast to
                // CheckedListBoxControl below would fail.
                app.EditorsFactory.RegisterPropertyEditor(typeof(List<MemsourceDomain>), typeof(NorneVio.Module.Win.Editors.CheckedMemsourceDomainListEditorWin), false, "CheckedListEditor");
                Contractor vendor = Vendor(os, "Dora");
                MemsourceDomain domain = HelpersMemsource.CreateDomain(app, os, new MemsourceDomain { name = "Legal " + app.Mark });
                var field = os.CreateObject<ContractorWorkField>();
                field.WorkField = os.CreateObject<WorkingField>();
                field.WorkField.Name = "Contracts";
                field.WorkField.Category = os.CreateObject<WorkingFieldCategory>();
                // The work-field category carries the domain's name. This is the only tie between
                // the vendor and the domain, and through it the domain is expected to show ticked.
                field.WorkField.Category.Name = domain.name;
                vendor.ContractorWorkFieldCollection.Add(field);
                os.CommitChanges();
                var controller = app.Show(new MemsourceContractorController(), app.CreateDetailView(os, vendor));

                MemsourceTestApp.Run(controller, Action, "Create");
                var user = (MemsourceUserCreate)app.Popup.CurrentObject;
                ((DetailView)app.Popup).CreateControls();
                var list = (CheckedListBoxControl)((PropertyEditor)((DetailView)app.Popup).FindItem("domains")).Control;
                // The domain is located by id and not by position, because the list holds every
                // domain the service returns.
                int index = list.Items.Cast<MemsourceDomain>().ToList().FindIndex(x => x.id == domain.id);
                Assert.True(list.GetItemChecked(index));
                // Unticking the item before Accept is what must leave the domain out; the created
                // user then has an empty domains list.
                list.SetItemChecked(index, false);
                user.userName = "dora" + app.Mark;
                user.password = "Start-123";
                app.Accept();

                Assert.Empty(app.Service.FindUser(vendor.MemsourceId)["domains"]);
            }
        }
    }
}
