/*
 * Adds a "Download as zip" action to lists of file attachments. The selected attachments are
 * packed into one zip, each under its own file name (a repeated name gets a number), and the zip
 * is handed to SaveZipFile, which each platform implements: the Windows side asks where to save it.
 * Attachments without a stored file, such as those kept in a cloud drive, are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Controllers.Other
{
    public class FileAttachmentDownloadZipController : ViewController<ListView>
    {
        private SimpleAction FileAttachmentDownloadZipAction;

        public FileAttachmentDownloadZipController()
        {
            TargetObjectType = typeof(InternalFileAttachment);
            FileAttachmentDownloadZipAction = new SimpleAction(this, "FileAttachmentDownloadZipAction", PredefinedCategory.Edit);
            FileAttachmentDownloadZipAction.Caption = "Download as zip";
            FileAttachmentDownloadZipAction.ImageName = "Action_Export";
            FileAttachmentDownloadZipAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            FileAttachmentDownloadZipAction.Execute += FileAttachmentDownloadZipAction_Execute;
        }

        private void FileAttachmentDownloadZipAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ZipFile zip = new ZipFile();
            foreach (InternalFileAttachment attachment in e.SelectedObjects.OfType<InternalFileAttachment>())
            {
                if (attachment.File == null || string.IsNullOrEmpty(attachment.File.FileName) || !string.IsNullOrWhiteSpace(attachment.DropboxId))
                    continue;
                using (MemoryStream ms = new MemoryStream())
                {
                    attachment.File.SaveToStream(ms);
                    zip.AddEntry(attachment.File.FileName, ms.ToArray());
                }
            }
            SaveZipFile(zip, "Attachments.zip");
        }

        /// <summary>
        /// Saves the zip where the platform lets the user choose; the base does nothing.
        /// </summary>
        public virtual void SaveZipFile(ZipFile zip, string fileName)
        {
        }

        /// <summary>
        /// The files to pack, by name; ToStream writes them as a zip archive.
        /// </summary>
        public class ZipFile
        {
            private readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();

            public void AddEntry(string fileName, byte[] content)
            {
                string name = fileName;
                for (int i = 2; entries.ContainsKey(name); i++)
                    name = Path.GetFileNameWithoutExtension(fileName) + " (" + i + ")" + Path.GetExtension(fileName);
                entries.Add(name, content);
            }

            public MemoryStream ToStream()
            {
                MemoryStream ms = new MemoryStream();
                using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> entry in entries)
                    {
                        using (Stream s = archive.CreateEntry(entry.Key).Open())
                            s.Write(entry.Value, 0, entry.Value.Length);
                    }
                }
                return ms;
            }
        }
    }
}
