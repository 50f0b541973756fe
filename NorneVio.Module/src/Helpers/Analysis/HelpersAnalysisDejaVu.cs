/*
 * Declares an empty internal class with no members, adding no behaviour.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;

namespace NorneVio.Module.Helpers.Analysis
{
	internal class HelpersAnalysisDejaVu
	{
	}
}
