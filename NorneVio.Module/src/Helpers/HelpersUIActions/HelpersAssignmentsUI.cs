/*
 * UI-side follow-ups of assignment status changes. CheckBaseJobStatus looks at the jobs the given
 * assignments belong to: a job that is still in work (Received, Processing or PartiallyFinished)
 * while all its assignments that count (every one except Rejected) are Delivered is offered to be
 * marked Finished. The question is asked once for all such jobs; the change is made in the given
 * object space and committed only when the caller asks for it.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Helpers.HelpersUIActions
{
    public static class HelpersAssignmentsUI
    {
        /// <summary>
        /// askUser: show a yes/no question before changing the jobs (otherwise change them at
        /// once). commitChanges: commit the object space after the jobs were changed, for callers
        /// that already committed the assignments themselves.
        /// </summary>
        public static void CheckBaseJobStatus(XafApplication application, IObjectSpace objectSpace, List<TranslationAssignment> assignments, bool askUser, bool commitChanges)
        {
            if (objectSpace == null || assignments == null || assignments.Count == 0)
                return;

            List<TranslationJob> jobs = new List<TranslationJob>();
            foreach (TranslationAssignment assignment in assignments)
            {
                if (assignment == null || assignment.TranslationJob == null)
                    continue;
                TranslationJob job = objectSpace.GetObject(assignment.TranslationJob);
                if (job != null && !jobs.Contains(job) && IsJobReadyToFinish(job))
                    jobs.Add(job);
            }
            if (jobs.Count == 0)
                return;

            if (!askUser || application == null)
            {
                FinishJobs(objectSpace, jobs, commitChanges);
                return;
            }

            string numbers = string.Join(", ", jobs.Select(x => x.Number));
            string message = jobs.Count == 1
                ? "All assignments of job " + numbers + " are delivered. Mark the job as finished?"
                : "All assignments of jobs " + numbers + " are delivered. Mark these jobs as finished?";
            Helpers.ShowDialogQuestion(application, message, () => FinishJobs(objectSpace, jobs, commitChanges));
        }

        /// <summary>
        /// True when the job is still in work and has at least one assignment, all of them either
        /// delivered or rejected, and at least one delivered.
        /// </summary>
        private static bool IsJobReadyToFinish(TranslationJob job)
        {
            if (job.Status != ProjectStatus.Received && job.Status != ProjectStatus.Processing && job.Status != ProjectStatus.PartiallyFinished)
                return false;
            var counted = job.TranslationAssignmentCollection.Where(x => x.Status != ProjectAssignmentStatus.Rejected).ToList();
            return counted.Count > 0 && counted.All(x => x.Status == ProjectAssignmentStatus.Delivered);
        }

        private static void FinishJobs(IObjectSpace objectSpace, List<TranslationJob> jobs, bool commitChanges)
        {
            foreach (TranslationJob job in jobs)
            {
                job.Status = ProjectStatus.Finished;
            }
            if (commitChanges)
                objectSpace.CommitChanges();
        }
    }
}
