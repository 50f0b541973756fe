/*
 * The workload planner dashboard (WorkloadPlannerController driving the WorkloadPlanner control) on
 * a job made in the program: the user's daily capacity is set in Settings (read at the program's
 * start), the job's cell is chosen in the planner grid and an allocation action spreads the job's
 * volume over its days as TranslationJobSchedule rows, which the grid then shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using ListView = DevExpress.ExpressApp.ListView;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using JobAllocationMethod = NorneVio.Module.BusinessObjects.Enums.JobAllocationMethod;
using NorneVio.Module.Win.Controls;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Dashboards
{
    /// <summary>
    /// The Monday field counts the days since Monday as (DayOfWeek + 6) % 7 and adds the rest of a
    /// week; on a Wednesday that is (3 + 6) % 7 = 2, so 7 - 2 = 5 days ahead. On a Monday it is 7
    /// days ahead, on a Sunday 1 day, so it is always the next Monday.
    /// </summary>
    public class WorkloadPlannerTests
    {
        /// <summary>Next week's Monday: the job runs Monday 09:00 to Wednesday 23:00.</summary>
        private static readonly DateTime Monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);

        /// <summary>Sets the daily capacity in Settings and starts the program again (it reads the settings at start).</summary>
        private static HeadlessApp StartWithCapacity(LocalDatabase db, decimal capacity, out Guid jobId, JobAllocationMethod method = JobAllocationMethod.QuickLoad)
        {
            // The first program stores the settings and the job and is disposed before the program
            // starts again.
            using (HeadlessApp first = db.Start())
            {
                // The settings are those of the first user.
                Window settings = first.ShowDetail(first.CreateObjectSpace(typeof(User)).GetObjects<User>().First());
                ((User)settings.View.CurrentObject).ProductivityCapacity = capacity;
                ((User)settings.View.CurrentObject).ProductivityAllocationMethod = method;
                first.Execute(settings, "Save");
                // A task of 2500 at 0.1 runs from Monday 09:00 to Wednesday 23:00, three days, and
                // is saved before the restart.
                jobId = DashboardsTestData.SavedJob(first, "Acme", 2500, 0.1m, Monday.AddHours(9), Monday.AddDays(2).AddHours(23));
            }
            // The caller owns and disposes this second program.
            return db.Start();
        }

        private static Window Planner(HeadlessApp app, out WorkloadPlanner control)
        {
            // The planner is the dashboard view of the model id "WorkloadPlanner", in its own
            // window.
            Window planner = DashboardsTestData.Dashboard(app, "WorkloadPlanner");
            planner.View.CreateControls();
            // The dashboard's single ControlViewItem carries the planner control that the tests
            // read.
            control = (WorkloadPlanner)((DashboardView)planner.View).GetItems<ControlViewItem>().Single().Control;
            // The data is refreshed before the grid is read, as it is again below after exceptions
            // change.
            app.Execute(planner, "WorkloadPlannerRefreshData");
            return planner;
        }

        /// <summary>Clicks the job's cell of the day (the Monday week is shown with the "Week >" button).</summary>
        private static void ClickCell(WorkloadPlanner control, Guid jobId, DateTime day)
        {
            // Columns carry their date in Tag; if the day is not among them, "Week >" is pressed
            // once, so the day must fall in the shown week or the one after it.
            DataGridView grid = control.Controls.OfType<DataGridView>().Single();
            if (!grid.Columns.Cast<DataGridViewColumn>().Any(x => Equals(x.Tag, day)))
                control.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(x => x.Text == "Week >").PerformClick();
            // Job rows carry their TranslationJob in Tag; rows tagged otherwise give null and
            // never match.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(x => (x.Tag as TranslationJob)?.Id == jobId);
            // Setting CurrentCell selects the job, which SelectedJob then reports.
            grid.CurrentCell = row.Cells[grid.Columns.Cast<DataGridViewColumn>().Single(x => Equals(x.Tag, day)).Index];
        }

        /// <summary>Plans the clicked job over the period given in the "Specified period" popup.</summary>
        private static void AllocateSpecifiedPeriod(HeadlessApp app, Window planner, DateTime start, DateTime end)
        {
            // The action opens a popup whose object is a TimePeriod.
            Window popup = app.Execute(planner, "WorkloadPlannerAllocateSpecifiedPeriod");
            var period = (NorneVio.Module.BusinessObjects.NonPersistent.TimePeriod)popup.View.CurrentObject;
            period.DateStart = start;
            period.DateEnd = end;
            // Accepting the popup runs the allocation over the period entered.
            app.Accept();
        }

        /// <summary>
        /// Sums the schedule volumes per calendar day in a fresh object space, so only saved rows
        /// count.
        /// </summary>
        private static Dictionary<DateTime, decimal> Schedule(HeadlessApp app, Guid jobId)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                return os.GetObjectByKey<TranslationJob>(jobId).TranslationJobScheduleCollection.GroupBy(x => x.Date.Date).ToDictionary(x => x.Key, x => x.Sum(y => y.Volume));
        }

        private static string Cell(WorkloadPlanner control, Guid jobId, DateTime day)
        {
            DataGridView grid = control.Controls.OfType<DataGridView>().Single();
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(x => (x.Tag as TranslationJob)?.Id == jobId);
            // Convert.ToString turns an empty cell into an empty string rather than null.
            return Convert.ToString(row.Cells[grid.Columns.Cast<DataGridViewColumn>().Single(x => Equals(x.Tag, day)).Index].Value);
        }

        [Fact]
        public void EarliestAndLatestDeliveryFillTheDaysFromEitherEnd()
        {
            using (var db = new LocalDatabase())
            {
                Guid jobId;
                using (HeadlessApp app = StartWithCapacity(db, 1000, out jobId))
                {
                    WorkloadPlanner control;
                    Window planner = Planner(app, out control);
                    ClickCell(control, jobId, Monday);
                    Assert.Equal(jobId, control.SelectedJob.Id);

                    // Earliest delivery fills from the start at capacity 1000: 1000 + 1000 + 500 =
                    // 2500.
                    app.Execute(planner, "WorkloadPlannerAllocateEarliestNoWeekend");
                    Assert.Equal(new Dictionary<DateTime, decimal> { { Monday, 1000 }, { Monday.AddDays(1), 1000 }, { Monday.AddDays(2), 500 } }, Schedule(app, jobId));
                    // The grid shows the new volume without a refresh action.
                    Assert.Equal("500", Cell(control, jobId, Monday.AddDays(2)));

                    // Latest delivery fills from Wednesday backward: 1000, 1000, then the
                    // remaining 500 on Monday.
                    app.Execute(planner, "WorkloadPlannerAllocateLatestNoWeekend");
                    Assert.Equal(new Dictionary<DateTime, decimal> { { Monday, 500 }, { Monday.AddDays(1), 1000 }, { Monday.AddDays(2), 1000 } }, Schedule(app, jobId));
                    Assert.Equal("500", Cell(control, jobId, Monday));
                }
            }
        }

        [Fact]
        public void EvenlyRemoveFromDayAndPeriodRespreadTheJob()
        {
            using (var db = new LocalDatabase())
            {
                Guid jobId;
                using (HeadlessApp app = StartWithCapacity(db, 2000, out jobId))
                {
                    WorkloadPlanner control;
                    Window planner = Planner(app, out control);
                    ClickCell(control, jobId, Monday.AddDays(1));

                    // The answer is queued before the action because the action asks this question
                    // while it runs.
                    app.Answer(DialogResult.Yes); // include weekends: the job has none
                    app.Execute(planner, "WorkloadPlannerAllocateEvenly");
                    Dictionary<DateTime, decimal> evenly = Schedule(app, jobId);
                    Assert.Equal(new[] { Monday, Monday.AddDays(1), Monday.AddDays(2) }, evenly.Keys.OrderBy(x => x));
                    // 2500 over three days does not divide evenly (833.33...), so the sum is
                    // rounded to two places.
                    Assert.Equal(2500m, Math.Round(evenly.Values.Sum(), 2));

                    // The selected Tuesday is removed and the job is spread over its other days,
                    // keeping the total.
                    app.Execute(planner, "WorkloadPlannerAllocateRemoveDay");
                    Dictionary<DateTime, decimal> without = Schedule(app, jobId);
                    Assert.DoesNotContain(Monday.AddDays(1), without.Keys);
                    Assert.Equal(2500m, Math.Round(without.Values.Sum(), 2));

                    // The job is moved onto Tuesday and Wednesday only.
                    AllocateSpecifiedPeriod(app, planner, Monday.AddDays(1), Monday.AddDays(2));
                    Dictionary<DateTime, decimal> moved = Schedule(app, jobId);
                    Assert.Equal(new[] { Monday.AddDays(1), Monday.AddDays(2) }, moved.Keys.OrderBy(x => x));
                    Assert.Equal(2500m, Math.Round(moved.Values.Sum(), 2));
                }
            }
        }

        [Fact]
        public void SpecifiedPeriodLeavesOutItsLastSunday()
        {
            using (var db = new LocalDatabase())
            {
                Guid jobId;
                // The user's method Evenly plans a specified period from the first day, without Sundays.
                using (HeadlessApp app = StartWithCapacity(db, 400, out jobId, JobAllocationMethod.Evenly))
                {
                    WorkloadPlanner control;
                    Window planner = Planner(app, out control);
                    ClickCell(control, jobId, Monday);

                    // The period runs from Tuesday to Sunday, six days, of which Sunday is left
                    // out.
                    AllocateSpecifiedPeriod(app, planner, Monday.AddDays(1), Monday.AddDays(6));

                    Dictionary<DateTime, decimal> schedule = Schedule(app, jobId);
                    // Tuesday to Saturday are planned, five days; Monday falls before the period.
                    Assert.Equal(new[] { 1, 2, 3, 4, 5 }.Select(x => Monday.AddDays(x)), schedule.Keys.OrderBy(x => x));
                    // The full 2500 is planned although five days at 400 hold only 2000, so this
                    // spread is not capped by capacity.
                    Assert.Equal(2500m, Math.Round(schedule.Values.Sum(), 2));
                }
            }
        }

        [Fact]
        public void UnavailabilityDayLowersTheDayCapacity()
        {
            using (var db = new LocalDatabase())
            {
                Guid jobId;
                using (HeadlessApp app = StartWithCapacity(db, 1000, out jobId))
                {
                    WorkloadPlanner control;
                    Window planner = Planner(app, out control);
                    // The exceptions action opens a list of PlannerException.
                    Window exceptions = app.Execute(planner, "WorkloadPlannerManageExceptions");
                    Assert.Equal(typeof(PlannerException), ((ListView)exceptions.View).ObjectTypeInfo.Type);
                    // The exception is committed from its own object space, so the planner sees it
                    // only after the refresh below.
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(PlannerException)))
                    {
                        PlannerException day = os.CreateObject<PlannerException>();
                        day.Date = Monday;
                        // A volume of 600 on Monday lowers that day's capacity to 1000 - 600 =
                        // 400.
                        day.Volume = 600;
                        os.CommitChanges();
                    }
                    app.Execute(planner, "WorkloadPlannerRefreshData");

                    ClickCell(control, jobId, Monday);
                    app.Execute(planner, "WorkloadPlannerAllocateEarliestInclWeekends");

                    // Capacities 400, 1000, 1000 hold 2400 of the 2500; the rest is spread over the days.
                    Dictionary<DateTime, decimal> schedule = Schedule(app, jobId);
                    // The 100 left over adds about 33.33 to each day, making 433.33, 1033.33 and
                    // 1033.33, so Tuesday stays 600 above Monday.
                    Assert.Equal(600m, Math.Round(schedule[Monday.AddDays(1)] - schedule[Monday], 2));
                    Assert.Equal(schedule[Monday.AddDays(1)], schedule[Monday.AddDays(2)]);
                    Assert.Equal(2500m, Math.Round(schedule.Values.Sum(), 2));
                    DataGridView grid = control.Controls.OfType<DataGridView>().Single();
                    // The capacity row is the one whose first cell reads "Capacity".
                    DataGridViewRow capacity = grid.Rows.Cast<DataGridViewRow>().Single(x => Equals(x.Cells[0].Value, "Capacity"));
                    // Monday's capacity is shown as 1000 - 600 = 400.
                    Assert.Equal("400", capacity.Cells[grid.Columns.Cast<DataGridViewColumn>().Single(x => Equals(x.Tag, Monday)).Index].Value);
                }
            }
        }
    }
}
