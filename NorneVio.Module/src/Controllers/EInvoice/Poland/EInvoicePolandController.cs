using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using System.Xml.Serialization;
using DevExpress.XtraPrinting.Preview;
using System.Web.UI.WebControls;
using DevExpress.XtraPrinting;
using System.Web.UI;
using DevExpress.XtraEditors;
using DevExpress.Spreadsheet;
using NorneVio.Module.EInvoices.PolandFA;

namespace NorneVio.Module.Controllers.EInvoice.Poland
{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.ViewController.
    public partial class EInvoicePolandController : ViewController
    {
    }
}
