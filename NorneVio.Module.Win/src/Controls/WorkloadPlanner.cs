/*
 * Workload planner shown on the "WorkloadPlanner" dashboard. Days are columns and translation jobs
 * are rows; a cell holds the hours of the job's schedule (TranslationJobSchedule) on that day. Two
 * rows at the bottom add up each day and show the day's capacity (the user's productivity
 * capacity less any planner exception of that day); a day planned over its capacity is marked
 * red. Rows are the jobs scheduled in the shown period plus the open jobs whose span overlaps it.
 * The selected cell gives SelectedJob and SelectedDate, which WorkloadPlannerController's actions
 * use. The allocation itself is HelpersWorkLoadPlanner.PrepareAllocation, called by the
 * controller through ObjectSpace, which the planner creates from the running application.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controls
{
    public class WorkloadPlanner : UserControl
    {
        private const int DayCount = 14;
        /// <summary>
        /// Columns before the first day column: job number, customer, deadline and volume.
        /// </summary>
        private const int FixedColumns = 4;

        private DataGridView grid;
        private Panel topPanel;
        private Button buttonPrevious;
        private Button buttonNext;
        private Button buttonToday;
        private Label labelPeriod;

        /// <summary>
        /// First day shown; starts on this week's Monday and moves by a week with the buttons.
        /// </summary>
        private DateTime startDate;
        private IObjectSpace objectSpace;
        private bool loaded;

        public WorkloadPlanner()
        {
            InitializeComponent();
            startDate = WeekStart(DateTime.Today);
            SelectedDate = DateTime.Today;
        }

        /// <summary>
        /// Job of the selected row; null when no job row is selected.
        /// </summary>
        public TranslationJob SelectedJob { get; private set; }

        /// <summary>
        /// Day of the selected column; today until a day cell is selected.
        /// </summary>
        public DateTime SelectedDate { get; private set; }

        /// <summary>
        /// Object space the planner reads jobs from and the controller saves new schedules in.
        /// When none was given, the first read creates one from the running application.
        /// </summary>
        public IObjectSpace ObjectSpace
        {
            get
            {
                if (objectSpace == null)
                {
                    var vm = ValueManager.GetValueManager<XafApplication>("evvavoApplication");
                    if (vm.Value != null)
                    {
                        objectSpace = vm.Value.CreateObjectSpace();
                    }
                }
                return objectSpace;
            }
            set { objectSpace = value; }
        }

        /// <summary>
        /// Reads the jobs and schedules again and rebuilds the grid, keeping the selected job and
        /// day when they are still shown.
        /// </summary>
        public void Reload()
        {
            loaded = true;
            Guid? selectedJobId = SelectedJob?.Id;
            DateTime selectedDate = SelectedDate;
            IObjectSpace os = ObjectSpace;
            if (os != null)
            {
                os.Refresh();
            }
            Fill(os);
            SelectCell(selectedJobId, selectedDate);
        }

        /// <summary>
        /// Clears the hours shown in the day cells (the totals rows included) while the selected
        /// job's schedule is being rewritten; Reload shows the new figures.
        /// </summary>
        public void EraseLabels()
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                for (int c = FixedColumns; c < grid.Columns.Count; c++)
                {
                    row.Cells[c].Value = null;
                    row.Cells[c].Style.BackColor = Color.Empty;
                }
            }
        }

        private static DateTime WeekStart(DateTime date)
        {
            int offset = ((int)date.DayOfWeek + 6) % 7;
            return date.Date.AddDays(-offset);
        }

        /// <summary>
        /// Builds the columns for the period and one row per job, then the total and capacity
        /// rows.
        /// </summary>
        private void Fill(IObjectSpace os)
        {
            DateTime endDate = startDate.AddDays(DayCount);
            labelPeriod.Text = startDate.ToString("d") + " - " + endDate.AddDays(-1).ToString("d");

            grid.SuspendLayout();
            grid.Rows.Clear();
            grid.Columns.Clear();
            grid.Columns.Add("Job", "Job");
            grid.Columns.Add("Customer", "Customer");
            grid.Columns.Add("Term", "Deadline");
            grid.Columns.Add("Volume", "Volume");
            grid.Columns[0].Frozen = true;
            grid.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            for (int i = 0; i < DayCount; i++)
            {
                DateTime day = startDate.AddDays(i);
                int index = grid.Columns.Add("D" + i, day.ToString("ddd") + Environment.NewLine + day.ToString("dd.MM"));
                DataGridViewColumn column = grid.Columns[index];
                column.Tag = day;
                column.Width = 52;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                {
                    column.DefaultCellStyle.BackColor = Color.Gainsboro;
                }
                if (day == DateTime.Today)
                {
                    column.HeaderCell.Style.Font = new Font(grid.Font, FontStyle.Bold);
                }
            }

            if (os == null)
            {
                grid.ResumeLayout();
                return;
            }

            List<TranslationJobSchedule> schedules = os.GetObjects<TranslationJobSchedule>()
                .Where(x => x.TranslationProject != null && x.Date.Date >= startDate && x.Date.Date < endDate)
                .ToList();
            // Jobs still open whose span from start to deadline touches the period are shown even
            // without a schedule, so they can be allocated.
            List<TranslationJob> jobs = os.GetObjects<TranslationJob>()
                .Where(x => x.Term != null && x.Date.Date < endDate && x.Term.Value.Date >= startDate
                    && x.Status != ProjectStatus.Finished && x.Status != ProjectStatus.Rejected
                    && x.Status != ProjectStatus.Sent && x.Status != ProjectStatus.Cancelled)
                .ToList();
            foreach (TranslationJob job in schedules.Select(x => x.TranslationProject))
            {
                if (!jobs.Contains(job))
                {
                    jobs.Add(job);
                }
            }
            jobs = jobs.OrderBy(x => x.Term ?? DateTime.MaxValue).ThenBy(x => x.Number).ToList();

            decimal[] totals = new decimal[DayCount];
            foreach (TranslationJob job in jobs)
            {
                object[] values = new object[FixedColumns + DayCount];
                values[0] = job.Number;
                values[1] = job.Customer?.Name;
                values[2] = job.Term?.ToString("g");
                values[3] = job.WeightQuantity.ToString("0.##");
                for (int i = 0; i < DayCount; i++)
                {
                    DateTime day = startDate.AddDays(i);
                    decimal hours = schedules.Where(x => x.TranslationProject == job && x.Date.Date == day).Sum(x => x.Volume);
                    totals[i] += hours;
                    values[FixedColumns + i] = hours != 0m ? hours.ToString("0.##") : null;
                }
                int rowIndex = grid.Rows.Add(values);
                DataGridViewRow row = grid.Rows[rowIndex];
                row.Tag = job;
                // The deadline day of the job is outlined in its row.
                if (job.Term != null && job.Term.Value.Date >= startDate && job.Term.Value.Date < endDate)
                {
                    row.Cells[FixedColumns + (int)(job.Term.Value.Date - startDate).TotalDays].Style.ForeColor = Color.DarkRed;
                    row.Cells[FixedColumns + (int)(job.Term.Value.Date - startDate).TotalDays].Style.Font = new Font(grid.Font, FontStyle.Bold);
                }
            }

            // Capacity per day: the user's daily capacity less the volume of that day's planner
            // exception, never below zero.
            decimal dailyCapacity = SessionParametersUser.ProductivityCapacity;
            List<PlannerException> exceptions = os.GetObjects<PlannerException>()
                .Where(x => x.Date.Date >= startDate && x.Date.Date < endDate)
                .ToList();
            object[] totalValues = new object[FixedColumns + DayCount];
            object[] capacityValues = new object[FixedColumns + DayCount];
            totalValues[0] = "Total";
            capacityValues[0] = "Capacity";
            decimal[] capacities = new decimal[DayCount];
            for (int i = 0; i < DayCount; i++)
            {
                DateTime day = startDate.AddDays(i);
                decimal exceptionVolume = exceptions.Where(x => x.Date.Date == day).Sum(x => x.Volume);
                capacities[i] = Math.Max(0m, dailyCapacity - exceptionVolume);
                totalValues[FixedColumns + i] = totals[i].ToString("0.##");
                capacityValues[FixedColumns + i] = capacities[i].ToString("0.##");
            }
            DataGridViewRow totalRow = grid.Rows[grid.Rows.Add(totalValues)];
            DataGridViewRow capacityRow = grid.Rows[grid.Rows.Add(capacityValues)];
            totalRow.DefaultCellStyle.Font = new Font(grid.Font, FontStyle.Bold);
            totalRow.DefaultCellStyle.BackColor = Color.LightYellow;
            capacityRow.DefaultCellStyle.BackColor = Color.Honeydew;
            for (int i = 0; i < DayCount; i++)
            {
                if (totals[i] > capacities[i])
                {
                    totalRow.Cells[FixedColumns + i].Style.BackColor = Color.LightCoral;
                }
            }
            grid.ResumeLayout();
        }

        /// <summary>
        /// Selects the cell of the job and day, or the first cell of the job's row when the day is
        /// not shown.
        /// </summary>
        private void SelectCell(Guid? jobId, DateTime date)
        {
            SelectedJob = null;
            SelectedDate = date;
            if (jobId == null)
            {
                grid.ClearSelection();
                return;
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                TranslationJob job = row.Tag as TranslationJob;
                if (job != null && job.Id == jobId.Value)
                {
                    int column = 0;
                    if (date.Date >= startDate && date.Date < startDate.AddDays(DayCount))
                    {
                        column = FixedColumns + (int)(date.Date - startDate).TotalDays;
                    }
                    grid.CurrentCell = row.Cells[column];
                    SelectedJob = job;
                    return;
                }
            }
            grid.ClearSelection();
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell = grid.CurrentCell;
            if (cell == null)
            {
                return;
            }
            SelectedJob = grid.Rows[cell.RowIndex].Tag as TranslationJob;
            object day = grid.Columns[cell.ColumnIndex].Tag;
            if (day is DateTime)
            {
                SelectedDate = (DateTime)day;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!loaded)
            {
                Reload();
            }
        }

        private void ButtonPrevious_Click(object sender, EventArgs e)
        {
            startDate = startDate.AddDays(-7);
            Reload();
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            startDate = startDate.AddDays(7);
            Reload();
        }

        private void ButtonToday_Click(object sender, EventArgs e)
        {
            startDate = WeekStart(DateTime.Today);
            Reload();
        }

        private void InitializeComponent()
        {
            topPanel = new Panel();
            buttonPrevious = new Button();
            buttonToday = new Button();
            buttonNext = new Button();
            labelPeriod = new Label();
            grid = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
            topPanel.SuspendLayout();
            SuspendLayout();
            // 
            // topPanel
            // 
            topPanel.Dock = DockStyle.Top;
            topPanel.Height = 32;
            topPanel.Controls.Add(labelPeriod);
            topPanel.Controls.Add(buttonNext);
            topPanel.Controls.Add(buttonToday);
            topPanel.Controls.Add(buttonPrevious);
            buttonPrevious.Text = "< Week";
            buttonPrevious.SetBounds(4, 4, 70, 24);
            buttonPrevious.Click += ButtonPrevious_Click;
            buttonToday.Text = "Today";
            buttonToday.SetBounds(78, 4, 60, 24);
            buttonToday.Click += ButtonToday_Click;
            buttonNext.Text = "Week >";
            buttonNext.SetBounds(142, 4, 70, 24);
            buttonNext.Click += ButtonNext_Click;
            labelPeriod.AutoSize = true;
            labelPeriod.Location = new Point(222, 9);
            // 
            // grid
            // 
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.ReadOnly = true;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.MultiSelect = false;
            grid.BackgroundColor = Color.White;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.CurrentCellChanged += Grid_CurrentCellChanged;
            // 
            // WorkloadPlanner
            // 
            Controls.Add(grid);
            Controls.Add(topPanel);
            Name = "WorkloadPlanner";
            Size = new Size(900, 400);
            ((System.ComponentModel.ISupportInitialize)grid).EndInit();
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
