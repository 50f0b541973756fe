/*
 * Reuses TranslationJobDetailViewController unchanged under the Windows module's namespace.
 */
using NorneVio.Module.Controllers.Doc;

namespace NorneVio.Module.Win.Controllers.Doc.Job
{
    public class TranslationJobDetailViewControllerNested : TranslationJobDetailViewController
    {
    }
}
