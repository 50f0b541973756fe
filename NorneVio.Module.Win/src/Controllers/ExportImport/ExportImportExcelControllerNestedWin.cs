/*
 * Lets the user pick an xlsx workbook and hands it to a callback, or pick a path and write a given
 * workbook there, using Windows file dialogs with a localized filter. The base controller supplies
 * the workbook to save and the action that uses a loaded one; this class does only the dialogs and
 * the file reading and writing.
 */
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.XtraSpreadsheet;
using System;
using System.Windows.Forms;
using NorneVio.Module.Helpers;
using NorneVio.Module.Controllers.ExportImport;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.DC;
using DevExpress.XtraSpellChecker.Parser;
using NorneVio.Module.BusinessObjects.Base;
using System.Net.Mail;
using DevExpress.XtraGrid;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Validation;

namespace NorneVio.Module.Win.Controllers.ExportImport
{
    public class ExportImportExcelControllerNestedWin : ExportImportExcelController
    {
        public override void LoadFile(Action<Workbook> okAction)
        {
            var openFileDialog = new XtraOpenFileDialog();
            openFileDialog.Filter = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogFilterExcelFiles");
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                var workbook = new Workbook();
                // If loading throws for any reason, the error is shown to the user and okAction is not
                // called, so the caller gets no workbook.
                try
                {
                    workbook.LoadDocument(openFileDialog.FileName, DocumentFormat.Xlsx);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                okAction(workbook);
            }

        }
        public override void SaveFile(Workbook workbook)
        {
            XtraSaveFileDialog saveFileDialog1 = new XtraSaveFileDialog();
            saveFileDialog1.Filter = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogFilterExcelFiles");
            // Cancelling the dialog returns without saving, and the file is always written as Xlsx
            // whatever extension the user typed.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                workbook.SaveDocument(saveFileDialog1.FileName, DocumentFormat.Xlsx);
            }
        }
    }
}
