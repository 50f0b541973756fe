/*
 * Memsource projects of a translation project (MemsourceProjectController on the project's detail
 * view): link to an existing project, create one from the project's own data or from a template,
 * upload a reference file, create a term base and a translation memory that the project then reads
 * and writes, and change what it reads and writes (the term base and memory lists of the project).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Memsource;
using NorneVio.Module.Controllers.Memsource.NP;
using NorneVio.Module.Helpers.Memsource;
using Xunit;

namespace NorneVio.Tests.Memsource
{
    /// <summary>
    /// Each test shows MemsourceProjectController on a translation project's detail view and checks
    /// the result both on the local objects and on the service's held records.
    /// </summary>
    public class MemsourceProjectTests
    {
        /// <summary>
        /// The controller's operations are items of this one action; each test names the item, such
        /// as Link or CreateTB, when running it.
        /// </summary>
        private const string Action = "ProjectLinkWithMemsourceAction";

        /// <summary>
        /// Makes an uncommitted language whose name and ISO code are both the given code.
        /// </summary>
        private static Language Language(IObjectSpace os, string iso2)
        {
            Language language = os.CreateObject<Language>();
            language.Name = iso2;
            language.Iso2 = iso2;
            return language;
        }

        /// <summary>
        /// Makes an uncommitted source-to-target combination; it is saved with the next commit of
        /// the object space.
        /// </summary>
        private static LanguageCombination Combination(IObjectSpace os, Language source, Language target)
        {
            LanguageCombination combination = os.CreateObject<LanguageCombination>();
            combination.LanguageSource = source;
            combination.LanguageTarget = target;
            return combination;
        }

        [Fact]
        public void LinkCopiesTheProjectAndMakesItsMissingLanguages()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // The customer bears the same name as the Memsource client made below, and the
                // test expects the link to find this customer again by that name.
                var customer = os.CreateObject<Customer>();
                customer.Name = "Client " + app.Mark;
                // Only English exists locally, so the link must make the German and French
                // languages itself.
                Language english = Language(os, "en");
                var translationProject = os.CreateObject<TranslationProject>();
                os.CommitChanges();
                MemsourceClient client = HelpersMemsource.CreateClient(app, os, new MemsourceClient { name = customer.Name });
                // The due date is given in UTC; DateTime equality below ignores Kind, so it checks
                // that Term keeps 12:00 with no shift into local time.
                HelpersMemsource.CreateProject(app, os, new MemsourceProjectPost
                {
                    name = "Brochure " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "de", "fr" },
                    client = new MemsourceReferenceId { id = client.id }, dateDue = new DateTime(2030, 1, 2, 12, 0, 0, DateTimeKind.Utc),
                    note = "Print version", purchaseOrder = "PO-1"
                });

                var controller = app.Show(new MemsourceProjectController(), app.CreateDetailView(os, translationProject));
                MemsourceTestApp.Run(controller, Action, "Link");
                // Pick pages through the popup with its next-page action, up to twenty pages,
                // since projects of other tests may push this one off the first page.
                app.Accept(app.Pick<MemsourceProject>(x => x.name == "Brochure " + app.Mark));

                // Single holds because the Mark makes the name unique on the service.
                JObject project = app.Service.Projects.Single(x => (string)x["name"] == "Brochure " + app.Mark);
                Assert.Equal((string)project["uid"], translationProject.MemsourceId);
                Assert.Equal("Print version", translationProject.Description);
                Assert.Equal("PO-1", translationProject.PONumber);
                Assert.Equal(new DateTime(2030, 1, 2, 12, 0, 0), translationProject.Term);
                Assert.Same(customer, translationProject.Customer);
                // Languages holds combination ids separated by commas; each is looked up again, so
                // text such as 7,8 yields two combinations, one per target.
                var combinations = translationProject.Languages.Split(',').Select(id => os.GetObjects<LanguageCombination>().Single(x => x.Id.ToString() == id)).ToList();
                Assert.All(combinations, x => Assert.Same(english, x.LanguageSource));
                // The combinations keep the order of targetLangs.
                Assert.Equal(new[] { "de", "fr" }, combinations.Select(x => x.LanguageTarget.Iso2));
                // Two languages were new, German and French; English was already there.
                Assert.Contains("New languages were created (2)", app.Messages.Last());
            }
        }

        [Fact]
        public void CreateSendsTheProjectsDataAndATemplateGivesItsLanguages()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // English is stored as en-US, which the service receives as en_US.
                Language english = Language(os, "en-US"), german = Language(os, "de"), french = Language(os, "fr");
                // Only the English-to-German combination exists beforehand; the template step
                // later picks it up.
                LanguageCombination toGerman = Combination(os, english, german);
                var translationProject = os.CreateObject<TranslationProject>();
                translationProject.ProjectName = "Catalogue " + app.Mark;
                translationProject.PONumber = "PO-9";
                translationProject.Term = new DateTime(2031, 3, 4, 10, 0, 0);
                translationProject.SourceLanguage = english;
                translationProject.TargetLanguageCollection.Add(german);
                translationProject.TargetLanguageCollection.Add(french);
                // The form offers the client named as the customer and the domain named as the work field's category.
                translationProject.Customer = os.CreateObject<Customer>();
                translationProject.Customer.Name = "Client " + app.Mark;
                translationProject.Field = os.CreateObject<WorkingField>();
                translationProject.Field.Category = os.CreateObject<WorkingFieldCategory>();
                translationProject.Field.Category.Name = "Medical " + app.Mark;
                os.CommitChanges();
                // Client and domain bear the customer's and category's names; the subdomain
                // matches nothing local, so it is chosen in the form.
                MemsourceClient client = HelpersMemsource.CreateClient(app, os, new MemsourceClient { name = "Client " + app.Mark });
                MemsourceDomain domain = HelpersMemsource.CreateDomain(app, os, new MemsourceDomain { name = "Medical " + app.Mark });
                MemsourceSubDomain subDomain = HelpersMemsource.CreateSubDomain(app, os, new MemsourceSubDomain { name = "Devices " + app.Mark });
                var controller = app.Show(new MemsourceProjectController(), app.CreateDetailView(os, translationProject));

                // The form is modal: the user picks the subdomain and accepts it before the action goes on.
                app.AcceptNextPopup(view => ((MemsourceProject)view.CurrentObject).subDomain = subDomain);
                // The answer queued above fills and accepts the modal form while Create is still
                // running, so the project exists once Run returns.
                MemsourceTestApp.Run(controller, Action, "Create");

                // FindProject looks the project up by the uid that Create stored in MemsourceId.
                JObject created = app.Service.FindProject(translationProject.MemsourceId);
                Assert.Equal("Catalogue " + app.Mark, (string)created["name"]);
                Assert.Equal("en_US", (string)created["sourceLang"]);
                // Targets come from TargetLanguageCollection in the order they were added.
                Assert.Equal(new[] { "de", "fr" }, created["targetLangs"].Select(x => (string)x));
                Assert.Equal("PO-9", (string)created["purchaseOrder"]);
                // Term is local time and is sent as UTC; for instance 10:00 at UTC+1 would be sent
                // as 09:00.
                Assert.Equal(translationProject.Term.Value.ToUniversalTime(), (DateTime)created["dateDue"]);
                Assert.Equal(new[] { client.id, domain.id, subDomain.id }, new[] { "client", "domain", "subDomain" }.Select(x => (string)created[x]["id"]));

                // The template pairs en-US with de only, unlike the project's two targets.
                JObject template = app.Service.AddProjectTemplate("Template " + app.Mark, "en-US", "de");
                MemsourceTestApp.Run(controller, Action, "CreateFromTemplate");
                app.Accept(app.Pick<MemsourceProjectTemplate>(x => x.id == (string)template["id"]));

                // MemsourceId now holds the uid of the project made from the template, which keeps
                // the translation project's own name.
                JObject fromTemplate = app.Service.FindProject(translationProject.MemsourceId);
                Assert.Equal((string)template["id"], (string)fromTemplate["templateId"]);
                Assert.Equal("Catalogue " + app.Mark, (string)fromTemplate["name"]);
                // Languages becomes the id of the combination made at the start, so the template's
                // pair reuses an existing combination and adds none.
                Assert.Equal(toGerman.Id.ToString(), translationProject.Languages);
            }
        }

        [Fact]
        public void ReferenceFileTermBaseAndMemoryGoToTheLinkedProject()
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                LanguageCombination combination = Combination(os, Language(os, "en"), Language(os, "de"));
                var translationProject = os.CreateObject<TranslationProject>();
                os.CommitChanges();
                // Languages is set from the committed en-to-de combination, which the new term
                // base's languages follow below.
                translationProject.Languages = combination.Id.ToString();
                translationProject.MemsourceId = HelpersMemsource.CreateProject(app, os, new MemsourceProjectPost { name = "Guide " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "de" } }).uid;
                os.CommitChanges();
                // The held project is read once; the upload changes this same object, so its
                // references can be read from it afterwards.
                JObject project = app.Service.FindProject(translationProject.MemsourceId);

                // The upload reports success as true; the service keeps the file's bytes under the
                // reference's id and the note on the reference.
                Assert.True(HelpersMemsource.UploadReferenceFile(app, os, translationProject.MemsourceId, "style.txt", "House style", Encoding.UTF8.GetBytes("Use short sentences.")));
                JToken reference = project["references"].Single();
                Assert.Equal("House style", (string)reference["note"]);
                Assert.Equal("Use short sentences.", Encoding.UTF8.GetString(app.Service.ReferenceFiles[(string)reference["id"]]));

                var controller = app.Show(new MemsourceProjectController(), app.CreateDetailView(os, translationProject));
                // CreateTB opens its form unanswered; the test names it and accepts, and the term
                // base takes en and de from the project.
                MemsourceTestApp.Run(controller, Action, "CreateTB");
                ((MemsourceTermbaseCreate)app.Popup.CurrentObject).name = "Terms " + app.Mark;
                app.Accept();
                // In the memory form the source language is set by hand from the combination.
                MemsourceTestApp.Run(controller, Action, "CreateTM");
                var tm = (MemsourceTranslationMemory)app.Popup.CurrentObject;
                tm.name = "Memory " + app.Mark;
                tm.sourceLangEdit = combination.LanguageSource;
                app.Accept();

                JObject termBase = app.Service.TermBases.Single(x => (string)x["name"] == "Terms " + app.Mark);
                Assert.Equal(new[] { "en", "de" }, termBase["langs"].Select(x => (string)x));
                JObject memory = app.Service.TransMemories.Single(x => (string)x["name"] == "Memory " + app.Mark);
                Assert.Equal("en", (string)memory["sourceLang"]);
                string uid = (string)project["uid"];
                // Each new record is attached to the project both read and written, and it is the
                // only one so attached.
                Assert.Equal(new[] { (string)termBase["id"] }, app.Service.ProjectTermBases[uid].Where(x => (bool)x["readMode"] && (bool)x["writeMode"]).Select(x => (string)x["id"]));
                Assert.Equal(new[] { (string)memory["id"] }, app.Service.ProjectTransMemories[uid].Where(x => (bool)x["readMode"] && (bool)x["writeMode"]).Select(x => (string)x["id"]));

                // Edit TMs: the project's memories, one of them no longer written to.
                IObjectSpace listSpace = app.CreateObjectSpace(typeof(MemsourceProjectTms));
                ListView tms = app.CreateListView(listSpace, typeof(MemsourceProjectTms), false);
                tms.Tag = translationProject;
                // The memory list gets the project through its Tag before the controller is shown,
                // and its controls are made after.
                var list = app.Show(new NPMemsourceProjectTmsListController(), tms);
                tms.CreateControls();
                // The switch action works on the current object, so that memory is made current
                // first.
                tms.CurrentObject = listSpace.GetObjects<MemsourceProjectTms>().Single(x => x.transMemory.id == (string)memory["id"]);
                MemsourceTestApp.Run(list, "MemsourceProjectTmsactSwitchWrite");

                // The memory stays attached and read; only writing is switched off.
                JObject assigned = app.Service.ProjectTransMemories[uid].Single();
                Assert.True((bool)assigned["readMode"]);
                Assert.False((bool)assigned["writeMode"]);
            }
        }

        /// <summary>
        /// Rows pair each form item with the MemsourceService property that holds the records it
        /// would create.
        /// </summary>
        [Theory]
        [InlineData("CreateTB", "TermBases")]
        [InlineData("CreateTM", "TransMemories")]
        public void WithoutProjectLanguagesTheServiceRefusesAndTheFormOpensAgain(string item, string records)
        {
            using (var app = new MemsourceTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // The project has no Languages, so the form has no languages to send.
                var translationProject = os.CreateObject<TranslationProject>();
                translationProject.MemsourceId = HelpersMemsource.CreateProject(app, os, new MemsourceProjectPost { name = "Bare " + app.Mark, sourceLang = "en", targetLangs = new List<string> { "de" } }).uid;
                os.CommitChanges();
                var controller = app.Show(new MemsourceProjectController(), app.CreateDetailView(os, translationProject));
                var held = (List<JObject>)typeof(StandInServers.MemsourceService).GetProperty(records).GetValue(app.Service);
                int before = held.Count;

                MemsourceTestApp.Run(controller, Action, item);
                object form = app.Popup.CurrentObject;
                // The name is set by reflection, as the term base and memory forms are handled
                // alike.
                form.GetType().GetProperty("name").SetValue(form, "Bare " + app.Mark);
                app.Accept();

                // The held count is unchanged: the service made nothing.
                Assert.Equal(before, held.Count);
                Assert.Equal(InformationType.Error, app.ShowViewStrategy.ShownMessages.Last().Type);
                // The newest popup shows the very form object the user filled, so the entries are
                // kept for another try.
                Assert.Same(form, app.Popup.CurrentObject);
            }
        }
    }
}
