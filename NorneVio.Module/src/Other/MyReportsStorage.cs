/*
 * The program's report storage, set as ReportDataProvider.ReportsStorage when the module starts.
 * It keeps the storage behaviour of its base class; having its own type lets the program change
 * where reports are kept without touching the module setup.
 */
using DevExpress.ExpressApp.ReportsV2;

namespace NorneVio.Module.Other
{
    public class MyReportsStorage : ReportsStorage
    {
        public MyReportsStorage()
        {
        }
    }
}
