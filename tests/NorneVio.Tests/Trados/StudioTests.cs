/*
 * Trados Studio jobs. The program reaches the Studio plugin over a WCF named pipe
 * (HelpersTrados.GetPluginConnector); Mono's WCF can't open that channel, so every plugin job run from
 * the program ends at the "plugin not found" message (first test). The rest run the program's own code
 * on the plugin's answers, made by the plugin stand-in (stubs/TradosStudioPlugin) on projects it keeps:
 * the analysis of a project imported; and
 * the Studio customers and users the program keeps in Studio's projects.xml
 * (CustomerStudioIntegrationController, ContractorStudioIntegrationController).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using Newtonsoft.Json;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.Interfaces;
using NorneVio.Tests.Harness;
using TradosStudioPlugin;
using Xunit;

namespace NorneVio.Tests.Trados
{
    public class StudioTests
    {
        [Fact]
        public void PluginJobsEndAtPluginNotFoundBecauseMonoCannotOpenThePipeChannel()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                // Only a source language is set, and the project is committed so its detail view
                // can be loaded by key.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    TranslationProject project = os.CreateObject<TranslationProject>();
                    project.SourceLanguage = TradosTestData.Language(os, "English", "en-US");
                    os.CommitChanges();
                    id = project.Id;
                }
                // The detail view loads the saved project into a new object space by its committed
                // key.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationProject)).GetObjectByKey<TranslationProject>(id));

                // Running the "create" choice of ProjectStudioAction and accepting its prompt
                // reaches the plugin connection, which ends with the localized PluginNotFound text
                // as the last message.
                app.Execute(detail, "ProjectStudioAction", "create");
                app.Accept();

                Assert.Equal(CaptionHelper.GetLocalizedText("Messages\\Trados", "PluginNotFound"), app.Messages.Last());
                // The binding and address GetPluginConnector uses: Mono's named-pipe channel factory makes only request
                // channels, the binding asks for a duplex-session one.
                var factory = new ChannelFactory<NorneVio.Module.Interfaces.ITradosCommunicator>(new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), new EndpointAddress("net.pipe://localhost/TradosPlugin/TradosPlugin"));
                var failure = Assert.Throws<InvalidOperationException>(() => { factory.CreateChannel(); });
                Assert.Equal("Channel type IDuplexSessionChannel is not supported.", failure.Message);
            }
        }

        [Fact]
        public void AnalysisOfAStudioProjectBecomesImportRowsForTheProject()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                StudioPlugin plugin = PluginResponderTests.Plugin();
                // The lines have 3, 3 and 2 words. The first line and "Order today." are new (3 +
                // 2 = 5), and the repeat of "Spring is here." is repeated (3), giving the same
                // totals as the responder's job test.
                string path = PluginResponderTests.StudioProject(plugin, "Brochure", "Spring is here.", "Spring is here.", "Order today.");
                // The project is left uncommitted and is handed to the analysis import as the
                // project the rows belong to.
                TranslationProject project = app.CreateObjectSpace(typeof(TranslationProject)).CreateObject<TranslationProject>();

                HelpersTrados.PrepareAnalysisImport(app, plugin.GetAnalysis(path), project, null);

                // PrepareAnalysisImport shows its results in a popup instead of returning them, so
                // the rows are read from the popup view's current object.
                var rows = ((NPImportAnalysisResults)app.Popup.View.CurrentObject).NPImportAnalysisResultsRowCollection;
                Assert.Equal(new[] { "inContextExact:0", "perfect:0", "repeated:3", "new:5" }, rows.Select(x => x.FuzzyTypeSource + ":" + (int)x.Words));
                Assert.All(rows, x => Assert.Equal("de-DE", x.TradosTargetLanguage.Iso));
                // These target languages are read back from the project file at the returned path,
                // not from the analysis.
                Assert.Equal(new[] { "de-DE" }, HelpersTrados.GetStudioProjectTargetLanguages(path));
            }
        }

        [Fact]
        public void StudioCustomerAndUserAreMadeInProjectsXmlAndLinked()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                StudioPlugin plugin = PluginResponderTests.Plugin();
                AppSetting.SaveStringValue("TradosProjectsFile", plugin.ProjectsListPath);
                Guid customerId, contractorId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Customer customer = os.CreateObject<Customer>();
                    customer.Name = "Acme";
                    Contractor contractor = os.CreateObject<Contractor>();
                    contractor.Name = "Anna Weber";
                    os.CommitChanges();
                    customerId = customer.Id;
                    contractorId = contractor.Id;
                }

                // Both actions are hidden unless a debugger is attached (the program's own choice); shown here.
                Window customerView = app.ShowDetail(app.CreateObjectSpace(typeof(Customer)).GetObjectByKey<Customer>(customerId));
                // An action's Active list is a set of keyed conditions that must all be true;
                // setting the "Hidden" entry to true lifts that condition.
                app.Action(customerView, "CustomerStudioIntegrationAction").Active["Hidden"] = true;
                app.Execute(customerView, "CustomerStudioIntegrationAction", "create");
                app.Accept();
                Window contractorView = app.ShowDetail(app.CreateObjectSpace(typeof(Contractor)).GetObjectByKey<Contractor>(contractorId));
                app.Action(contractorView, "ContractorStudioIntegrationAction").Active["Hidden"] = true;
                // The contractor is made in Studio the same way the customer was, through its own
                // action and prompt.
                app.Execute(contractorView, "ContractorStudioIntegrationAction", "create");
                app.Accept();

                // Single on each list checks that exactly one customer and one user were written,
                // under the names taken from the program's records.
                XElement root = XDocument.Load(plugin.ProjectsListPath).Root;
                XElement studioCustomer = root.Element("Customers").Elements("Customer").Single();
                Assert.Equal("Acme", (string)studioCustomer.Attribute("Name"));
                Assert.Equal("Anna Weber", (string)root.Element("Users").Elements("User").Single().Attribute("FullName"));
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    // The customer is linked by the Guid attribute that Studio's list holds for
                    // it, while the contractor is linked by its full name, kept as StudioName.
                    Assert.Equal((string)studioCustomer.Attribute("Guid"), os.GetObjectByKey<Customer>(customerId).StudioId);
                    Assert.Equal("Anna Weber", os.GetObjectByKey<Contractor>(contractorId).StudioName);
                }

                // After an unlink, picking the "Acme" row from the Studio customer list must
                // restore the same Guid, so linking by picking gives the same result as linking by
                // creating.
                app.Execute(customerView, "CustomerStudioIntegrationAction", "unlink");
                Window list = app.Execute(customerView, "CustomerStudioIntegrationAction", "link");
                list.View.CreateControls(); // the list fills itself when its grid is made
                TradosTestData.Pick<NPTradosStudioCustomer>((ListView)list.View, x => x.Name == "Acme");
                app.Accept();
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                    Assert.Equal((string)studioCustomer.Attribute("Guid"), os.GetObjectByKey<Customer>(customerId).StudioId);
            }
        }
    }
}
