/*
 * Records the dashboard tests make as the user makes them: a job typed into its detail view and
 * saved (the save posts its ledger and customer register rows), and the dashboard views opened as
 * the main window's quick access menu opens them.
 */
using System;
using System.Collections;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Dashboards
{
    internal static class DashboardsTestData
    {
        /// <summary>
        /// A job of the customer (made when missing) with one task of quantity x rate, dated
        /// <paramref name="start"/> with its deadline <paramref name="term"/>, saved from its detail view.
        /// </summary>
        public static Guid SavedJob(HeadlessApp app, string customerName, decimal quantity, decimal rate, DateTime start, DateTime term, ProjectStatus status = ProjectStatus.New)
        {
            Window detail = app.ShowDetail(typeof(TranslationJob));
            IObjectSpace os = detail.View.ObjectSpace;
            TranslationJob job = (TranslationJob)detail.View.CurrentObject;
            Customer customer = os.FindObject<Customer>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Name = ?", customerName));
            if (customer == null)
            {
                customer = os.CreateObject<Customer>();
                customer.Name = customerName;
            }
            job.Customer = customer;
            job.Date = start;
            job.Term = term;
            job.Status = status;
            TranslationJobDetail task = os.CreateObject<TranslationJobDetail>();
            task.TranslationProject = job;
            task.Quantity = quantity;
            task.Rate = rate;
            app.Execute(detail, "Save");
            Guid id = job.Id;
            detail.Close();
            return id;
        }

        /// <summary>The objects a list window shows, once its controls exist (its controllers load them then).</summary>
        public static IList Rows(Window list)
        {
            list.View.CreateControls();
            return ((ListView)list.View).CollectionSource.List;
        }

        /// <summary>Opens the row as the user does (double click) and returns the job of the detail view that opened.</summary>
        public static TranslationJob Open(HeadlessApp app, Window list, object row)
        {
            int before = app.ShowViewStrategy.Windows.Count;
            ((ListView)list.View).CurrentObject = row;
            ((ListView)list.View).OnProcessSelectedItem();
            return app.ShowViewStrategy.Windows.Skip(before).Select(x => x.View).OfType<DetailView>().Select(x => x.CurrentObject).OfType<TranslationJob>().Single();
        }

        /// <summary>The dashboard view of the model id, in its own window, as the quick access menu opens it.</summary>
        public static Window Dashboard(HeadlessApp app, string id)
        {
            IObjectSpace os = app.CreateObjectSpace();
            return app.Show(app.CreateDashboardView(os, id, true));
        }

        /// <summary>Opens the dashboard's configuration and makes a group of the caption under Root; returns the configuration.</summary>
        public static Window ConfigurationWithNewGroup(HeadlessApp app, Window dashboard, string caption)
        {
            Window configuration = app.Execute(dashboard, "DashboardManageAction");
            app.Select(configuration, Rows(configuration).Cast<DashboardItemEvvavo>().Single(x => x.ID == "root"));
            ((DashboardItemEvvavo)app.Execute(configuration, "ManageDashboardNewGroup").View.CurrentObject).Caption = caption;
            app.Accept();
            return configuration;
        }
    }
}
