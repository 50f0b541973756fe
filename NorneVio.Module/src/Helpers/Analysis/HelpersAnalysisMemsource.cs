/*
 * Declares an empty internal class in the analysis helpers namespace; it has no members, so it
 * contributes no behaviour beyond its type name.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Helpers.Analysis
{
	internal class HelpersAnalysisMemsource
	{
	}
}
