/*
 * Saves contractor reports as PDF files in a folder the user picks, overriding the base
 * controller's file-generation step with a Windows Forms folder dialog and a summary message box.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using System.Windows.Forms;
using NorneVio.Module.Controllers.Spr;
using System.IO;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Controllers.Spr
{
    public class ContractorControllerChildWin : NorneVio.Module.Controllers.Spr.ContractorController
    {
        /// <summary>
        /// Cancelling the folder dialog exports nothing and shows no message. Otherwise every
        /// report is attempted, even after earlier ones fail.
        /// </summary>
        public override void ContractorGenerateReport_GenerateFiles(List<DevExpress.XtraReports.UI.XtraReport> reports)
        {
            var openFolderDialog = new FolderBrowserDialog();
            if (openFolderDialog.ShowDialog() == DialogResult.OK)
            {
                int success = 0;
                int failed = 0;
                string reason = string.Empty;
                foreach (var report in reports)
                {
                    try
                    {
                        // The file name is the report's DisplayName plus ".pdf", placed inside the
                        // chosen folder.
                        report.ExportToPdf(Path.Combine(openFolderDialog.SelectedPath, report.DisplayName + ".pdf"));
                        success += 1;
                    }
                    catch (Exception ex)
                    {
                        failed += 1;
                        // Only the last failure's message is kept. With three reports and one
                        // failing, the summary reads "Success - 2; Failed - 1." followed by that
                        // message.
                        reason = ex.Message;
                    }
                }
                var message = string.Format("Export finished with the following results: Success - {0}; Failed - {1}.",
                    success, failed);
                if (failed > 0)
                {
                    message += " Fail reason:" + Environment.NewLine + reason;
                }
                XtraMessageBox.Show(message);
            }
        }
    }
}
