/*
 * Writes a JPK invoice object built by the base controller to an XML file in a folder the user
 * picks, then shows the saved path in a message box. Cancelling the folder dialog writes nothing
 * and shows nothing.
 */
using NorneVio.Module.DatabaseUpdate;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base.Reports;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraRichEdit;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using System.Xml;
using NorneVio.Module.BusinessObjects.Base;
using System.Xml.Serialization;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using NorneVio.Module.Controllers.EInvoice.Poland;
using NorneVio.Module.EInvoices.PolandFA;

namespace NorneVio.Module.Win.Controllers.EIvnoice.Poland
{
    public class EInvoicePolandControllerWin : EInvoicePolandController
    {
        public override void GenerateInvoiceGenerateFile(JPK res, string number)
        {
            var folderBrowserDialog = new XtraFolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(JPK));
                // Passing this namespaces object maps the etd prefix to that namespace for the
                // output, and it also replaces the serializer's default xsi and xsd declarations
                // with this single mapping.
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add("etd", "http://crd.gov.pl/xml/schematy/dziedzinowe/mf/2016/01/25/eD/DefinicjeTypy/");
                // For number "15" the file is JPK_FA_15.xml in the chosen folder, and an existing
                // file with that name is overwritten.
                string fileName = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, "JPK_FA_" + number + ".xml");
                // The using block disposes the writer before the message box, so the file is
                // complete and closed when the user is told it was saved.
                using (XmlWriter writer = XmlWriter.Create(fileName))
                {
                    xmlSerializer.Serialize(writer, res, namespaces);
                }
                XtraMessageBox.Show("Successfully saved to " + fileName + ".", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
