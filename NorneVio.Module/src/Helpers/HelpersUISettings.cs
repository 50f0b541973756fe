/*
 * Hides the parts of the XAF application model that belong to features switched off in a
 * UISettings object, then saves the model. For each disabled feature it removes navigation
 * entries, detail-view layout items and groups, and list-view columns. ApplySettings is the only
 * entry point and keeps a fixed order: first it undoes earlier model changes for the navigation
 * tree and for every view whose feature flag changed, then it runs one Apply method per feature,
 * then it saves. All methods share only application.Model, which they edit in place. Each Apply
 * method returns at once when its feature is on, so bringing a feature back depends on the undo
 * step that runs before it. The private helpers search nested layout groups and tabbed groups for
 * an element by id, and they do nothing on a null view or an id that is not found.
 */
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Has no fields. All state is kept in the application model and the UISettings passed to each
    /// call, so the methods depend only on their arguments and on what earlier calls left in that
    /// model.
    /// </summary>
    public static class HelpersUISettings
    {
        /// <summary>
        /// Expects non-null application and settings, because both are dereferenced without a
        /// check. The order matters: the undo steps must come before the Apply methods, because
        /// undoing afterwards would bring back items the Apply methods had just removed.
        /// SaveModelChanges must come last so that the saved model holds the final layout.
        /// </summary>
        public static void ApplySettings(XafApplication application, UISettings settings)
        {
            // When AffectedViews contains "Navigation tree", the whole NavigationItems node is
            // reverted with Undo. Menu entries removed under earlier settings then come back, and
            // only the removals below decide which entries are hidden now. Navigation entries are
            // not reset anywhere else, so without this marker an entry removed earlier stays
            // removed. The pattern match skips the undo when the node is missing or is not a
            // ModelNode.
            if (settings.AffectedViews.Contains("Navigation tree") && application.Model.GetNode("NavigationItems") is ModelNode node)
            {
                node.Undo();
            }

            // Some views should be refreshed after changes in UI Settings. E.g. to remove reference "Quote" to the Quotes are everywhere.
            ResetNecessaryViews(application, settings);

            // Each Apply method checks its own flag and returns early when the feature is on.
            // Several of them edit the same views. When a later method asks for an id that an
            // earlier one already removed, the lookup finds nothing and the call changes nothing.
            ApplyTranslationProjects(application, settings);
            // ApplyTranslationAssignments also calls ApplyDashboardManager itself, which runs
            // again a few lines below. The second call finds the dashboard entry already gone, or
            // keeps it because the DashboardManager flag is true.
            ApplyTranslationAssignments(application, settings);
            ApplyReceivablesPayables(application, settings);
            ApplyQuotes(application, settings);
            ApplyNotifications(application, settings);
            ApplyFavorites(application, settings);
            ApplyDashboardTranslator(application, settings);
            ApplyDashboardManager(application, settings);
            ApplyMailSender(application, settings);
            ApplySecuritySystem(application, settings);
            ApplyChecklists(application, settings);
            ApplyPredefinedSetOfTasks(application, settings);

            // These three settings strip single fields and columns from TranslationJob views only.
            // They never touch navigation entries, so ResetNecessaryViews alone is enough to
            // restore what they removed.
            ApplyTranslationJobsClientRef(application, settings);
            ApplyTranslationJobsLanguagePair(application, settings);
            ApplyTranslationJobsFuzzyScheme(application, settings);

            // Writes the model differences produced by the undo and removal steps to the
            // application's model store.
            application.SaveModelChanges();
        }

        // Some views should be refreshed after changes in UI Settings. E.g. to remove reference "Quote" to the Quotes are everywhere.
        private static void ResetNecessaryViews(XafApplication application, UISettings settings)
        {
            // For every feature whose Changed flag is set, this resets the Items and Layout of
            // each detail view and the Columns of each list view that the matching Apply method
            // edits. The later Apply step then starts from an unmodified view. These lists must
            // stay in step with the Apply methods: a view that an Apply method edits but that is
            // not reset here keeps a removed element after the feature is switched back on.
            // Features that only touch navigation, such as notifications, mail sender, dashboards,
            // security and task sets, have no block here and rely on the navigation undo in
            // ApplySettings.
            var model = application.Model;
            if (settings.TranslationProjectsChanged)
            {
                // Covers the views that ApplyTranslationProjects edits: the quote, translation
                // job, customer and expense detail views, and the quote, job and expense lists
                // below.
                ResetDetailViewChanges(model.Views["Quote_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Quote_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Customer_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Customer_DetailView_Limited"] as IModelDetailView);
                var expenseView = model.Views["Expense_DetailView"] as IModelDetailView;
                ResetDetailViewChanges(expenseView);
                if (!settings.TranslationProjects)
                {
                    RemoveItemFromDetailView(expenseView, "TranslationProject");
                }

                ResetListViewChanges(model.Views["Quote_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["Quote_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView);
                ResetListViewChanges(model.Views["Expense_ListView"] as IModelListView);
            }
            if (settings.TranslationAssignmentsChanged)
            {
                // Matches the views that ApplyTranslationAssignments edits. Besides the job views,
                // these are the customer and expense views, the job-detail views and the three
                // project detail variants, plus the job-detail and project list views.
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Customer_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Customer_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Expense_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJobDetail_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationProject_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationProject_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationProject_DetailView_SmallScreens"] as IModelDetailView);

                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_TranslationJobDetailCollection_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJobDetail_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationProject_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationProject_ListView_Limited"] as IModelListView);
            }
            if (settings.ReceivablesPayablesChanged)
            {
                // Only detail views are listed, because ApplyReceivablesPayables changes no list
                // views and no navigation entries. The assignment view ids end in TaskFirst, as in
                // the Apply method.
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationAssignment_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationAssignment_DetailView_TaskFirst"] as IModelDetailView);
            }
            if (settings.QuotesChanged)
            {
                // Includes the MailSenderMessage views because ApplyQuotes removes the Quote field
                // and column there as well as from the job and customer views.
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Customer_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["Customer_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["MailSenderMessage_DetailView"] as IModelDetailView);

                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView);
                ResetListViewChanges(model.Views["MailSenderMessage_ListView"] as IModelListView);
            }
            if (settings.ChecklistsChanged)
            {
                // Matches ApplyChecklists, which edits job, project and assignment detail views
                // and the job and assignment lists that show the UncompletedTodo column.
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationProject_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationProject_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationProject_DetailView_SmallScreens"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationAssignment_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationAssignment_DetailView_TaskFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationAssignment_DetailView_Limited"] as IModelDetailView);

                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationAssignment_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationAssignment_ListView_Ungrouped"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationAssignment_ListView_Vendor"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationAssignment_RecentList"] as IModelListView);
            }
            if (settings.TranslationJobsClientRefChanged)
            {
                // The client reference, language pair and fuzzy scheme settings each edit the same
                // four job detail views and five job lists. All three blocks therefore reset this
                // identical set of views.
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);

                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView);
            }
            if (settings.TranslationJobsLanguagePairChanged)
            {
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);

                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView);
            }
            if (settings.TranslationJobFuzzySchemeChanged)
            {
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView);
                ResetDetailViewChanges(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView);

                ResetListViewChanges(model.Views["TranslationJob_ListView"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Banded"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_Limited"] as IModelListView);
                ResetListViewChanges(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView);
            }
        }

        /// <summary>
        /// Runs only when the project feature is off. It removes the project list from the
        /// Workspace menu group, the project fields from quote, job, customer and expense detail
        /// views, and the project column from quote, job and expense lists.
        /// </summary>
        private static void ApplyTranslationProjects(XafApplication application, UISettings settings)
        {
            // A true flag means the feature is on. The method then leaves the model alone, relying
            // on ResetNecessaryViews and the navigation undo to have restored anything that
            // earlier settings removed.
            if (settings.TranslationProjects)
            {
                return;
            }
            var model = application.Model;

            // NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                // Menu entries are found by Id at two levels: first the group directly under the
                // root (here "Workspace"), then the entry inside that group. A missing group or
                // entry falls through the null checks, so the model is left unchanged.
                var workspace = navigationItems.Items.FirstOrDefault(x => x.Id == "Workspace");
                if (workspace != null)
                {
                    var projectsListView = workspace.Items.FirstOrDefault(x => x.Id == "TranslationProject_ListView");
                    projectsListView?.Remove();
                }
            }

            // DetailViews
            RemoveItemFromDetailView(model.Views["Quote_DetailView"] as IModelDetailView, "TranslationProject");
            // Both quote views hold the project as an element with id TranslationProject.
            // RemoveItemFromDetailView removes the layout item with that id and also the view item
            // with that id.
            RemoveItemFromDetailView(model.Views["Quote_DetailView_Limited"] as IModelDetailView, "TranslationProject");
            // Each job detail variant loses two elements, TranslationProjectBig and Project. Any
            // id a given variant lacks is simply not found, and that view stays as it is.
            var translationJobView = model.Views["TranslationJob_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView, "TranslationProjectBig");
            RemoveItemFromDetailView(translationJobView, "Project");
            var translationJobView_TasksFirst = model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_TasksFirst, "TranslationProjectBig");
            RemoveItemFromDetailView(translationJobView_TasksFirst, "Project");
            var translationJobView_Limited = model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_Limited, "TranslationProjectBig");
            RemoveItemFromDetailView(translationJobView_Limited, "Project");
            var translationJobView_Simplified = model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_Simplified, "TranslationProjectBig");
            RemoveItemFromDetailView(translationJobView_Simplified, "Project");
            var customerView = model.Views["Customer_DetailView"] as IModelDetailView;
            // The group is removed first, which takes its content with it. The item call that
            // follows then finds no layout item, but it still removes the
            // TranslationProjectCollection view item from Items.
            RemoveGroupFromDetailView(customerView, "TranslationProjects");
            RemoveItemFromDetailView(customerView, "TranslationProjectCollection");
            var customerView_Limited = model.Views["Customer_DetailView_Limited"] as IModelDetailView;
            RemoveGroupFromDetailView(customerView_Limited, "TranslationProjects");
            RemoveItemFromDetailView(customerView_Limited, "TranslationProjectCollection");
            RemoveItemFromDetailView(model.Views["Expense_DetailView"] as IModelDetailView, "TranslationProject");

            // ListViews
            RemoveItemFromListView(model.Views["Quote_ListView"] as IModelListView, "TranslationProject");
            // Job lists name the project column TranslationProjectBig, while the quote and expense
            // lists call it TranslationProject, so each call must use the id of its own view.
            RemoveItemFromListView(model.Views["Quote_ListView_Limited"] as IModelListView, "TranslationProject");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Banded"] as IModelListView, "TranslationProjectBig");
            RemoveItemFromListView(model.Views["TranslationJob_ListView"] as IModelListView, "TranslationProjectBig");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView, "TranslationProjectBig");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "TranslationProjectBig");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView, "TranslationProjectBig");
            RemoveItemFromListView(model.Views["Expense_ListView"] as IModelListView, "TranslationProject");
        }

        /// <summary>
        /// Runs when assignments are off and reaches the most views. It removes menu entries under
        /// Workspace and Reference data and the manager dashboard. It also removes fields, groups
        /// and columns for assignees, responsible persons, workflows, margins, assigned amounts and
        /// messages from job, job-detail, project, customer and expense views.
        /// </summary>
        private static void ApplyTranslationAssignments(XafApplication application, UISettings settings)
        {
            if (settings.TranslationAssignments)
            {
                return;
            }
            var model = application.Model;

            // NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                // Removes the incoming invoice, outgoing payment and assignment lists from the
                // Workspace group. Each lookup is independent, so a missing entry does not stop
                // the others from being removed.
                var workspace = navigationItems.Items.FirstOrDefault(x => x.Id == "Workspace");
                if (workspace != null)
                {
                    var invoiceInListView = workspace.Items.FirstOrDefault(x => x.Id == "InvoiceIn_ListView");
                    invoiceInListView?.Remove();
                    var paymentOutListView = workspace.Items.FirstOrDefault(x => x.Id == "PaymentOut_ListView");
                    paymentOutListView?.Remove();
                    var assignmentListView = workspace.Items.FirstOrDefault(x => x.Id == "TranslationAssignment_ListView");
                    assignmentListView?.Remove();
                }
                // The group id "Reference data" contains a space and must match the model exactly.
                // Otherwise the whole block is skipped and the automation rule, contractor and
                // workflow lists stay visible.
                var referenceData = navigationItems.Items.FirstOrDefault(x => x.Id == "Reference data");
                if (referenceData != null)
                {
                    var automationRuleListView = referenceData.Items.FirstOrDefault(x => x.Id == "AutomationRule_ListView");
                    automationRuleListView?.Remove();
                    var contractorListView = referenceData.Items.FirstOrDefault(x => x.Id == "Contractor_ListView");
                    contractorListView?.Remove();
                    var workflowListView = referenceData.Items.FirstOrDefault(x => x.Id == "Workflow_ListView");
                    workflowListView?.Remove();
                }
            }

            // Dashboards
            ApplyDashboardManager(application, settings);

            // Detail Views
            var translationJobView = model.Views["TranslationJob_DetailView"] as IModelDetailView;
            // Some ids, such as TranslationAssignmentCollection and DocumentMessageCollection,
            // name both a layout item and a layout group, so both helpers are called. The item
            // helper only collects layout view items and the group helper only groups, so neither
            // call removes the other's element. If removing the item already emptied and removed
            // its group, the group call finds nothing and returns.
            RemoveItemFromDetailView(translationJobView, "ResponsiblePerson");
            RemoveItemFromDetailView(translationJobView, "TranslationAssignmentCollection");
            RemoveItemFromDetailView(translationJobView, "DocumentMessageCollection");
            RemoveGroupFromDetailView(translationJobView, "TranslationAssignmentCollection");
            RemoveGroupFromDetailView(translationJobView, "Messages");
            RemoveGroupFromDetailView(translationJobView, "DocumentMessageCollection");
            var translationJobView_TasksFirst = model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_TasksFirst, "ResponsiblePerson");
            RemoveItemFromDetailView(translationJobView_TasksFirst, "TranslationAssignmentCollection");
            RemoveItemFromDetailView(translationJobView_TasksFirst, "DocumentMessageCollection");
            RemoveGroupFromDetailView(translationJobView_TasksFirst, "TranslationAssignmentCollection");
            RemoveGroupFromDetailView(translationJobView_TasksFirst, "Messages");
            RemoveGroupFromDetailView(translationJobView_TasksFirst, "DocumentMessageCollection");
            // The limited job view has only the Messages group and the message collection removed
            // here.
            var translationJobView_Limited = model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView;
            RemoveGroupFromDetailView(translationJobView_Limited, "Messages");
            RemoveItemFromDetailView(translationJobView_Limited, "DocumentMessageCollection");
            var translationJobView_Simplified = model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_Simplified, "ResponsiblePerson");
            RemoveGroupFromDetailView(translationJobView_Simplified, "Messages");
            RemoveItemFromDetailView(translationJobView_Simplified, "DocumentMessageCollection");
            var customerView = model.Views["Customer_DetailView"] as IModelDetailView;
            RemoveGroupFromDetailView(customerView, "TranslationProjects");
            RemoveItemFromDetailView(customerView, "TranslationProjectCollection");
            var customerView_Limited = model.Views["Customer_DetailView_Limited"] as IModelDetailView;
            RemoveGroupFromDetailView(customerView_Limited, "TranslationProjects");
            RemoveItemFromDetailView(customerView_Limited, "TranslationProjectCollection");
            RemoveItemFromDetailView(model.Views["Expense_DetailView"] as IModelDetailView, "TranslationProject");
            // The job-detail form loses its assignee field, the assigned and unassigned
            // quantities, and the collection of assignment details.
            var translationJobDetailView = model.Views["TranslationJobDetail_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobDetailView, "Assignee");
            RemoveItemFromDetailView(translationJobDetailView, "QuantityAssigned");
            RemoveItemFromDetailView(translationJobDetailView, "QuantityUnassigned");
            RemoveItemFromDetailView(translationJobDetailView, "TranslationAssignmentDetailCollection");
            // The three project detail variants get the same six items and four groups removed.
            // ResetNecessaryViews resets all three when TranslationAssignmentsChanged is set.
            var translationProjectView = model.Views["TranslationProject_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(translationProjectView, "DocumentMessageCollection");
            RemoveItemFromDetailView(translationProjectView, "ResponsiblePerson");
            RemoveItemFromDetailView(translationProjectView, "TranslationAssignmentCollection");
            RemoveItemFromDetailView(translationProjectView, "TranslationAssignmentTasks");
            RemoveItemFromDetailView(translationProjectView, "UndeliveredAssignments");
            RemoveItemFromDetailView(translationProjectView, "Workflow");
            RemoveGroupFromDetailView(translationProjectView, "TranslationAssignmentCollection");
            RemoveGroupFromDetailView(translationProjectView, "DocumentMessageCollection");
            RemoveGroupFromDetailView(translationProjectView, "TranslationAssignmentTasks");
            RemoveGroupFromDetailView(translationProjectView, "InvoicesIncoming");
            var translationProjectView_Limited = model.Views["TranslationProject_DetailView_Limited"] as IModelDetailView;
            RemoveItemFromDetailView(translationProjectView_Limited, "DocumentMessageCollection");
            RemoveItemFromDetailView(translationProjectView_Limited, "ResponsiblePerson");
            RemoveItemFromDetailView(translationProjectView_Limited, "TranslationAssignmentCollection");
            RemoveItemFromDetailView(translationProjectView_Limited, "TranslationAssignmentTasks");
            RemoveItemFromDetailView(translationProjectView_Limited, "UndeliveredAssignments");
            RemoveItemFromDetailView(translationProjectView_Limited, "Workflow");
            RemoveGroupFromDetailView(translationProjectView_Limited, "TranslationAssignmentCollection");
            RemoveGroupFromDetailView(translationProjectView_Limited, "DocumentMessageCollection");
            RemoveGroupFromDetailView(translationProjectView_Limited, "TranslationAssignmentTasks");
            RemoveGroupFromDetailView(translationProjectView_Limited, "InvoicesIncoming");
            var translationProjectView_SmallScreens = model.Views["TranslationProject_DetailView_SmallScreens"] as IModelDetailView;
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "DocumentMessageCollection");
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "ResponsiblePerson");
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "TranslationAssignmentCollection");
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "TranslationAssignmentTasks");
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "UndeliveredAssignments");
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "Workflow");
            RemoveGroupFromDetailView(translationProjectView_SmallScreens, "TranslationAssignmentCollection");
            RemoveGroupFromDetailView(translationProjectView_SmallScreens, "DocumentMessageCollection");
            RemoveGroupFromDetailView(translationProjectView_SmallScreens, "TranslationAssignmentTasks");
            RemoveGroupFromDetailView(translationProjectView_SmallScreens, "InvoicesIncoming");

            // ListViews
            var translationJobView_Banded = model.Views["TranslationJob_ListView_Banded"] as IModelListView;
            // Each of the five job lists loses the same seven columns.
            RemoveItemFromListView(translationJobView_Banded, "ResponsiblePerson");
            RemoveItemFromListView(translationJobView_Banded, "AssignedAmount");
            RemoveItemFromListView(translationJobView_Banded, "AssignedQuantity");
            RemoveItemFromListView(translationJobView_Banded, "Contractors");
            RemoveItemFromListView(translationJobView_Banded, "Margin");
            RemoveItemFromListView(translationJobView_Banded, "MarginPercentage");
            RemoveItemFromListView(translationJobView_Banded, "UndeliveredAssignments");
            var translationJobListView = model.Views["TranslationJob_ListView"] as IModelListView;
            RemoveItemFromListView(translationJobListView, "ResponsiblePerson");
            RemoveItemFromListView(translationJobListView, "AssignedAmount");
            RemoveItemFromListView(translationJobListView, "AssignedQuantity");
            RemoveItemFromListView(translationJobListView, "Contractors");
            RemoveItemFromListView(translationJobListView, "Margin");
            RemoveItemFromListView(translationJobListView, "MarginPercentage");
            RemoveItemFromListView(translationJobListView, "UndeliveredAssignments");
            var translationJobView_Dashboard = model.Views["TranslationJob_ListView_Dashboard"] as IModelListView;
            RemoveItemFromListView(translationJobView_Dashboard, "ResponsiblePerson");
            RemoveItemFromListView(translationJobView_Dashboard, "AssignedAmount");
            RemoveItemFromListView(translationJobView_Dashboard, "AssignedQuantity");
            RemoveItemFromListView(translationJobView_Dashboard, "Contractors");
            RemoveItemFromListView(translationJobView_Dashboard, "Margin");
            RemoveItemFromListView(translationJobView_Dashboard, "MarginPercentage");
            RemoveItemFromListView(translationJobView_Dashboard, "UndeliveredAssignments");
            var translationJobListView_Limited = model.Views["TranslationJob_ListView_Limited"] as IModelListView;
            RemoveItemFromListView(translationJobListView_Limited, "ResponsiblePerson");
            RemoveItemFromListView(translationJobListView_Limited, "AssignedAmount");
            RemoveItemFromListView(translationJobListView_Limited, "AssignedQuantity");
            RemoveItemFromListView(translationJobListView_Limited, "Contractors");
            RemoveItemFromListView(translationJobListView_Limited, "Margin");
            RemoveItemFromListView(translationJobListView_Limited, "MarginPercentage");
            RemoveItemFromListView(translationJobListView_Limited, "UndeliveredAssignments");
            var translationJobView_WithDetails = model.Views["TranslationJob_ListView_WithDetails"] as IModelListView;
            RemoveItemFromListView(translationJobView_WithDetails, "ResponsiblePerson");
            RemoveItemFromListView(translationJobView_WithDetails, "AssignedAmount");
            RemoveItemFromListView(translationJobView_WithDetails, "AssignedQuantity");
            RemoveItemFromListView(translationJobView_WithDetails, "Contractors");
            RemoveItemFromListView(translationJobView_WithDetails, "Margin");
            RemoveItemFromListView(translationJobView_WithDetails, "MarginPercentage");
            RemoveItemFromListView(translationJobView_WithDetails, "UndeliveredAssignments");
            // The job-detail collection shown inside a job and the standalone job-detail list get
            // the same three columns removed.
            var translationJobDetailCollection_ListView = model.Views["TranslationJob_TranslationJobDetailCollection_ListView"] as IModelListView;
            RemoveItemFromListView(translationJobDetailCollection_ListView, "QuantityAssigned");
            RemoveItemFromListView(translationJobDetailCollection_ListView, "QuantityUnassigned");
            RemoveItemFromListView(translationJobDetailCollection_ListView, "Assignee");
            var translationJobDetailView_ListView = model.Views["TranslationJobDetail_ListView"] as IModelListView;
            RemoveItemFromListView(translationJobDetailView_ListView, "QuantityAssigned");
            RemoveItemFromListView(translationJobDetailView_ListView, "QuantityUnassigned");
            RemoveItemFromListView(translationJobDetailView_ListView, "Assignee");
            // Both project lists lose the same five columns, including the workflow and automation
            // rule columns whose menu entries were removed above.
            var translationProjectView_ListView = model.Views["TranslationProject_ListView"] as IModelListView;
            RemoveItemFromListView(translationProjectView_ListView, "UndeliveredAssignments");
            RemoveItemFromListView(translationProjectView_ListView, "AmountAssigned");
            RemoveItemFromListView(translationProjectView_ListView, "AutomationRule");
            RemoveItemFromListView(translationProjectView_ListView, "ResponsiblePerson");
            RemoveItemFromListView(translationProjectView_ListView, "Workflow");
            var translationProjectView_ListView_Limited = model.Views["TranslationProject_ListView_Limited"] as IModelListView;
            RemoveItemFromListView(translationProjectView_ListView_Limited, "UndeliveredAssignments");
            RemoveItemFromListView(translationProjectView_ListView_Limited, "AmountAssigned");
            RemoveItemFromListView(translationProjectView_ListView_Limited, "AutomationRule");
            RemoveItemFromListView(translationProjectView_ListView_Limited, "ResponsiblePerson");
            RemoveItemFromListView(translationProjectView_ListView_Limited, "Workflow");
        }

        /// <summary>
        /// Touches only detail views. It removes the receivable collection from three job detail
        /// variants and the payable collection from two assignment detail variants, in each case as
        /// an item and as a group with the same id.
        /// </summary>
        private static void ApplyReceivablesPayables(XafApplication application, UISettings settings)
        {
            if (settings.ReceivablesPayables)
            {
                return;
            }
            var model = application.Model;

            // Detail Views
            var translationJobView = model.Views["TranslationJob_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView, "TranslationJobReceivableCollection");
            RemoveGroupFromDetailView(translationJobView, "TranslationJobReceivableCollection");
            var translationJobView_TasksFirst = model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_TasksFirst, "TranslationJobReceivableCollection");
            RemoveGroupFromDetailView(translationJobView_TasksFirst, "TranslationJobReceivableCollection");
            var translationJobView_Simplified = model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_Simplified, "TranslationJobReceivableCollection");
            RemoveGroupFromDetailView(translationJobView_Simplified, "TranslationJobReceivableCollection");
            var translationAssignmentView = model.Views["TranslationAssignment_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(translationAssignmentView, "TranslationAssignmentPayableCollection");
            RemoveGroupFromDetailView(translationAssignmentView, "TranslationAssignmentPayableCollection");
            // This view id ends in TaskFirst, while the job views use TasksFirst. The as-cast
            // result is passed straight on, and the helpers do nothing for a null view, so the id
            // must match the model exactly to have any effect.
            var translationAssignmentView_TasksFirst = model.Views["TranslationAssignment_DetailView_TaskFirst"] as IModelDetailView;
            RemoveItemFromDetailView(translationAssignmentView_TasksFirst, "TranslationAssignmentPayableCollection");
            RemoveGroupFromDetailView(translationAssignmentView_TasksFirst, "TranslationAssignmentPayableCollection");
        }

        /// <summary>
        /// Runs when quotes are off. It removes the quote list from Workspace, the Quote reference
        /// from job detail views and mail messages, and the quote collection and group from
        /// customers.
        /// </summary>
        private static void ApplyQuotes(XafApplication application, UISettings settings)
        {
            if (settings.Quotes)
            {
                return;
            }
            var model = application.Model;

            // NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                // The quote list entry sits in the Workspace group, like the project and
                // assignment lists.
                var workspace = navigationItems.Items.FirstOrDefault(x => x.Id == "Workspace");
                if (workspace != null)
                {
                    var quotesListView = workspace.Items.FirstOrDefault(x => x.Id == "Quote_ListView");
                    quotesListView?.Remove();
                }
            }

            // DetailViews
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView"] as IModelDetailView, "Quote");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView, "Quote");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView, "Quote");
            // On customer views the collection item and its group have different ids,
            // QuoteCollection and Quotes, so each is removed by its own id.
            var customerView = model.Views["Customer_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(customerView, "QuoteCollection");
            RemoveGroupFromDetailView(customerView, "Quotes");
            var customerView_Limited = model.Views["Customer_DetailView_Limited"] as IModelDetailView;
            RemoveItemFromDetailView(customerView_Limited, "QuoteCollection");
            RemoveGroupFromDetailView(customerView_Limited, "Quotes");
            // Mail messages also carry a Quote reference, which is hidden in both the message form
            // and the message list.
            RemoveItemFromDetailView(model.Views["MailSenderMessage_DetailView"] as IModelDetailView, "Quote");

            // ListViews
            RemoveItemFromListView(model.Views["TranslationJob_ListView"] as IModelListView, "Quote");
            // Removes the Quote column from the job lists and from the mail message list.
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Banded"] as IModelListView, "Quote");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView, "Quote");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "Quote");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView, "Quote");
            RemoveItemFromListView(model.Views["MailSenderMessage_ListView"] as IModelListView, "Quote");
        }

        /// <summary>
        /// Runs when notifications are off and only removes a menu entry. Views are untouched, so
        /// there is no matching block in ResetNecessaryViews.
        /// </summary>
        private static void ApplyNotifications(XafApplication application, UISettings settings)
        {
            if (settings.Notifications)
            {
                return;
            }
            var model = application.Model;

            // NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                // The notifications list is found under the navigation group with id Default, not
                // Workspace.
                var defaultnode = navigationItems.Items.FirstOrDefault(x => x.Id == "Default");
                if (defaultnode != null)
                {
                    var notificationsListView = defaultnode.Items.FirstOrDefault(x => x.Id == "MyNotification_ListView");
                    notificationsListView?.Remove();
                }
            }
        }

        private static void ApplyFavorites(XafApplication application, UISettings settings)
        {
        }

        /// <summary>
        /// Runs when the mail sender is off. It removes the email account and message template
        /// lists from Reference data and the MailSender entry from the Default group.
        /// </summary>
        private static void ApplyMailSender(XafApplication application, UISettings settings)
        {
            if (settings.MailSender)
            {
                return;
            }

            var model = application.Model;
            //NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                var referenceData = navigationItems.Items.FirstOrDefault(x => x.Id == "Reference data");
                if (referenceData != null)
                {
                    var emailAccountListView = referenceData.Items.FirstOrDefault(x => x.Id == "EmailAccount_ListView");
                    emailAccountListView?.Remove();
                    var messageTemplateListView = referenceData.Items.FirstOrDefault(x => x.Id == "MessageTemplate_ListView");
                    messageTemplateListView?.Remove();
                }
                var defaultnode = navigationItems.Items.FirstOrDefault(x => x.Id == "Default");
                if (defaultnode != null)
                {
                    // The mail sender entry is looked up by the plain id MailSender, unlike the
                    // list entries, whose ids end in _ListView.
                    var mailSenderView = defaultnode.Items.FirstOrDefault(x => x.Id == "MailSender");
                    mailSenderView?.Remove();
                }
            }
        }

        /// <summary>
        /// Removes the DashboardManager entry from Workspace when its flag is false. The call from
        /// ApplyTranslationAssignments goes through the same check, so it removes the entry only
        /// when DashboardManager is false as well.
        /// </summary>
        private static void ApplyDashboardManager(XafApplication application, UISettings settings)
        {
            if (settings.DashboardManager)
            {
                return;
            }

            var model = application.Model;
            //NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                var workspace = navigationItems.Items.FirstOrDefault(x => x.Id == "Workspace");
                if (workspace != null)
                {
                    var dashboardManager = workspace.
                       Items.FirstOrDefault(x => x.Id == "DashboardManager");
                    dashboardManager?.Remove();
                }
            }
        }

        /// <summary>
        /// Works like ApplyDashboardManager for the DashboardTranslator entry in the Workspace
        /// group.
        /// </summary>
        private static void ApplyDashboardTranslator(XafApplication application, UISettings settings)
        {
            if (settings.DashboardTranslator)
            {
                return;
            }

            var model = application.Model;
            //NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                var workspace = navigationItems.Items.FirstOrDefault(x => x.Id == "Workspace");
                if (workspace != null)
                {
                    var dashboardTranslator = workspace.
                       Items.FirstOrDefault(x => x.Id == "DashboardTranslator");
                    dashboardTranslator?.Remove();
                }
            }
        }

    /// <summary>
    /// Runs when the security system is off and removes the role list and the user list from the
    /// Default navigation group.
    /// </summary>
    private static void ApplySecuritySystem(XafApplication application, UISettings settings)
        {
            if (settings.SecuritySystem)
            {
                return;
            }

            var model = application.Model;
            //NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                var defaultnode = navigationItems.Items.FirstOrDefault(x => x.Id == "Default");
                if (defaultnode != null)
                {
                  var securityView = defaultnode.Items.FirstOrDefault(x => x.Id == "PermissionPolicyRole_ListView");
                    securityView?.Remove();

                  // The same variable is reused for the second lookup. Each lookup is followed by
                  // its own null-safe Remove, so a missing role entry does not block removal of
                  // the user entry.
                  securityView = defaultnode.Items.FirstOrDefault(x => x.Id == "PermissionPolicyUserEvvavo_ListView");
                  securityView?.Remove();
                }
            }
        }

        /// <summary>
        /// Runs when checklists are off. It removes the checklist list from Reference data, the
        /// checklist items, open to-dos and checklist group from job, project and assignment detail
        /// views, and the UncompletedTodo column from job and assignment lists.
        /// </summary>
        private static void ApplyChecklists(XafApplication application, UISettings settings)
        {
            if (settings.Checklists)
            {
                return;
            }

            var model = application.Model;

            // NavigationItems
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                var referenceData = navigationItems.Items.FirstOrDefault(x => x.Id == "Reference data");
                if (referenceData != null)
                {
                    var checklistListView = referenceData.Items.FirstOrDefault(x => x.Id == "Checklist_ListView");
                    checklistListView?.Remove();
                }
            }

            // Detail Views
            var translationJobView = model.Views["TranslationJob_DetailView"] as IModelDetailView;
            // Job views name the checklist group Checklist, while project and assignment views use
            // a group with the same id as the item, ChecklistItemCollection.
            RemoveItemFromDetailView(translationJobView, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationJobView, "UncompletedTodo");
            RemoveGroupFromDetailView(translationJobView, "Checklist");
            var translationJobView_TasksFirst = model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_TasksFirst, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationJobView_TasksFirst, "UncompletedTodo");
            RemoveGroupFromDetailView(translationJobView_TasksFirst, "Checklist");
            var translationJobView_Limited = model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_Limited, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationJobView_Limited, "UncompletedTodo");
            RemoveGroupFromDetailView(translationJobView_Limited, "Checklist");
            var translationJobView_Simplified = model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView;
            RemoveItemFromDetailView(translationJobView_Simplified, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationJobView_Simplified, "UncompletedTodo");
            RemoveGroupFromDetailView(translationJobView_Simplified, "Checklist");
            var translationProjectView = model.Views["TranslationProject_DetailView"] as IModelDetailView;
            // Project views have only the checklist collection and its group removed. They have no
            // UncompletedTodo element here.
            RemoveItemFromDetailView(translationProjectView, "ChecklistItemCollection");
            RemoveGroupFromDetailView(translationProjectView, "ChecklistItemCollection");
            var translationProjectView_Limited = model.Views["TranslationProject_DetailView_Limited"] as IModelDetailView;
            RemoveItemFromDetailView(translationProjectView_Limited, "ChecklistItemCollection");
            RemoveGroupFromDetailView(translationProjectView_Limited, "ChecklistItemCollection");
            var translationProjectView_SmallScreens = model.Views["TranslationProject_DetailView_SmallScreens"] as IModelDetailView;
            RemoveItemFromDetailView(translationProjectView_SmallScreens, "ChecklistItemCollection");
            RemoveGroupFromDetailView(translationProjectView_SmallScreens, "ChecklistItemCollection");
            var translationAssignmentView = model.Views["TranslationAssignment_DetailView"] as IModelDetailView;
            RemoveItemFromDetailView(translationAssignmentView, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationAssignmentView, "UncompletedTodo");
            RemoveGroupFromDetailView(translationAssignmentView, "ChecklistItemCollection");
            var translationAssignmentView_TasksFirst = model.Views["TranslationAssignment_DetailView_TaskFirst"] as IModelDetailView;
            RemoveItemFromDetailView(translationAssignmentView_TasksFirst, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationAssignmentView_TasksFirst, "UncompletedTodo");
            RemoveGroupFromDetailView(translationAssignmentView_TasksFirst, "ChecklistItemCollection");
            var translationAssignmentView_Limited = model.Views["TranslationAssignment_DetailView_Limited"] as IModelDetailView;
            RemoveItemFromDetailView(translationAssignmentView_Limited, "ChecklistItemCollection");
            RemoveItemFromDetailView(translationAssignmentView_Limited, "UncompletedTodo");
            RemoveGroupFromDetailView(translationAssignmentView_Limited, "ChecklistItemCollection");

            // ListViews
            RemoveItemFromListView(model.Views["TranslationJob_ListView"] as IModelListView, "UncompletedTodo");
            // TranslationAssignment_RecentList is handled as a list view even though its id does
            // not end in ListView. It is found by id and cast like the others.
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Banded"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationAssignment_ListView"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationAssignment_ListView_Ungrouped"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationAssignment_ListView_Vendor"] as IModelListView, "UncompletedTodo");
            RemoveItemFromListView(model.Views["TranslationAssignment_RecentList"] as IModelListView, "UncompletedTodo");
        }

        /// <summary>
        /// Runs when predefined task sets are off and removes only the PredefinedTaskSet_ListView
        /// entry from Reference data.
        /// </summary>
        private static void ApplyPredefinedSetOfTasks(XafApplication application, UISettings settings)
        {
            if (settings.PredefinedSetOfTasks)
            {
                return;
            }

            // NavigationItems
            var model = application.Model;
            if (model.GetNode("NavigationItems") is IModelRootNavigationItems navigationItems)
            {
                var referenceData = navigationItems.Items.FirstOrDefault(x => x.Id == "Reference data");
                if (referenceData != null)
                {
                    var setsOfTasks = referenceData.Items.FirstOrDefault(x => x.Id == "PredefinedTaskSet_ListView");
                    setsOfTasks?.Remove();
                }
            }
        }

        /// <summary>
        /// Runs when the client reference is off. It removes the ClientRef field and column from
        /// the same four job detail views and five job lists that ResetNecessaryViews resets when
        /// TranslationJobsClientRefChanged is set.
        /// </summary>
        private static void ApplyTranslationJobsClientRef(XafApplication application, UISettings settings)
        {
            if (settings.TranslationJobsClientRef)
            {
                return;
            }

            // Detail Views
            var model = application.Model;
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView"] as IModelDetailView, "ClientRef");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView, "ClientRef");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView, "ClientRef");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView, "ClientRef");

            // ListViews
            RemoveItemFromListView(model.Views["TranslationJob_ListView"] as IModelListView, "ClientRef");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Banded"] as IModelListView, "ClientRef");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView, "ClientRef");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "ClientRef");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView, "ClientRef");
        }

        /// <summary>
        /// Runs when the language pair is off. The field and column id is LanguageCombination, not
        /// LanguagePair, in every job view.
        /// </summary>
        private static void ApplyTranslationJobsLanguagePair(XafApplication application, UISettings settings)
        {
            if (settings.TranslationJobsLanguagePair)
            {
                return;
            }

            // Detail Views
            var model = application.Model;
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView"] as IModelDetailView, "LanguageCombination");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView, "LanguageCombination");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView, "LanguageCombination");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView, "LanguageCombination");

            // ListViews
            RemoveItemFromListView(model.Views["TranslationJob_ListView"] as IModelListView, "LanguageCombination");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Banded"] as IModelListView, "LanguageCombination");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView, "LanguageCombination");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "LanguageCombination");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView, "LanguageCombination");
        }

        /// <summary>
        /// Runs when the fuzzy scheme is off. It checks the flag TranslationJobFuzzyScheme and
        /// removes the FuzzyScheme field and column from the same job views as the two methods
        /// above.
        /// </summary>
        private static void ApplyTranslationJobsFuzzyScheme(XafApplication application, UISettings settings)
        {
            if (settings.TranslationJobFuzzyScheme)
            {
                return;
            }

            // Detail Views
            var model = application.Model;
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView"] as IModelDetailView, "FuzzyScheme");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_TasksFirst"] as IModelDetailView, "FuzzyScheme");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Limited"] as IModelDetailView, "FuzzyScheme");
            RemoveItemFromDetailView(model.Views["TranslationJob_DetailView_Simplified"] as IModelDetailView, "FuzzyScheme");

            // ListViews
            RemoveItemFromListView(model.Views["TranslationJob_ListView"] as IModelListView, "FuzzyScheme");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Banded"] as IModelListView, "FuzzyScheme");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Dashboard"] as IModelListView, "FuzzyScheme");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_Limited"] as IModelListView, "FuzzyScheme");
            RemoveItemFromListView(model.Views["TranslationJob_ListView_WithDetails"] as IModelListView, "FuzzyScheme");
        }

        /// <summary>
        /// Removes an element from a detail view in two places: the first layout item with the
        /// given id found anywhere in the nested layout tree, and the view item with the same id in
        /// Items. When the layout item was the last element of its group, the group is removed too.
        /// Otherwise the group's remaining children are renumbered.
        /// </summary>
        private static void RemoveItemFromDetailView(IModelDetailView viewModel, string id)
        {
            // A null view returns at once. This is what lets callers pass the result of an as-cast
            // straight in, including for a view id the model does not have.
            if (viewModel == null)
            {
                return;
            }

            // ParseLayout flattens the layout tree in order. When an id appears in more than one
            // place, only the first match is removed.
            var existingLayoutItem = ParseLayout(viewModel.Layout).FirstOrDefault(x => x.Id == id);
            if (existingLayoutItem != null)
            {
                existingLayoutItem.Remove();

                // If the parent group is now empty, we should remove it as well.
                if (existingLayoutItem.Parent != null && existingLayoutItem.Parent is IModelLayoutGroup)
                {
                    // Renumbers the siblings that remain, from zero, skipping the removed item by
                    // id, and counts them. Example: a group with A at index 0, B at 1 and C at 2,
                    // with B removed, gives A index 0 and C index 1, and i ends at 2.
                    int i = 0;
                    foreach (var layoutItem in (IModelLayoutGroup)existingLayoutItem.Parent)
                    {
                        if (layoutItem.Id != existingLayoutItem.Id)
                        {
                            layoutItem.Index = i;
                            i++;
                        }
                    }

                    // A count of zero means the group held nothing besides the removed item. The
                    // now empty group is then removed as well. Only the direct parent is checked,
                    // so a grandparent left empty by this stays in the layout.
                    if (i == 0)
                    {
                        existingLayoutItem.Parent.Remove();
                    }
                }
            }

            // Items is a flat list, searched independently of the layout. A view item is removed
            // even when no layout item with that id was found.
            var existingViewItem = viewModel.Items.FirstOrDefault(x => x.Id == id);
            if (existingViewItem != null)
            {
                existingViewItem.Remove();
            }
        }

        /// <summary>
        /// Removes the first layout group with the given id, together with its content. It then
        /// renumbers the group's siblings from zero, whether the parent is a layout group or a
        /// tabbed group. Unlike RemoveItemFromDetailView, it leaves a parent in place even when the
        /// parent becomes empty.
        /// </summary>
        private static void RemoveGroupFromDetailView(IModelDetailView viewModel, string id)
        {
            // Layout is checked here as well as the view, because ParseLayoutGroups iterates it
            // directly.
            if (viewModel == null || viewModel.Layout == null)
            {
                return;
            }

            // The search covers groups reached through ParseLayoutGroups, so a group id that lies
            // outside the collected set is not found, and the method returns without a change.
            var existingGroup = ParseLayoutGroups(viewModel.Layout).FirstOrDefault(x => x.Id == id);
            if (existingGroup == null)
            {
                return;
            }
            existingGroup.Remove();

            // Renumbering works as in RemoveItemFromDetailView. Example: siblings X, Y and Z with
            // Y removed become X at 0 and Z at 1.
            if (existingGroup.Parent != null && existingGroup.Parent is IModelLayoutGroup)
            {
                int i = 0;
                foreach (var layoutItem in (IModelLayoutGroup)existingGroup.Parent)
                {
                    if (layoutItem.Id != existingGroup.Id)
                    {
                        layoutItem.Index = i;
                        i++;
                    }
                }
            }
            else if (existingGroup.Parent != null && existingGroup.Parent is IModelTabbedGroup)
            {
                int i = 0;
                foreach (var layoutItem in (IModelTabbedGroup)existingGroup.Parent)
                {
                    if (layoutItem.Id != existingGroup.Id)
                    {
                        layoutItem.Index = i;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the column with the given id from the list view's Columns and does nothing on a
        /// null view or a missing id. The other columns are not renumbered, so their indexes may
        /// have a gap, for example 0 and 2, while keeping their order.
        /// </summary>
        private static void RemoveItemFromListView(IModelListView viewModel, string id)
        {
            if (viewModel == null)
            {
                return;
            }

            var existingViewItem = viewModel.Columns.FirstOrDefault(x => x.Id == id);
            if (existingViewItem != null)
            {
                existingViewItem.Remove();
            }
        }

        /// <summary>
        /// Flattens a detail layout depth-first into its layout view items in tree order, going
        /// into layout groups and tabbed groups. Example: Main group containing A and a tab group
        /// with Tab1 holding B, followed by a top-level item C, gives the list A, B, C.
        /// </summary>
        private static List<IModelLayoutViewItem> ParseLayout(IModelViewLayout layout)
        {
            List<IModelLayoutViewItem> result = new List<IModelLayoutViewItem>();
            foreach (var layoutElement in layout)
            {
                if (layoutElement is IModelLayoutGroup)
                {
                    ExtractItemsFromLayoutGroup((IModelLayoutGroup)layoutElement, result);
                }
                else if (layoutElement is IModelTabbedGroup)
                {
                    ExtractItemsFromTabbedGroup((IModelTabbedGroup)layoutElement, result);
                }
                else if (layoutElement is IModelLayoutItem)
                {
                    // At the top level any layout item is cast and added.
                    result.Add((IModelLayoutViewItem)layoutElement);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds layout view items to resultingSet and goes into nested layout groups and tabbed
        /// groups. Elements of other kinds are passed over, and the list is filled in place rather
        /// than returned.
        /// </summary>
        private static void ExtractItemsFromLayoutGroup(IModelLayoutGroup layout, List<IModelLayoutViewItem> resultingSet)
        {
            foreach (var layoutElement in layout)
            {
                if (layoutElement is IModelLayoutViewItem)
                {
                    var convertedLayoutElement = (IModelLayoutViewItem)layoutElement;
                    resultingSet.Add(convertedLayoutElement);
                }
                else if (layoutElement is IModelLayoutGroup)
                {
                    ExtractItemsFromLayoutGroup((IModelLayoutGroup)layoutElement, resultingSet);
                }
                else if (layoutElement is IModelTabbedGroup)
                {
                    ExtractItemsFromTabbedGroup((IModelTabbedGroup)layoutElement, resultingSet);
                }
            }
        }

        /// <summary>
        /// Each tab of a tabbed group is a layout group, which is walked like any other group so
        /// that the items on every tab are collected.
        /// </summary>
        private static void ExtractItemsFromTabbedGroup(IModelTabbedGroup layout, List<IModelLayoutViewItem> resultingSet)
        {
            foreach (var group in layout)
            {
                if (group is IModelLayoutViewItem)
                {
                    var convertedLayoutElement = (IModelLayoutViewItem)group;
                    resultingSet.Add(convertedLayoutElement);
                    continue;
                }

                if (group != null)
                {
                    ExtractItemsFromLayoutGroup(group, resultingSet);
                }
            }
        }

        /// <summary>
        /// Collects every top-level layout group and, through ExtractGroupsFromLayoutGroup, the
        /// groups below it, each parent before its children. Top-level tabbed groups are not
        /// entered, so groups that sit only inside one are not collected.
        /// </summary>
        private static List<IModelLayoutGroup> ParseLayoutGroups(IModelViewLayout layout)
        {
            List<IModelLayoutGroup> result = new List<IModelLayoutGroup>();
            foreach (var layoutElement in layout)
            {
                if (layoutElement is IModelLayoutGroup)
                {
                    result.Add((IModelLayoutGroup)layoutElement);
                    ExtractGroupsFromLayoutGroup((IModelLayoutGroup)layoutElement, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds nested layout groups and recurses into them. For a tabbed group child, each tab is
        /// added as a group, but the tab's own contents are not searched, so a group nested inside
        /// a tab is not collected.
        /// </summary>
        private static void ExtractGroupsFromLayoutGroup(IModelLayoutGroup layout, List<IModelLayoutGroup> resultingSet)
        {
            foreach (var layoutElement in layout)
            {
                if (layoutElement is IModelLayoutGroup)
                {
                    var convertedLayoutElement = (IModelLayoutGroup)layoutElement;
                    resultingSet.Add(convertedLayoutElement);
                    ExtractGroupsFromLayoutGroup(convertedLayoutElement, resultingSet);
                }
                // Each child is either a layout group or a tabbed group, so at most one of the two
                // branches applies.
                if (layoutElement is IModelTabbedGroup)
                {
                    foreach (var group in (IModelTabbedGroup)layoutElement)
                    {
                        if (group != null && group is IModelLayoutGroup)
                        {
                            resultingSet.Add(group);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverts the Items and Layout nodes of a detail view with ModelNode.Undo, which brings
        /// back the fields and groups that the Apply methods removed. Other parts of the view are
        /// not reverted. A null view, or a node that is not a ModelNode, is skipped.
        /// </summary>
        private static void ResetDetailViewChanges(IModelDetailView view)
        {
            if (view == null)
            {
                return;
            }
            if (view.Items is ModelNode node1)
            {
                node1.Undo();
            }
            if (view.Layout is ModelNode node2)
            {
                node2.Undo();
            }
        }

        /// <summary>
        /// Reverts only the Columns node of a list view, which is the only part of a list view that
        /// RemoveItemFromListView changes.
        /// </summary>
        private static void ResetListViewChanges(IModelListView view)
        {
            if (view == null)
            {
                return;
            }
            if (view.Columns is ModelNode node)
            {
                node.Undo();
            }
        }
    }
}
