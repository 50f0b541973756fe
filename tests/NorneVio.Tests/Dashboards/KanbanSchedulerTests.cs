/*
 * The four-day kanban of active jobs (NPJobKanbanController) and the scheduler (the main window's
 * Scheduler action and the MyEvent list and detail), on jobs made in the program.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Dashboards
{
    /// <summary>
    /// Each test makes its own LocalDatabase and starts the program on it, so jobs, schedules and
    /// events saved in one test never reach the other.
    /// </summary>
    public class KanbanSchedulerTests
    {
        [Fact]
        public void KanbanSplitsActiveJobsIntoDailyVolumesAndOpensTheJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The job's save plans it (workload planner on, earliest delivery): its schedule rows are its tiles.
                Guid active = DashboardsTestData.SavedJob(app, "Acme", 900, 0.1m, DateTime.Today, DateTime.Today.AddDays(3), ProjectStatus.InWork);
                // Beta is finished and Gamma starts ten days out; the checks below that every tile
                // is Acme's show that the kanban leaves both of them out.
                DashboardsTestData.SavedJob(app, "Beta", 400, 0.1m, DateTime.Today, DateTime.Today.AddDays(3), ProjectStatus.Finished);
                DashboardsTestData.SavedJob(app, "Gamma", 200, 0.1m, DateTime.Today.AddDays(10), DateTime.Today.AddDays(11), ProjectStatus.New);

                Window kanban = app.ShowList<NPJobKanban>();
                // Rows creates the list's controls first, since the kanban's controllers load the
                // tiles only then.
                var tiles = DashboardsTestData.Rows(kanban).Cast<NPJobKanban>().ToList();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    var schedule = os.GetObjectByKey<TranslationJob>(active).TranslationJobScheduleCollection;
                    // Each side becomes a "date=volume" string, so tile i must match schedule row
                    // i in both order and value; the "0" format compares whole units only.
                    Assert.Equal(schedule.Select(x => x.Date.Date + "=" + x.Volume.ToString("0")), tiles.Select(x => x.Date.Date + "=" + x.DayVolume.ToString("0")));
                    // The planner spreads the task's whole quantity of 900, so the schedule rows
                    // add back up to it.
                    Assert.Equal(900m, schedule.Sum(x => x.Volume));
                }
                // TotalVolume is the job's whole volume on every tile, while DayVolume is that
                // tile's own day.
                Assert.All(tiles, x => Assert.Equal(900m, x.TotalVolume));
                Assert.All(tiles, x => Assert.Equal("Acme", x.Customer));

                // Double-clicking the tile opens its job.
                var board = (System.Windows.Forms.Control)((ListView)kanban.View).Editor.Control;
                // The board's nested controls must hold exactly one DataGridView.
                var grid = Descendants(board).OfType<System.Windows.Forms.DataGridView>().Single();
                // OnCellDoubleClick is not public, so it is called through reflection; cell (0,0)
                // is on the first row, which can only be Acme's, since all tiles are Acme's.
                typeof(System.Windows.Forms.DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new System.Windows.Forms.DataGridViewCellEventArgs(0, 0) });
                // The detail view that the double click opened is the harness's popup window.
                Assert.Equal(active, ((TranslationJob)app.Popup.View.CurrentObject).Id);
            }
        }

        /// <summary>
        /// Walks the tree depth first, the control itself before each child's subtree.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control control)
        {
            return new[] { control }.Concat(control.Controls.OfType<System.Windows.Forms.Control>().SelectMany(Descendants));
        }

        [Fact]
        public void SchedulerListsTheJobsEventsAndOpensOne()
        {
            using (var db = new LocalDatabase())
            {
                // The first program only stores UseScheduler on the first user and is disposed, so
                // the second start runs with the setting already saved.
                using (HeadlessApp first = db.Start())
                {
                    Window settings = first.ShowDetail(first.CreateObjectSpace(typeof(User)).GetObjects<User>().First());
                    ((User)settings.View.CurrentObject).UseScheduler = true;
                    first.Execute(settings, "Save");
                }
                using (HeadlessApp app = db.Start())
                {
                    // The job's 09:00 start and its 17:00 deadline two days later become the
                    // event's StartOn and EndOn, as checked below.
                    Guid id = DashboardsTestData.SavedJob(app, "Acme", 900, 0.1m, DateTime.Today.AddHours(9), DateTime.Today.AddDays(2).AddHours(17));

                    Window scheduler = app.Execute(app.MainWindow, "MainWindowOpenSchedulerAction");
                    // Single: the one saved job yields exactly one event.
                    MyEvent ev = DashboardsTestData.Rows(scheduler).Cast<MyEvent>().Single();
                    Assert.Equal(id, ev.JobId);
                    Assert.Equal(DateTime.Today.AddHours(9), ev.StartOn);
                    Assert.Equal(DateTime.Today.AddDays(2).AddHours(17), ev.EndOn);

                    ((ListView)scheduler.View).CurrentObject = ev;
                    ((ListView)scheduler.View).OnProcessSelectedItem();
                    // OnProcessSelectedItem opened the event's detail as the popup.
                    Window detail = app.Popup;
                    Assert.Equal(ev.Oid, ((MyEvent)detail.View.CurrentObject).Oid);
                    ((MyEvent)detail.View.CurrentObject).Location = "Office";
                    app.Execute(detail, "Save");
                    // A fresh object space reads the stored row, so the check sees the saved
                    // Location and not the edited object in memory.
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(MyEvent)))
                        Assert.Equal("Office", os.GetObjects<MyEvent>().Single().Location);
                }
            }
        }
    }
}
