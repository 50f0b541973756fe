/*
 * Status of an e-invoice. Nothing in the program reads a member yet; the type is imported with
 * `using static` by the notification class.
 */
namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum EInvoiceStatus
    {
    }
}
