/*
 * Quick reports as the user designs them: the quick access menu's QuickReports list (DashboardData),
 * "New Dashboard" opens the designer through the program's CustomDashboardDesignerManager (installed by
 * DashboardDataSourceController), whose wizard service starts on the business-object type page and names
 * the data source after the type; the decimal column gets the program's n2 formatting; the saved
 * dashboard opens in the viewer with the figures computed from expenses saved in the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Dashboards
{
    /// <summary>
    /// The designer and wizard are real modal WinForms forms, driven by Drive's timer steps, and
    /// the resulting figures are read back as text from the viewer's grid.
    /// </summary>
    public class QuickReportTests
    {
        [Fact]
        public void NewQuickReportOverExpensesShowsTheSumsPerPayeeInN2()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Acme gets 1234.5 + 2000 = 3234.5 and Beta 10.25, so the total is 3244.75.
                SavedExpense(app, "Acme", 1234.5m);
                SavedExpense(app, "Acme", 2000m);
                SavedExpense(app, "Beta", 10.25m);
                Window list = app.ShowList<DashboardData>();
                // The list's controls exist before its wizard action runs, as they do when the
                // user sees the list.
                list.View.CreateControls();

                // This is set inside a step, while the wizard's form is still open; after Drive
                // returns, that form is gone.
                string dataSourceName = null;
                // Each step counts only when it returns true, so in "Pick && Click" the button is
                // clicked only after the item was selected, and a step that is not ready yet is
                // retried on the next tick.
                Drive(app, list.GetController<DashboardCreationWizardController>().CreateDashboardAction,
                    () => Click("DashboardDesignerForm", "TitleBox", "Expenses by payee", "NewDataSource"),
                    () => Pick("DataSourceWizard", "Types", x => ((Type)x).Name == "Expense") && Click("DataSourceWizard", null, null, "Next"),
                    () => (dataSourceName = Find<TextBox>("DataSourceWizard", "DataSourceName")?.Text) != null && Click("DataSourceWizard", null, null, "Next"),
                    () => Pick("DashboardDesignerForm", "Fields", x => (string)x == "Payee") && Click("DashboardDesignerForm", null, null, "AddColumn"),
                    () => Pick("DashboardDesignerForm", "Fields", x => (string)x == "Amount") && Click("DashboardDesignerForm", null, null, "AddColumn"),
                    () => Click("DashboardDesignerForm", null, null, "Save"));

                // The data source name is read from the wizard's text box before any edit, so it
                // is the default that the program filled in.
                Assert.Equal("Expense", dataSourceName);
                IObjectSpace os = app.CreateObjectSpace(typeof(DashboardData));
                // The title typed into TitleBox is the saved report's Title.
                DashboardData report = os.GetObjects<DashboardData>().Single(x => x.Title == "Expenses by payee");
                Window detail = app.ShowDetail(report);
                detail.View.CreateControls();
                string[][] rows = Rows(detail);
                // The expenses were saved with AmountNet only, and the Amount column still sums
                // them: 1234.5 + 2000 = 3234.5, formatted N2 in the current culture.
                Assert.Equal(new[] { "Acme", 3234.5m.ToString("N2") }, rows.Single(r => r[0] == "Acme"));
                // The last row is the total over all payees: 3234.5 + 10.25 = 3244.75.
                Assert.Equal(new[] { "Total", 3244.75m.ToString("N2") }, rows.Last());
            }
        }

        [Fact]
        public void ColumnAddedToASavedReportsGridGetsN2Too()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                SavedExpense(app, "Acme", 1234.5m);
                Window list = app.ShowList<DashboardData>();
                list.View.CreateControls();
                Drive(app, list.GetController<DashboardCreationWizardController>().CreateDashboardAction,
                    () => Click("DashboardDesignerForm", "TitleBox", "Expenses", "NewDataSource"),
                    () => Pick("DataSourceWizard", "Types", x => ((Type)x).Name == "Expense") && Click("DataSourceWizard", null, null, "Next"),
                    () => Click("DataSourceWizard", null, null, "Next"),
                    () => Pick("DashboardDesignerForm", "Fields", x => (string)x == "Payee") && Click("DashboardDesignerForm", null, null, "AddColumn"),
                    () => Click("DashboardDesignerForm", null, null, "Save"));
                IObjectSpace os = app.CreateObjectSpace(typeof(DashboardData));
                Window detail = app.ShowDetail(os.GetObjects<DashboardData>().Single(x => x.Title == "Expenses"));
                detail.View.CreateControls();

                // The grid exists when the designer opens: the program hooks it in OnDesignerShown, not on adding.
                Drive(app, detail.GetController<WinShowDashboardDesignerController>().ShowDesignerAction,
                    () => Click("DashboardDesignerForm", "TitleBox", "Expenses (net)", null),
                    () => Pick("DashboardDesignerForm", "Fields", x => (string)x == "AmountNet") && Click("DashboardDesignerForm", null, null, "AddColumn"),
                    () => Click("DashboardDesignerForm", null, null, "Save"));

                // The two cells are Payee from the first design and AmountNet from the second; the
                // second already shows in N2.
                string[] row = Rows(detail)[0];
                Assert.Equal(new[] { "Acme", 1234.5m.ToString("N2") }, row);
                // The title changed in the designer was saved onto the object of the open detail
                // view.
                Assert.Equal("Expenses (net)", ((DashboardData)detail.View.CurrentObject).Title);
            }
        }

        [Fact]
        public void QuickReportMadeWithNewKeepsItsDesignedTitleInTheList()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window list = app.ShowList<DashboardData>();
                list.View.CreateControls();
                // New opens an unsaved DashboardData detail, and the designer is run from that
                // view instead of from the wizard action.
                Window detail = app.Execute(list, "New");
                Drive(app, detail.GetController<WinShowDashboardDesignerController>().ShowDesignerAction,
                    () => Click("DashboardDesignerForm", "TitleBox", "Jobs by volume", "NewDataSource"),
                    () => Pick("DataSourceWizard", "Types", x => ((Type)x).Name == "TranslationJobDetail") && Click("DataSourceWizard", null, null, "Next"),
                    () => Click("DataSourceWizard", null, null, "Next"),
                    () => Click("DashboardDesignerForm", null, null, "Save"));

                // The list reloads, so it shows the report saved from the other view's object
                // space.
                list.View.ObjectSpace.Refresh();
                Assert.Contains("Jobs by volume", DashboardsTestData.Rows(list).Cast<DashboardData>().Select(x => x.Title));
            }
        }

        /// <summary>Executes the action while the steps drive the modal designer and wizard as the user does, one per tick.</summary>
        private static void Drive(HeadlessApp app, DevExpress.ExpressApp.Actions.SimpleAction action, params Func<bool>[] steps)
        {
            // Only the step at the head of the queue is tried, so the steps run strictly in order.
            var queue = new Queue<Func<bool>>(steps);
            // A WinForms Timer ticks on the UI thread, so its ticks still run while DoExecute sits
            // in the modal forms' message loop.
            var driver = new Timer { Interval = 30 };
            // The 20 seconds are one deadline for all steps together, counted from here and not
            // per step.
            DateTime giveUp = DateTime.Now.AddSeconds(20);
            driver.Tick += (s, e) =>
            {
                // A step that returns false stays at the head of the queue and is tried again on a
                // later tick, 30 ms apart.
                if (queue.Count > 0 && queue.Peek()())
                    queue.Dequeue();
                else if (DateTime.Now > giveUp)
                    // A step that can't be done: the open forms are cancelled, so the test fails instead of waiting.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToList())
                        form.DialogResult = DialogResult.Cancel;
            };
            // The harness's dialog handling is off while the real forms run, and the finally block
            // turns it back on even if the action throws.
            app.Dialogs.Deactivate();
            driver.Start();
            try
            {
                // This returns only once the modal designer is closed, whether by the Save step or
                // by the cancel on timeout.
                action.DoExecute();
            }
            finally
            {
                // Disposing the timer stops it, so no step runs after the action returns.
                driver.Dispose();
                app.Dialogs.Activate();
            }
            // A step still left in the queue means the forms were cancelled before it could run.
            Assert.Empty(queue);
        }

        /// <summary>The cells of the viewer's grid in the dashboard's detail view.</summary>
        private static string[][] Rows(Window detail)
        {
            // The viewer's first child control holds the single grid.
            DataGridView grid = ((DetailView)detail.View).GetItems<WinDashboardViewerViewItem>().Single().Viewer.Controls[0].Controls.OfType<DataGridView>().Single();
            // Each cell value is cast to string, so the grid must hold formatted text, which the
            // N2 checks compare.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
        }

        /// <summary>
        /// Saves one expense through its detail view and closes that view.
        /// </summary>
        private static void SavedExpense(HeadlessApp app, string payee, decimal amountNet)
        {
            Window detail = app.ShowDetail(typeof(Expense));
            Expense expense = (Expense)detail.View.CurrentObject;
            expense.Payee = payee;
            expense.AmountNet = amountNet;
            app.Execute(detail, "Save");
            detail.Close();
        }

        private static Form OpenForm(string name)
        {
            // The last visible form with this name is the most recently opened one.
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Name == name);
            // A form with a modal form over it waits.
            return form != null && Application.OpenForms.Cast<Form>().Last(x => x.Visible) == form ? form : null;
        }

        private static T Find<T>(string formName, string controlName) where T : Control
        {
            Form form = OpenForm(formName);
            // Nested controls are searched and hidden ones skipped, so a control on a wizard page
            // that is not shown is not found.
            return form == null ? null : form.Controls.Find(controlName, true).OfType<T>().FirstOrDefault(x => x.Visible);
        }

        private static bool Pick(string formName, string listName, Func<object, bool> item)
        {
            ListBox list = Find<ListBox>(formName, listName);
            // wanted is null both when the list is missing and when no item matches; either way
            // the step fails and is retried.
            object wanted = list == null ? null : list.Items.Cast<object>().FirstOrDefault(item);
            if (wanted == null)
                return false;
            list.SelectedItem = wanted;
            return true;
        }

        /// <summary>Types the text into the text box (if any) and clicks the button after this tick, as a user's click comes.</summary>
        private static bool Click(string formName, string textBoxName, string text, string buttonName)
        {
            Form form = OpenForm(formName);
            TextBox textBox = textBoxName == null ? null : Find<TextBox>(formName, textBoxName);
            Button button = buttonName == null ? null : Find<Button>(formName, buttonName);
            // Unless every named control is present, nothing is typed, so a retried step never
            // types into a form only half shown.
            if (form == null || (textBoxName != null && textBox == null) || (buttonName != null && button == null))
                return false;
            if (textBox != null)
                textBox.Text = text;
            // BeginInvoke queues the click to run after this tick, so a modal form that the click
            // opens does not run its loop inside the timer's handler.
            if (button != null)
                form.BeginInvoke(new MethodInvoker(button.PerformClick));
            return true;
        }
    }
}
