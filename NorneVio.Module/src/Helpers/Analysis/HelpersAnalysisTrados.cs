/*
 * Declares an empty internal class in the analysis helpers namespace; with no members or methods,
 * it contributes no behaviour beyond its type name.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.Helpers.Analysis
{
	internal class HelpersAnalysisTrados
	{
	}
}
