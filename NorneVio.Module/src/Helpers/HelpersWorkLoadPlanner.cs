/*
 * Builds a translation job's daily work schedule between its start date and its deadline.
 * PrepareAllocation turns the date range into a dictionary of per-day WorkloadPlannerVolumes and
 * narrows it by the onlyDays or minusDays lists and by the weekend rules of the mode. It lowers
 * each day's capacity for the deadline hour, for other jobs' scheduled hours and for planner
 * exceptions. It then spreads the job's open hours forward, backward or evenly depending on the
 * mode. It returns one new TranslationJobSchedule per day that has hours, after the job's old
 * schedule rows were already deleted.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.DatabaseUpdate;
using NorneVio.Module.Other;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Xpo.NonpersistentObjects;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Services;
using System.Security.Policy;
using System.Windows.Forms;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Class contains helper methods for worload planner.
    /// </summary>
    public static class HelpersWorkLoadPlanner
    {
        /// <summary>
        /// Method prepares allocation.
        /// </summary>
        /// <param name="session">Destination session.</param>
        /// <param name="job">Current job.</param>
        /// <param name="mode">Allocation mode.</param>
        /// <param name="jobId">Job guid.</param>
        /// <param name="onlyDays">If set then type up o only these days.</param>
        /// <param name="minusDays">If set then day minus.</param>
        /// <returns></returns>
        public static List<TranslationJobSchedule> PrepareAllocation(Session session, TranslationJob job, int mode, Guid jobId, List<DateTime> minusDays = null, List<DateTime> onlyDays = null)
        {
            // The result is returned empty when the job, its deadline or the session is missing;
            // nothing is deleted in that case.
            List<TranslationJobSchedule> result = new List<TranslationJobSchedule>();
            if (job == null || job.Term == null || session == null)
            {
                return result;
            }
            // Planner exceptions from the job's start day to the deadline are read once here and
            // matched per day below.
            PlannerException[] plannerExceptions = session.Query<PlannerException>().Where(x => (x.Date >= job.Date.Date) && (x.Date <= job.Term.Value)).ToArray();
            // This is the per-day hour capacity. When it is zero, the method returns before
            // touching the existing schedule.
            decimal dailyLimitation = SessionParametersUser.ProductivityCapacity;
            if (dailyLimitation == 0)
            {
                return result;
            }
            //Cleanup collection
            if (job.TranslationJobScheduleCollection.Any())
            {
                // The job's existing schedule rows are deleted and the job is saved before the new
                // plan is built. They are removed even when a later return yields an empty plan.
                session.Delete(job.TranslationJobScheduleCollection);
                job.Save();
            }
            // Holds one entry per planned day. WorkloadPlannerVolumes is a class, so changing
            // day.Value inside the foreach loops below updates the stored entry.
            Dictionary<DateTime, WorkloadPlannerVolumes> DaysVolumes = new Dictionary<DateTime, WorkloadPlannerVolumes>();
            //Set days range.
            for (int i = 0; i < (job.Term.Value.Date.AddDays(1).AddSeconds(-1) - job.Date.Date).TotalDays; ++i)
            {
                // The loop covers each calendar day from the start day to the deadline day
                // inclusive. Start Monday 10:00 and deadline Wednesday 15:00 give Wednesday
                // 23:59:59 minus Monday 00:00, about 2.99998 days, so i runs 0, 1, 2. A deadline
                // before the start gives no days.
                DateTime dayDate = job.Date.AddDays(i).Date;
                DaysVolumes.Add(dayDate, new WorkloadPlannerVolumes(0, dailyLimitation));
            }
            // onlyDays replaces the whole range and may name dates outside it; a date listed twice
            // makes Add throw. minusDays is used only when onlyDays is empty and skips dates not
            // in the range.
            if (onlyDays != null && onlyDays.Count > 0)
            {
                DaysVolumes.Clear();
                foreach (DateTime day in onlyDays)
                {
                    DaysVolumes.Add(day.Date, new WorkloadPlannerVolumes(0, dailyLimitation));
                }
            }
            else if (minusDays != null && minusDays.Count > 0)
            {
                foreach (DateTime day in minusDays)
                {
                    if (DaysVolumes.ContainsKey(day.Date))
                    {
                        DaysVolumes.Remove(day.Date);
                    }
                }

            }
            // The deadline day's capacity is scaled by the share of the working day that passes
            // before the deadline; only hours are compared to decide this. With a day from 9:00 to
            // 17:00 (480 minutes), a 13:00 deadline gives 240/480 = 0.5, so a capacity of 8
            // becomes 4.
            if (DaysVolumes.ContainsKey(job.Term.Value.Date))
            {
                DateTime endDateTime = job.Term.Value;
                if (endDateTime.Hour < job.User.ProductivityDayEnd.Hour)
                {
                    // The fixed date only serves to subtract times of day. A deadline before the
                    // day start gives a negative Max, which is clamped to zero below.
                    DateTime startDate = new DateTime(2000, 1, 1, job.User.ProductivityDayStart.Hour, job.User.ProductivityDayStart.Minute, 0);
                    TimeSpan maxMinutesTotalTime = new DateTime(2000, 1, 1, job.User.ProductivityDayEnd.Hour, job.User.ProductivityDayEnd.Minute, 0) - startDate;
                    TimeSpan minMinutesTotalTime = new DateTime(2000, 1, 1, endDateTime.Hour, endDateTime.Minute, 0) - startDate;
                    double realPercent = minMinutesTotalTime.TotalMinutes / maxMinutesTotalTime.TotalMinutes;
                    WorkloadPlannerVolumes workloadVolumes = DaysVolumes[endDateTime.Date];
                    workloadVolumes.Max = Math.Round(dailyLimitation * (decimal)realPercent, 0, MidpointRounding.AwayFromZero);
                }
            }

            //Delete weekend if needed.
            DateTime workDate = job.Date.Date;
            // The walk covers consecutive dates from the job's start to the last planned day.
            // Dates from onlyDays before the start are never checked for weekends.
            int daysCount = DaysVolumes.Count > 0 ? (int)(DaysVolumes.Keys.Max() - workDate).TotalDays + 1 : 0;
            for (int i = 0; i < daysCount; ++i)
            {
                // Modes 1 and 4 drop Saturdays, and modes 1, 2, 4 and 5 drop Sundays; other modes
                // keep both.
                if (workDate.DayOfWeek == DayOfWeek.Saturday)
                {
                    if (mode == 1 || mode == 4)
                    {
                        if (DaysVolumes.ContainsKey(workDate.Date))
                        {
                            DaysVolumes.Remove(workDate.Date);
                        }
                    }
                }
                if (workDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    if (mode == 1 || mode == 2 || mode == 4 || mode == 5)
                    {
                        if (DaysVolumes.ContainsKey(workDate.Date))
                        {
                            DaysVolumes.Remove(workDate.Date);
                        }
                    }
                }
                workDate = workDate.AddDays(1);

            }

            if (DaysVolumes.Count < 1)
            {
                return result;
            }
            // Schedule rows of all jobs in the window are loaded once and filtered per day below.
            List<TranslationJobSchedule> translationJobSchedules = session.Query<TranslationJobSchedule>().Where(x => (x.Date.Date >= job.Date.Date) && (x.Date <= job.Term.Value)).ToList();

            //Other jobs minimize.
            foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> day in DaysVolumes)
            {
                // Other jobs' hours on this day reduce its capacity, clamped at zero. Rows without
                // a project, or belonging to jobId, are not counted.
                decimal otherJobsHours = translationJobSchedules.Where(x => x.Date.Date == day.Key && x.TranslationProject != null && x.TranslationProject.Id != jobId).Sum(x => x.Volume);
                day.Value.Max = day.Value.Max - otherJobsHours;
                if (day.Value.Max < 0)
                {
                    day.Value.Max = 0;
                }
                // A planner exception caps the day at dailyLimitation minus its volume and only
                // ever lowers Max. Capacity 8 and exception 3 cap the day at 5, while a day
                // already down to 4 stays at 4.
                PlannerException plannerException = plannerExceptions.FirstOrDefault(x => x.Date.Date == day.Key.Date);
                if (plannerException != null)
                {
                    decimal correctedMaxValue = dailyLimitation - plannerException.Volume;
                    if (day.Value.Max >= correctedMaxValue)
                    {
                        day.Value.Max = correctedMaxValue;
                    }
                }
            }
            //Mode filling days from first to last.
            if (mode <= 3)
            {
                // Open hours are the weight quantity minus the assigned quantity. Modes 3 and
                // below, including zero or negative, fill from the first day.
                decimal projectHours = job.WeightQuantity - job.AssignedQuantity;
                foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                {
                    // Assigned starts at zero here, so each day in order takes the smaller of its
                    // Max and the remaining hours.
                    decimal capacity = Day.Value.Max - Day.Value.Assigned;
                    if (capacity < 0)
                    {
                        capacity = 0;
                    }
                    decimal dayHours;
                    dayHours = 0;
                    if (projectHours > capacity)
                    {
                        dayHours = capacity;
                    }
                    else
                    {
                        dayHours = projectHours;
                    }
                    projectHours -= dayHours;
                    if (dayHours > 0)
                    {
                        Day.Value.Assigned = dayHours;
                    }
                    if (Day.Value.Assigned > Day.Value.Max)
                    {
                        Day.Value.Assigned = Math.Max(Day.Value.Max, 0);
                    }
                }
                // Hours that fit nowhere are split equally over all days, even past their Max. For
                // example, Max 8, 8, 4 with 26 hours fills 8, 8, 4, leaves 6 and ends at 10, 10,
                // 6.
                if (projectHours > 0)
                {
                    decimal addHours = projectHours / DaysVolumes.Count;
                    foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                    {
                        Day.Value.Assigned += addHours;
                    }
                }
            }
            //Mode filling days from last to first.
            else if (mode < 7)
            {
                // Modes 4 to 6 fill the same way but walk from the last planned day backward, and
                // any leftover is still split equally.
                decimal projectHours = job.WeightQuantity - job.AssignedQuantity;
                foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes.Reverse())
                {
                    decimal capacity = Day.Value.Max - Day.Value.Assigned;
                    if (capacity < 0)
                    {
                        capacity = 0;
                    }
                    decimal dayHours;
                    dayHours = 0;
                    if (projectHours > capacity)
                    {
                        dayHours = capacity;
                    }
                    else
                    {
                        dayHours = projectHours;
                    }
                    projectHours -= dayHours;
                    if (dayHours > 0)
                    {
                        Day.Value.Assigned = dayHours;
                    }
                    if (Day.Value.Assigned > Day.Value.Max)
                    {
                        Day.Value.Assigned = Math.Max(Day.Value.Max, 0);
                    }
                }
                if (projectHours > 0)
                {
                    decimal addHours = projectHours / DaysVolumes.Count;
                    foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                    {
                        Day.Value.Assigned += addHours;
                    }
                }
            }
            // Mode distribution evenly.
            else
            {
                decimal projectHours = job.WeightQuantity - job.AssignedQuantity;
                decimal productivityMinCapacity = SessionParametersUser.ProductivityMinCapacityEvenly;
                // The daily target is the open hours divided by the day count, rounded to two
                // decimals and raised to at least ProductivityMinCapacityEvenly. For example, 10
                // hours over 4 days gives 2.5; with a minimum of 3, the days get 3, 3, 3 and then
                // the remaining 1.
                decimal daysHours = Math.Round(projectHours / DaysVolumes.Count, 2, MidpointRounding.AwayFromZero);
                if (daysHours < productivityMinCapacity)
                {
                    daysHours = productivityMinCapacity;
                }
                foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                {
                    decimal freeTime = Day.Value.Max - Day.Value.Assigned;
                    if (freeTime < 0)
                    {
                        freeTime = 0;
                    }
                    if (freeTime > 0)
                    {
                        decimal add;
                        add = 0;
                        if (daysHours > freeTime)
                        {
                            add = freeTime;
                        }
                        else
                        {
                            add = daysHours;
                        }
                        if (add > projectHours)
                        {
                            add = projectHours;
                        }
                        if (add > 0)
                        {
                            Day.Value.Assigned = add;
                            projectHours -= add;
                        }
                    }
                }
                //Add volume evenly.
                if (projectHours > 0)
                {
                    // In the second pass, the remainder's average over all days is added to each
                    // day, up to its free time, in day order.
                    decimal averageVolume = projectHours / DaysVolumes.Count;
                    foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                    {
                        if (projectHours > 0)
                        {
                            decimal freeTime = Day.Value.Max - Day.Value.Assigned;
                            if (freeTime < 0)
                            {
                                freeTime = 0;
                            }
                            if (freeTime > 0)
                            {
                                if (averageVolume > freeTime)
                                {
                                    Day.Value.Assigned += freeTime;
                                    projectHours -= freeTime;
                                }
                                else
                                {
                                    Day.Value.Assigned += averageVolume;
                                    projectHours -= averageVolume;
                                }
                            }
                        }
                    }
                }
                //Add volume first possible day.
                if (projectHours > 0)
                {
                    // In the third pass, any rest goes to the earliest days that still have free
                    // time until it is used up.
                    foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                    {
                        if (projectHours > 0)
                        {
                            decimal freeTime = Day.Value.Max - Day.Value.Assigned;
                            if (freeTime < 0)
                            {
                                freeTime = 0;
                            }
                            if (freeTime > 0)
                            {
                                if (projectHours > freeTime)
                                {
                                    Day.Value.Assigned += freeTime;
                                    projectHours -= freeTime;
                                }
                                else
                                {
                                    Day.Value.Assigned += projectHours;
                                    projectHours -= projectHours;
                                }
                            }
                        }
                    }
                }
                //Last case.
                if (projectHours > 0)
                {
                    // In the last pass, whatever remains is added equally to every day regardless
                    // of Max. projectHours is not reduced in this loop, so every day gets the
                    // share.
                    decimal addHours = projectHours / DaysVolumes.Count;
                    foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
                    {
                        if (projectHours > 0)
                        {
                            Day.Value.Assigned += addHours;
                        }
                    }
                }
            }
            // Only days with non-zero hours become new TranslationJobSchedule objects in the given
            // session; this method does not commit them.
            foreach (KeyValuePair<DateTime, WorkloadPlannerVolumes> Day in DaysVolumes)
            {
                if (Day.Value.Assigned != 0)
                {
                    result.Add(new TranslationJobSchedule(session) { Id = Guid.NewGuid(), Date = Day.Key, TranslationProject = job, Volume = Day.Value.Assigned });
                }
            }
            return result;
        }

        /// <summary>
        /// Method gets next working day.
        /// </summary>
        /// <param name="mode">Planner mode.</param>
        /// <param name="date">Date.</param>
        /// <returns></returns>
        private static DateTime GetNextDay(int mode, DateTime date)
        {
            // Mode 1 passes the date through Helpers.GetDateNotWeekend and mode 2 through
            // Helpers.GetDateNotSunday, matching the modes that drop weekends or Sundays in
            // PrepareAllocation. Any other mode returns the date unchanged.
            if (mode == 1)
            {
                date = Helpers.GetDateNotWeekend(date);
            }
            else if (mode == 2)
            {
                date = Helpers.GetDateNotSunday(date);
            }
            return date;
        }

        /// <summary>
        /// Method gets next possible day.
        /// </summary>
        /// <param name="mode">Planner mode.</param>
        /// <param name="date">Date.</param>
        /// <returns></returns>
        private static DateTime GetPrevDay(int mode, DateTime date)
        {
            // Counterpart for backward modes: mode 4 uses Helpers.GetDateNotWeekendCounter and
            // mode 5 uses Helpers.GetDateNotSundayCounter. Any other mode returns the date
            // unchanged.
            if (mode == 4)
            {
                date = Helpers.GetDateNotWeekendCounter(date);
            }
            else if (mode == 5)
            {
                date = Helpers.GetDateNotSundayCounter(date);
            }
            return date;
        }
    }

    /// <summary>
    /// Class is used in work load planning.
    /// </summary>
    public class WorkloadPlannerVolumes
    {
        /// <summary>
        /// Hours of the job planned for the day; after the final spreading passes it may exceed
        /// Max.
        /// </summary>
        public decimal Assigned;
        /// <summary>
        /// Hours still available for the job that day after deadline scaling, other jobs and
        /// planner exceptions. It can be negative when an exception's volume exceeds the daily
        /// capacity.
        /// </summary>
        public decimal Max;

        public WorkloadPlannerVolumes(decimal assigned, decimal max)
        {
            Assigned = assigned;
            Max = max;
        }
    }
}
