/*
 * Groups four parameterless static helpers for package handling. Their bodies are empty, so a call
 * returns at once with no effect.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.Helpers.Trados
{
    public static class HelpersTradosPackages
    {
        public static void ReadProjectFiles() { }

        public static void CompareTradosDataWithProject() { }

        public static void SyncTradosDataWithProjectJobs() { }

        public static void PickExistingAssignments() { }
    }
}
