/*
 * Declares an empty internal class in the analysis helpers namespace; it holds no fields or
 * methods, so it adds no behaviour of its own.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.Helpers.Analysis
{
	internal class HelpersAnalysisGroupShare
	{
	}
}
