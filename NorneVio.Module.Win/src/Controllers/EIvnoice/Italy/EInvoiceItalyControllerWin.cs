/*
 * Saves an Italian electronic invoice object to an XML file in a user-chosen folder, naming the
 * file from the tax id and the invoice number, then confirms the path. Cancelling the dialog
 * writes nothing.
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
using NorneVio.Module.Controllers.EInvoice.Italy;
using NorneVio.Module.EInvoices.Italy;

namespace NorneVio.Module.Win.Controllers.EIvnoice.Italy
{
    public class EInvoiceItalyControllerWin : EInvoiceItalyController
    {
        public override void GenerateInvoiceGenerateFile(FatturaElettronicaType res, string taxId, string number)
        {
            var folderBrowserDialog = new XtraFolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(FatturaElettronicaType));
                // The IT prefix is added here: taxId "12345" with number "7" gives IT12345_7.xml,
                // and a taxId that already starts with IT ends up with the prefix twice.
                string fileName = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, "IT" + taxId + "_" + number + ".xml");
                // Creating the writer overwrites any file with the same name, and the using block
                // closes it before the success message appears.
                using (XmlWriter writer = XmlWriter.Create(fileName))
                {
                    xmlSerializer.Serialize(writer, res);
                }
                XtraMessageBox.Show("Successfully saved to " + fileName + ".", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
