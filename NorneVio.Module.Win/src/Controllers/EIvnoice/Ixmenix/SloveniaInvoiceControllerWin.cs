/*
 * Serializes a Package from the Slovenian e-invoice base controller to an XML file in a
 * user-chosen folder and reports the path, writing nothing if the folder dialog is cancelled.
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
using NorneVio.Module.Controllers.EInvoice.Ixmenix;
using NorneVio.Module.EInvoices.Ixmenix;

namespace NorneVio.Module.Win.Controllers.EIvnoice.Ixmenix
{
    public class SloveniaInvoiceControllerWin : SloveniaInvoiceController
    {
        public override void GenerateFile(Package package, string number)
        {
            var folderBrowserDialog = new XtraFolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Unlike the Poland controller, no prefix mapping is passed, so the serializer
                // writes its default namespace declarations.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Package));
                // For number "15" the file is Invoice_15.xml in the chosen folder, and an existing
                // file with that name is overwritten.
                string fileName = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, "Invoice_" + number + ".xml");
                using (XmlWriter writer = XmlWriter.Create(fileName))
                {
                    xmlSerializer.Serialize(writer, package);
                }
                // Shown only after the using block has closed the writer, and its text is fixed
                // English rather than a localized caption.
                XtraMessageBox.Show("Successfully saved to " + fileName + ".", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
