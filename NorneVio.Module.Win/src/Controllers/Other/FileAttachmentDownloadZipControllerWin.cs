/*
 * Windows Forms implementation of saving an attachment zip: it asks for a target path in a save
 * dialog and writes the zip's bytes there. If the dialog is not confirmed with OK, nothing is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.FileAttachments;
using DevExpress.ExpressApp.FileAttachments.Win;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using NorneVio.Module.Controllers.Other;

namespace NorneVio.Module.Win.Controllers.Other
{
    public class FileAttachmentDownloadZipControllerWin : FileAttachmentDownloadZipController
    {
        public FileAttachmentDownloadZipControllerWin() : base() { }
        public override void SaveZipFile(ZipFile zip, string fileName)
        {
            // The dialog filter text is read from the localized Messages\General group under the
            // key DialogFilterZipFiles.
            string filter = CaptionHelper.GetLocalizedText("Messages\\General", "DialogFilterZipFiles");
            DevExpress.XtraEditors.XtraSaveFileDialog sf = new DevExpress.XtraEditors.XtraSaveFileDialog();
            // The name passed in is only a suggestion; the file is written to whatever path the
            // user confirms in the dialog.
            sf.FileName = fileName;
            sf.Filter = filter;
            DialogResult dialogResult = sf.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                using (System.IO.FileStream fs = System.IO.File.Create(sf.FileName))
                {
                    var ms = zip.ToStream();
                    // Rewinds the stream so CopyTo starts from the first byte, whatever position
                    // ToStream left it at.
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    ms.CopyTo(fs);
                }
            }
        }
    }
}
