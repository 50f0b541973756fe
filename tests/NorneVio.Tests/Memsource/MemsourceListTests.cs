/*
 * The Memsource lists the program shows in popups and pickers (Controllers/Memsource/NP): each
 * shows a page of the service's records; clients, domains and subdomains can be created from their
 * list; the term bases and memories offered to a project are those in its languages, and the
 * ones picked are attached to the project. Under them, every call reuses the token a login gave while it is due and
 * logs in again after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Memsource.NP;
using NorneVio.Module.Helpers.Memsource;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Memsource
{
    /// <summary>
    /// Each test builds its own MemsourceTestApp, so the user, the token cache and the Mark are
    /// fresh, while the service's records are shared with other tests; names carrying the Mark tell
    /// this test's records apart.
    /// </summary>
    public class MemsourceListTests
    {
        /// <summary>A list of the type shown with its controller, as a popup of the program shows it; its objects as loaded.</summary>
        private static ListView ShowList(MemsourceTestApp app, Type type, ViewController controller, object tag = null)
        {
            // The list gets an object space of its own for the listed type, and the Tag is set
            // before Show hands the list to the controller, so anything the controller reads from
            // it on activation is already there; the project lists below get their translation
            // project this way.
            ListView list = app.CreateListView(app.CreateObjectSpace(type), type, false);
            list.Tag = tag;
            app.Show(controller, list);
            // Controls are made only after the controller is attached to the list's frame, the
            // order the test application's popup strategy also uses.
            list.CreateControls();
            return list;
        }

        /// <summary>
        /// Reads each object's id by reflection, since the types passed here are compared only
        /// through a string property named id; ids come in the object space's order, which the
        /// first test compares with the service's order.
        /// </summary>
        private static List<string> Ids(ListView list, Type type)
        {
            return list.ObjectSpace.GetObjects(type).Cast<object>().Select(x => (string)type.GetProperty("id").GetValue(x)).ToList();
        }

        /// <summary>
        /// Each row pairs a list controller with the type it lists and the name of the
        /// MemsourceService property holding those records, which the test reads by reflection.
        /// </summary>
        [Theory]
        [InlineData(typeof(NPMemsourceClientListController), typeof(MemsourceClient), "Clients")]
        [InlineData(typeof(NPMemsourceDomainListController), typeof(MemsourceDomain), "Domains")]
        [InlineData(typeof(NPMemsourceSubDomainListController), typeof(MemsourceSubDomain), "SubDomains")]
        [InlineData(typeof(NPMemsourceProjectTemplateListController), typeof(MemsourceProjectTemplate), "ProjectTemplates")]
        [InlineData(typeof(NPMemsourceEmailTemplateListController), typeof(MemsourceMailTemplate), "MailTemplates")]
        [InlineData(typeof(NPMemsourceVendorListController), typeof(MemsourceUser), "Users")]
        [InlineData(typeof(NPMemsourceProjectListController), typeof(MemsourceProject), "Projects")]
        public void AListShowsTheFirstPageOfTheServicesRecords(Type controllerType, Type type, string records)
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // A project, client, domain and subdomain are made first, so those four lists have
                // at least one record to show.
                HelpersMemsource.CreateProject(app, os, new MemsourceProjectPost { name = "Listed " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "de" } });
                HelpersMemsource.CreateClient(app, os, new MemsourceClient { name = "Listed " + app.Mark });
                HelpersMemsource.CreateDomain(app, os, new MemsourceDomain { name = "Listed " + app.Mark });
                HelpersMemsource.CreateSubDomain(app, os, new MemsourceSubDomain { name = "Listed " + app.Mark });

                ListView list = ShowList(app, type, (ViewController)Activator.CreateInstance(controllerType));

                var held = (List<JObject>)typeof(MemsourceService).GetProperty(records).GetValue(app.Service);
                Assert.NotEmpty(held);
                // The list must show the first PageSize held records in the service's order, or
                // all of them when fewer are held, since Take stops at the end; with three records
                // held and a larger page, the list shows exactly those three ids.
                Assert.Equal(held.Take(MemsourceService.PageSize).Select(x => (string)x["id"]), Ids(list, type));
            }
        }

        [Theory]
        [InlineData(typeof(NPMemsourceClientListController), "NPMemsourceClientListControllerCreateClient", typeof(MemsourceClient), "Clients")]
        [InlineData(typeof(NPMemsourceDomainListController), "NPMemsourceDomainListControllerCreateDomain", typeof(MemsourceDomain), "Domains")]
        [InlineData(typeof(NPMemsourceSubDomainListController), "NPMemsourceSubDomainListControllerCreateDomain", typeof(MemsourceSubDomain), "SubDomains")]
        public void ANewClientDomainOrSubdomainIsCreatedAndListed(Type controllerType, string actionId, Type type, string records)
        {
            using (var app = new MemsourceTestApp())
            {
                var controller = (ViewController)Activator.CreateInstance(controllerType);
                ListView list = ShowList(app, type, controller);
                var held = (List<JObject>)typeof(MemsourceService).GetProperty(records).GetValue(app.Service);
                // The count before the action lets the test check that exactly one record was
                // added.
                int before = held.Count;

                // The action opens the creation form as the newest popup; no answer is queued with
                // AcceptNextPopup, so the form stays open for the test to fill and accept.
                MemsourceTestApp.Run(controller, actionId);
                // The name is set by reflection, as the three form types are handled alike; the
                // Mark makes it unique on the shared service, so Single below finds just this
                // record and throws otherwise.
                type.GetProperty("name").SetValue(app.Popup.CurrentObject, "New " + app.Mark);
                app.Accept();

                JObject created = held.Single(x => (string)x["name"] == "New " + app.Mark);
                Assert.Equal(before + 1, held.Count);
                // While all held records fit on one page, the first page shows each of them, the
                // new one included; with more than PageSize held it may sit on a later page, so
                // that check is skipped.
                if (held.Count <= MemsourceService.PageSize) Assert.Contains((string)created["id"], Ids(list, type));
                Assert.StartsWith("New ", app.Messages.Last());
            }
        }

        [Fact]
        public void TermBasesAndMemoriesInTheProjectsLanguagesAreOfferedAndThePickedOnesAttached()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                var english = os.CreateObject<Language>();
                english.Iso2 = "en";
                var czech = os.CreateObject<Language>();
                czech.Iso2 = "cs";
                var combination = os.CreateObject<LanguageCombination>();
                combination.LanguageSource = english;
                combination.LanguageTarget = czech;
                var project = os.CreateObject<TranslationProject>();
                os.CommitChanges();
                // Languages takes the committed combination's Id as text; the project tests read
                // this field as a comma-separated list of such ids.
                project.Languages = combination.Id.ToString();
                project.MemsourceId = HelpersMemsource.CreateProject(app, os, new MemsourceProjectPost { name = "Terms " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "cs" } }).uid;
                os.CommitChanges();
                // Of the two term bases and two memories, only the en-cs ones match the project's
                // languages; the en-pl ones must be left out of what is offered.
                MemsourceTermbaseCreate termBase = HelpersMemsource.TermbaseCreate(app, os, new MemsourceTermbaseCreate { name = "en-cs " + app.Mark, langs = new List<string> { "en", "cs" } });
                HelpersMemsource.TermbaseCreate(app, os, new MemsourceTermbaseCreate { name = "en-pl " + app.Mark, langs = new List<string> { "en", "pl" } });
                MemsourceTranslationMemory memory = HelpersMemsource.TMCreate(app, os, new MemsourceTranslationMemory { name = "en-cs " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "cs" } });
                HelpersMemsource.TMCreate(app, os, new MemsourceTranslationMemory { name = "en-pl " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "pl" } });

                var termBases = new NPMemsourceProjectTbsListController();
                // The project travels in the list's Tag; running the add action opens a popup
                // listing the term bases on offer, read below from that popup's own object space.
                ListView attachedTermBases = ShowList(app, typeof(MemsourceProjectTbs), termBases, project);
                MemsourceTestApp.Run(termBases, "MemsourceProjectTbsactAdd");
                var offeredTermBases = app.Popup.ObjectSpace.GetObjects<MemsourceTermbaseCreate>();
                Assert.Contains(offeredTermBases, x => x.id == termBase.id);
                Assert.DoesNotContain(offeredTermBases, x => x.name == "en-pl " + app.Mark);
                // Accept makes the chosen term base the popup's current object and then presses
                // OK.
                app.Accept(offeredTermBases.Single(x => x.id == termBase.id));

                var memories = new NPMemsourceProjectTmsListController();
                ListView attachedMemories = ShowList(app, typeof(MemsourceProjectTms), memories, project);
                MemsourceTestApp.Run(memories, "MemsourceProjectTmsactAdd");
                var offeredMemories = app.Popup.ObjectSpace.GetObjects<MemsourceTranslationMemory>();
                Assert.Contains(offeredMemories, x => x.id == memory.id);
                Assert.DoesNotContain(offeredMemories, x => x.name == "en-pl " + app.Mark);
                app.Accept(offeredMemories.Single(x => x.id == memory.id));

                // The service keys attachments by the project's uid; Single holds because the
                // project had none before, and the one attached is both read and written.
                JObject assignedTermBase = app.Service.ProjectTermBases[project.MemsourceId].Single();
                Assert.Equal(termBase.id, (string)assignedTermBase["id"]);
                Assert.True((bool)assignedTermBase["readMode"] && (bool)assignedTermBase["writeMode"]);
                // The controller's list of attached term bases now holds that term base alone.
                Assert.Equal(termBase.id, attachedTermBases.ObjectSpace.GetObjects<MemsourceProjectTbs>().Single().termBase.id);
                // The first memory of a project is also written to.
                JObject assignedMemory = app.Service.ProjectTransMemories[project.MemsourceId].Single();
                Assert.Equal(memory.id, (string)assignedMemory["id"]);
                Assert.True((bool)assignedMemory["readMode"] && (bool)assignedMemory["writeMode"]);
                Assert.Equal(memory.id, attachedMemories.ObjectSpace.GetObjects<MemsourceProjectTms>().Single().transMemory.id);
            }
        }

        [Fact]
        public void CallsReuseTheTokenWhileItIsDueAndLogInAgainAfter()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                Assert.NotNull(HelpersMemsource.GetClients(os));
                // The baseline is read after the first call, so whatever login that call made is
                // counted in it.
                int logins = app.Service.Tokens.Count;
                Assert.NotNull(HelpersMemsource.GetDomains(os));
                Assert.NotNull(HelpersMemsource.GetUsers(os, 0));
                // Two more calls while the stored token is due issue no new token.
                Assert.Equal(logins, app.Service.Tokens.Count);

                // Moving the stored due time a minute into the past makes the cached token stale,
                // so the next call must log in exactly once more.
                AppSetting.SaveDateValue("MemsourceTokenDue", DateTime.Now.AddMinutes(-1));
                Assert.NotNull(HelpersMemsource.GetClients(os));
                Assert.Equal(logins + 1, app.Service.Tokens.Count);
                // The token now stored under MemsourceToken is one the service issued for the
                // tests' account, so it came from this login.
                Assert.Equal((string)app.Account["id"], app.Service.Tokens[AppSetting.GetStringValue("MemsourceToken", "")]);
            }
        }
    }
}
