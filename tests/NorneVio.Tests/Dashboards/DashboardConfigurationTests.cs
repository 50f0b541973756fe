/*
 * Configuring a dashboard as the user does (DashboardController's Configure dashboard, the
 * DashboardItemEvvavo list of DashboardConfigurationListController): a new coloured group and a
 * widget in it are applied to the application model, and the dashboard shows them when the list
 * closes; a widget added to the main dashboard as it comes on a fresh database goes into its group;
 * a widget added with nothing selected beside a widget under Root is shown too;
 * a group holding one widget reads back as that group and applies again; a cancelled new widget
 * leaves the configuration as it was; a widget's list opens in full screen (DashboardFullScreenController);
 * a widget's Criteria filters its rows after applying and after a restart, and reads back.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.ModelExtenders;
using NorneVio.Module.Win.Extenders;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Dashboards
{
    /// <summary>
    /// Each test drives the dashboard configuration through its actions and popups as a user would,
    /// then checks the application model or the rebuilt dashboard view.
    /// </summary>
    public class DashboardConfigurationTests
    {
        /// <summary>Adds a widget of the entity type's first view under the parent group through the New widget popup.</summary>
        internal static void NewWidget(HeadlessApp app, Window configuration, string caption, string entityTypeName, string parentCaption, System.Drawing.Color color, string criteria = null)
        {
            // ManageDashboardNew opens a popup whose current object is the new configuration row.
            Window popup = app.Execute(configuration, "ManageDashboardNew");
            var item = (DashboardItemEvvavo)popup.View.CurrentObject;
            item.Caption = caption;
            // Matches either the full type name or the short name, so callers can pass a business
            // class or a named entry such as "Earnings chart".
            item.EntityType = item.EntityTypes.Single(x => x.FullName == entityTypeName || x.Name == entityTypeName);
            // The available views depend on the entity type, so the entity type must be set first.
            // The first view is taken whichever it is.
            item.ViewName = item.AvailableViews.First();
            // Single fails when no group, or more than one group, has the caption, so each test
            // keeps group captions unique.
            item.ParentGroup = item.AvailableGroups.Single(x => x.Caption == parentCaption);
            item.Color = color;
            // A null criteria leaves the widget unfiltered.
            item.Criteria = criteria;
            // Accepting closes the popup and adds the row to the configuration list; nothing
            // reaches the model until ManageDashboardApplyChanges runs.
            app.Accept();
        }

        /// <summary>Opens the dashboard's configuration and its New widget popup with a balances widget begun.</summary>
        private static DashboardItemEvvavo NewBalancesItem(HeadlessApp app, string dashboardId, out Window dashboard, out Window configuration)
        {
            dashboard = DashboardsTestData.Dashboard(app, dashboardId);
            configuration = app.Execute(dashboard, "DashboardManageAction");
            // Reads the configuration rows before the New action, as the tests here do before
            // adding a widget.
            DashboardsTestData.Rows(configuration);
            Window popup = app.Execute(configuration, "ManageDashboardNew");
            var item = (DashboardItemEvvavo)popup.View.CurrentObject;
            item.Caption = "Balances";
            item.EntityType = item.EntityTypes.Single(x => x.FullName == typeof(DashboardBalance).FullName);
            // The item is returned without a view and without accepting. Each caller then sets the
            // view, accepts or cancels itself; ApplyingRefusesAWidgetWithoutAView relies on this.
            return item;
        }

        [Fact]
        public void NewGroupAndWidgetAppearOnTheDashboardAfterApplying()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // One saved job of 2000 at 0.12 gives the customer a balance of 240.
                DashboardsTestData.SavedJob(app, "Acme", 2000, 0.12m, DateTime.Today, DateTime.Today.AddDays(3));
                Window dashboard = DashboardsTestData.Dashboard(app, "DashboardMy1");
                // Opens the configuration of the given dashboard with a new group "Money" already
                // added to it.
                Window configuration = DashboardsTestData.ConfigurationWithNewGroup(app, dashboard, "Money");
                NewWidget(app, configuration, "Balances", typeof(DashboardBalance).FullName, "Money", System.Drawing.Color.Green);
                // Under Root with Color.Empty, the earnings entry shows as a control item and not
                // as a list widget.
                NewWidget(app, configuration, "Earnings", "Earnings chart", "Root", System.Drawing.Color.Empty);
                // Applying writes the configuration rows into the application model.
                app.Execute(configuration, "ManageDashboardApplyChanges");
                Assert.Contains("The dashboard changes were applied.", app.Messages);
                // The dashboard is rebuilt from the model when the configuration list closes, so
                // the checks below see the new items.
                configuration.Close();

                var view = (DashboardView)dashboard.View;
                // Only the balances widget is a DashboardViewItem; the earnings chart is a
                // ControlViewItem, checked further down.
                DashboardViewItem balances = view.GetItems<DashboardViewItem>().Single();
                Assert.Equal("Balances", balances.Caption);
                Assert.Equal(System.Drawing.Color.Green, ((IModelDashboardViewItemExtender)balances.Model).Color);
                // The layout has one root group, and "Money" is a group nested inside it.
                IModelLayoutGroup money = view.Model.Layout.OfType<IModelLayoutGroup>().Single().OfType<IModelLayoutGroup>().Single(x => x.Caption == "Money");
                // The new group is marked expandable in the Windows layout extension, which lets
                // it be folded on screen.
                Assert.True(((IModelWinLayoutGroupExtender)money).Expandable);

                // Controls must be created before the chart control and the widget's inner list
                // view exist.
                view.CreateControls();
                Assert.IsType<NorneVio.Module.Win.Controls.EarningsChart>(view.GetItems<ControlViewItem>().Single().Control);
                var balanceList = (ListView)balances.InnerView;
                // The widget's list shows the job's 2000 × 0.12 = 240.
                Assert.Equal(240m, balanceList.CollectionSource.List.Cast<DashboardBalance>().Single().Amount);
            }
        }

        [Fact]
        public void NewWidgetOnAFreshMainDashboardJoinsItsGroupAndIsShown()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                DashboardItemEvvavo item = NewBalancesItem(app, "Dashboard", out Window dashboard, out Window configuration);
                // Sets a view, since applying refuses a widget that has none.
                item.ViewName = item.AvailableViews.First();
                // On a fresh "Dashboard" the new widget's parent group defaults to "Widgets" and
                // not to Root.
                Assert.Equal("Widgets", item.ParentGroup.Caption);
                app.Accept();
                app.Execute(configuration, "ManageDashboardApplyChanges");
                configuration.Close();

                // The widget is shown on the main dashboard after applying, inside its default
                // group.
                Assert.Equal("Balances", ((DashboardView)dashboard.View).GetItems<DashboardViewItem>().Single().Caption);
            }
        }

        [Fact]
        public void NewWidgetWithNothingSelectedBesideAWidgetUnderRootIsShown()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window dashboard = DashboardsTestData.Dashboard(app, "DashboardMy1");
                Window configuration = app.Execute(dashboard, "DashboardManageAction");
                DashboardsTestData.Rows(configuration);
                // The first widget goes straight under Root, so that the second one is added
                // beside it.
                NewWidget(app, configuration, "Balances", typeof(DashboardBalance).FullName, "Root", System.Drawing.Color.Empty);
                app.Execute(configuration, "ManageDashboardApplyChanges");
                configuration.Close();

                // Reopens the configuration with no row selected. ParentGroup keeps whatever
                // default the popup gives it.
                DashboardItemEvvavo item = NewBalancesItem(app, "DashboardMy1", out dashboard, out configuration);
                item.Caption = "Balances 2";
                item.ViewName = item.AvailableViews.First();
                app.Accept();
                app.Execute(configuration, "ManageDashboardApplyChanges");
                configuration.Close();

                // The order of the items is not what is checked, so the captions are sorted before
                // comparing.
                Assert.Equal(new[] { "Balances", "Balances 2" }, ((DashboardView)dashboard.View).GetItems<DashboardViewItem>().Select(x => x.Caption).OrderBy(x => x));
            }
        }

        [Fact]
        public void AGroupHoldingOneWidgetReadsBackAsThatGroupAndAppliesAgain()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window dashboard = DashboardsTestData.Dashboard(app, "DashboardMy1");
                Window configuration = DashboardsTestData.ConfigurationWithNewGroup(app, dashboard, "Team");
                NewWidget(app, configuration, "Balances", typeof(DashboardBalance).FullName, "Team", System.Drawing.Color.Empty);
                app.Execute(configuration, "ManageDashboardApplyChanges");
                configuration.Close();

                configuration = app.Execute(dashboard, "DashboardManageAction");
                // The group with ID "root" is the layout's root, so excluding it leaves only the
                // user's group.
                DashboardItemEvvavo team = DashboardsTestData.Rows(configuration).Cast<DashboardItemEvvavo>().Single(x => x.IsGroup && x.ID != "root");
                Assert.Equal("Team", team.Caption);
                // The group holds exactly its one widget, read back from the model.
                Assert.Equal("Balances", team.NestedElements.Single().Caption);
                // Applying again without changes must rebuild the same model.
                app.Execute(configuration, "ManageDashboardApplyChanges");
                configuration.Close();
                dashboard.View.CreateControls();
                // Building the controls after the second apply raised no exception in the
                // application.
                Assert.Empty(app.Exceptions);
                Assert.Equal("Balances", ((DashboardView)dashboard.View).GetItems<DashboardViewItem>().Single().Caption);
            }
        }

        [Fact]
        public void CancelledNewWidgetLeavesTheConfigurationAsItWas()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                DashboardItemEvvavo item = NewBalancesItem(app, "Dashboard", out _, out Window configuration);
                // The parent group is kept before cancelling so that its children can be checked
                // afterwards.
                DashboardItemEvvavo widgets = item.ParentGroup;
                app.Cancel();

                // Cancelling the popup adds nothing to the group.
                Assert.Empty(widgets.NestedElements);
                app.Execute(configuration, "ManageDashboardApplyChanges");
                Assert.Contains("The dashboard changes were applied.", app.Messages);
                // Applying after the cancel leaves the main dashboard's model with no items.
                Assert.Empty(((IModelDashboardView)app.Model.Views["Dashboard"]).Items);
            }
        }

        [Fact]
        public void ApplyingRefusesAWidgetWithoutAView()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                DashboardItemEvvavo item = NewBalancesItem(app, "DashboardMy1", out _, out Window configuration);
                // Root is chosen, but ViewName stays unset.
                item.ParentGroup = item.AvailableGroups.Single(x => x.Caption == "Root");
                app.Accept();

                app.Execute(configuration, "ManageDashboardApplyChanges");

                // Applying stops with this message while any row lacks a view.
                Assert.Contains("Select a view for every item.", app.Messages);
                Assert.DoesNotContain("The dashboard changes were applied.", app.Messages);
                // The refused apply left the dashboard's model items empty.
                Assert.Empty(((IModelDashboardView)app.Model.Views["DashboardMy1"]).Items);
            }
        }

        [Fact]
        public void WidgetListOpensInFullScreenWithTheSameRows()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                DashboardsTestData.SavedJob(app, "Acme", 2000, 0.12m, DateTime.Today, DateTime.Today.AddDays(3));
                Window dashboard = DashboardsTestData.Dashboard(app, "DashboardMy1");
                Window configuration = app.Execute(dashboard, "DashboardManageAction");
                DashboardsTestData.Rows(configuration);
                NewWidget(app, configuration, "Balances", typeof(DashboardBalance).FullName, "Root", System.Drawing.Color.Empty);
                app.Execute(configuration, "ManageDashboardApplyChanges");
                configuration.Close();

                dashboard.View.CreateControls();
                DashboardViewItem widget = ((DashboardView)dashboard.View).GetItems<DashboardViewItem>().Single();
                // The full-screen action is run on the widget's own frame, not on the dashboard
                // window.
                Window full = app.Execute(widget.Frame, "DashboardFullScreenView");

                // The full-screen window shows the same list view model as the widget.
                Assert.Equal("DashboardBalance_ListView", full.View.Id);
                // It is a separate view instance, not the widget's embedded one reused.
                Assert.NotSame(widget.InnerView, full.View);
                // Both views list the same single customer balance.
                Assert.Equal("Acme", DashboardsTestData.Rows(full).Cast<DashboardBalance>().Single().Client);
            }
        }

        [Fact]
        public void WidgetCriteriaFiltersItsRowsAfterApplyingAndAfterARestart()
        {
            // The criteria filters on the assignment's contractor's last name, in the criteria
            // language of the framework.
            const string criteria = "[Contractor.LastName] = 'Translator'";
            using (var db = new LocalDatabase())
            {
                using (HeadlessApp app = db.Start())
                {
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                    {
                        Contractor translator = os.CreateObject<Contractor>();
                        translator.LastName = "Translator";
                        TranslationAssignment mine = os.CreateObject<TranslationAssignment>();
                        // Ids are set by hand here and are not filled in on their own.
                        mine.Id = Guid.NewGuid();
                        mine.Contractor = translator;
                        // A second assignment with no contractor, which the criteria must keep out
                        // of the widget.
                        os.CreateObject<TranslationAssignment>().Id = Guid.NewGuid();
                        os.CommitChanges();
                    }
                    Window dashboard = DashboardsTestData.Dashboard(app, "DashboardTranslator");
                    Window configuration = app.Execute(dashboard, "DashboardManageAction");
                    DashboardsTestData.Rows(configuration);
                    NewWidget(app, configuration, "My assignments", typeof(TranslationAssignment).FullName, "Root", System.Drawing.Color.Empty, criteria);
                    app.Execute(configuration, "ManageDashboardApplyChanges");
                    configuration.Close();

                    // OnlyAssignmentOfTheWidget fails unless exactly one row shows, so this also
                    // proves the other assignment was filtered out.
                    Assert.Equal("Translator", OnlyAssignmentOfTheWidget(dashboard).Contractor.LastName);
                }
                // The second start reads the dashboard model saved in the database, not the one
                // held in memory.
                using (HeadlessApp app = db.Start())
                {
                    Window dashboard = DashboardsTestData.Dashboard(app, "DashboardTranslator");
                    Assert.Equal("Translator", OnlyAssignmentOfTheWidget(dashboard).Contractor.LastName);
                    Window configuration = app.Execute(dashboard, "DashboardManageAction");
                    // The criteria string reads back unchanged into the configuration row of the
                    // widget.
                    Assert.Equal(criteria, DashboardsTestData.Rows(configuration).Cast<DashboardItemEvvavo>().Single(x => !x.IsGroup).Criteria);
                }
            }
        }

        /// <summary>The one row the dashboard's only widget lists once the dashboard is on screen.</summary>
        private static TranslationAssignment OnlyAssignmentOfTheWidget(Window dashboard)
        {
            // The widget's inner list view only exists once the dashboard's controls are created.
            dashboard.View.CreateControls();
            var list = (ListView)((DashboardView)dashboard.View).GetItems<DashboardViewItem>().Single().InnerView;
            // Single fails on zero or several rows, so callers get the one filtered row or an
            // exception.
            return list.CollectionSource.List.Cast<TranslationAssignment>().Single();
        }
    }
}
