/*
 * Declares the Slovenian (IXMENIX) e-invoice controller as a view controller. Everything else,
 * the action, its handler that builds the Package from the selected invoices, and the overridable
 * GenerateFile hook that the Windows module implements, lives in the .Designer.cs part.
 */
using DevExpress.ExpressApp;

namespace NorneVio.Module.Controllers.EInvoice.Ixmenix
{
    public partial class SloveniaInvoiceController : ViewController
    {
    }
}
