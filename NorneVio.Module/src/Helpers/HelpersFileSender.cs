/*
 * Gathers candidate files for an outgoing email from a translation job, assignment or project into
 * a selector object, shows that selector as a popup, and turns the user's picks into attachments,
 * byte arrays or a ZIP archive. The FillFiles overloads call one another: a job pulls in its
 * project, a project pulls in its jobs and assignments, and an assignment pulls in its job. Flags
 * are switched off on the nested calls, so each nested call adds only its own files and goes no
 * deeper. Every source becomes an NPMailSenderFileSelectionFile. Stored attachments carry their
 * Oid in FileAttachmentId and an empty FullPath, while disk and Trados files carry a FullPath and
 * an empty Guid. After selection, the internal and external list methods split the picks by that
 * Guid and the AsInternal flag, and GetFilesAsByteArrays reads both kinds into name and content
 * pairs that GetFilesAsZipFile can pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Controllers;
using System.IO;
using DevExpress.Utils;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using DevExpress.Compression;
using System.Net.Mail;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers.Dropbox;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.Helpers.CloudDrives;
using ICSharpCode.SharpZipLib.Zip;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Helpers methods for building a file list in file selector
    /// </summary>
    public static class HelpersFileSender
    {
        /// <summary>
        /// Build a file selector post-processor with a list of files from provided source object
        /// </summary>
        /// <param name="application">Application session</param>
        /// <param name="sourceObject">Job or project to take files from</param>
        /// <param name="message">Optional. Passed if while ZIP packing of non-TMW files, they are not added to message file list</param>
        /// <param name="showAsInternalSelector">If true, checkbox is visible to order files to be attached as internal attachment to email</param>
        /// <param name="filesCountLimit">Max number of files able to selected. If > 0, the file selector will have ok button is the number of files selected is not greater than this number</param>
        public static void PrepareAndShowFileSelector(XafApplication application, object sourceObject, MailSenderMessage message, IObjectSpace messageObjectSpace, Action<List<NPMailSenderFileSelectionFile>> okAction, Action cancelAction, bool showAsInternalSelector = true, bool showZipSelector = true, int filesCountLimit = 0, string viewCaption = "")
        {
            // Collects the picks handed to okAction; it stays empty when nothing is offered or
            // nothing is selected.
            List<NPMailSenderFileSelectionFile> selectedFiles = new List<NPMailSenderFileSelectionFile>();
            // A null source returns before anything is shown, and neither okAction nor
            // cancelAction is called.
            if (sourceObject == null) return;
            // The selector gets its own object space, separate from messageObjectSpace, so the ZIP
            // attachment made later lands in the message's space and not the selector's.
            IObjectSpace fileSelectorObjectSpace = application.CreateObjectSpace(typeof(NPMailSenderFileSelection));
            NPMailSenderFileSelection selector = fileSelectorObjectSpace.CreateObject<NPMailSenderFileSelection>();
            // Both flags only control whether the two checkboxes are visible; their checked values
            // are read back in the popup callback.
            selector.CheckboxAsInternalAttachmentVisible = showAsInternalSelector;
            selector.CheckboxExternalAsZipFileVisible = showZipSelector;
            DetailView selectorDetailView = application.CreateDetailView(fileSelectorObjectSpace, selector);


            // Build caption
            string caption = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "Caption");
            // A non-blank viewCaption replaces the localized default entirely, and the max-files
            // suffix below is appended to whichever caption is used.
            if (!Helpers.IsNullOrWhiteSpace(viewCaption)) caption = viewCaption;
            if (filesCountLimit > 0)
            {
                // The limit is kept only in the view's Tag; this method itself never compares the
                // number of selected files against it.
                selectorDetailView.Tag = filesCountLimit;
                string captionMax = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "CaptionMaxFiles");
                if (!Helpers.IsNullOrWhiteSpace(captionMax))
                {
                    // The localized suffix may hold a {0} placeholder: with a limit of 3 and a
                    // suffix " (max {0})", the caption ends in " (max 3)". A suffix without a
                    // placeholder is appended unchanged.
                    if (captionMax.Contains("{0}")) captionMax = string.Format(captionMax, filesCountLimit);
                    caption += captionMax;
                }
            }
            selectorDetailView.Caption = caption;

            // The runtime type picks the fill overload. A job also adds its project and that
            // project's jobs and assignments, an assignment adds its job, and a project adds its
            // jobs and assignments. Any other type leaves the list empty.
            if (sourceObject is TranslationJob)
            {
                FillFiles((TranslationJob)sourceObject, selector, true, true, true);
            }
            else if (sourceObject is TranslationAssignment)
            {
                FillFiles((TranslationAssignment)sourceObject, selector, true);
            }
            else if (sourceObject is TranslationProject)
            {
                FillFiles((TranslationProject)sourceObject, selector, true);
            }

            // With nothing found, no popup is shown and okAction gets the empty list at once.
            if (selector.Files.Any())
            {
                // The lambda runs when the popup is accepted; cancelAction is passed through for
                // dismissal.
                application.ShowViewStrategy.ShowViewInPopupWindow(selectorDetailView, () =>
                {
                    // The picks are read from the list editor bound to the Files property, because
                    // the selector object itself does not record which rows are selected.
                    ListPropertyEditor lpe = selectorDetailView.FindItem("Files") as ListPropertyEditor;
                    if (lpe != null && lpe is ListPropertyEditor)
                    {
                        List<NPMailSenderFileSelectionFile> nonInternalFiles = new List<NPMailSenderFileSelectionFile>();
                        foreach (Object o in lpe.ListView.SelectedObjects)
                        {
                            if (o is NPMailSenderFileSelectionFile)
                            {
                                NPMailSenderFileSelectionFile f = (NPMailSenderFileSelectionFile)o;
                                // With the ZIP option on, every pick without a stored attachment,
                                // such as a disk or Trados file, is diverted into the archive and
                                // kept out of selectedFiles. Stored attachments always go to
                                // selectedFiles.
                                if (selector.ExternalAsZipFile && f.FileAttachmentId == Guid.Empty) nonInternalFiles.Add(f);
                                else
                                {
                                    // The internal checkbox flags every pick forwarded to
                                    // selectedFiles. For stored attachments the flag changes
                                    // nothing, because GetInternalAttachmentsFromList returns them
                                    // whatever it holds.
                                    if (selector.AsInternalAttachment) f.AsInternal = true;
                                    selectedFiles.Add(f);
                                }
                            }
                            
                        }
                        // When message is null, PackExternalFilesToZipArchive returns false
                        // without packing. The diverted files are then passed on in
                        // selectedFiles instead.
                        if (nonInternalFiles.Any() && !PackExternalFilesToZipArchive(messageObjectSpace, message, nonInternalFiles)) selectedFiles.AddRange(nonInternalFiles);

                    }
                    // okAction receives only the picks that were not diverted into the archive.
                    okAction.Invoke(selectedFiles);
                }, cancelAction, null, null);
            }
            else okAction.Invoke(selectedFiles);
        }

        /// <summary>
        /// Build a file selector post-processor for grid sending based on file selections filters
        /// </summary>
        /// <param name="application"></param>
        /// <param name="sourceObject"></param>
        /// <param name="okAction"></param>
        public static void PrepareAndShowFileSelectorAuto(XafApplication application, object sourceObject, Action<NPMailSenderFileSelectionAuto> okAction)
        {
            // Fills a selector the same way but never reads a selection. okAction receives the
            // selector object itself, with its Files and Filetypes, instead of a list of picks.
            IObjectSpace fileSelectorObjectSpace = application.CreateObjectSpace(typeof(NPMailSenderFileSelectionAuto));
            NPMailSenderFileSelectionAuto selector = fileSelectorObjectSpace.CreateObject<NPMailSenderFileSelectionAuto>();
            DetailView selectorDetailView = application.CreateDetailView(fileSelectorObjectSpace, selector);

            if(sourceObject is TranslationJob)
            {
                FillFiles((TranslationJob)sourceObject, selector, true, true, true);
            }
            else if (sourceObject is TranslationAssignment)
            {
                FillFiles((TranslationAssignment)sourceObject, selector, true);
            }
            else if (sourceObject is TranslationProject)
            {
                FillFiles((TranslationProject)sourceObject, selector, true);
            }

            // Three predefined file types are preset as the type filter. They are taken from the
            // selector's own object space so they belong to the same session as the selector.
            selector.Filetypes.Add(PredefinedData.GetFileTypePO(fileSelectorObjectSpace));
            selector.Filetypes.Add(PredefinedData.GetFileTypeTranslatableFile(fileSelectorObjectSpace));
            selector.Filetypes.Add(PredefinedData.GetFileTypeReferenceFile(fileSelectorObjectSpace));

            // No cancel callback is passed, so dismissing the popup calls nothing.
            application.ShowViewStrategy.ShowViewInPopupWindow(selectorDetailView, () =>
            {
                okAction.Invoke(selector);
            }, null, null, null);
        }

        /// <summary>
        /// Gets internal attachment objects from NPMailSenderFileSelectionFile objects of attach window
        /// </summary>
        /// <param name="app"></param>
        /// <param name="os"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public static List<InternalFileAttachment> GetInternalAttachmentsFromList(XafApplication app, IObjectSpace os, List<NPMailSenderFileSelectionFile> files)
        {
            // Only picks with a stored attachment id, or disk picks flagged AsInternal, produce
            // objects here. Unflagged disk picks are handled by GetExternalAttachmentsFromList, so
            // the two methods together cover each pick once.
            List<InternalFileAttachment> res = new List<InternalFileAttachment>();
            if (files == null) return res;
            foreach (NPMailSenderFileSelectionFile f in files)
            {
                // Stored attachments are looked up by Oid in os; an id that os cannot find is
                // skipped without notice.
                if(f.FileAttachmentId != Guid.Empty)       //if existing attachment
                {
                    //attachment exists
                    InternalFileAttachment a = os.GetObjectByKey<InternalFileAttachment>(f.FileAttachmentId);
                    if (a!=null) res.Add(a);
                }
                else               //not existing attachment
                {
                    if (f.AsInternal)
                    {
                        //we need to create new attachment
                        InternalFileAttachment newAtt = os.CreateObject<InternalFileAttachment>();
                        if(f.FileAttachmentId == Guid.Empty)
                        {
                            FileData fd = os.CreateObject<FileData>();
                            // Opening the stream is outside the try, so a missing or locked file
                            // at FullPath throws out of this method; only the load into FileData
                            // below is guarded.
                            using (FileStream fs = new FileStream(f.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                try
                                {
                                    fd.LoadFromStream(f.FileName, fs);
                                }
                                catch (Exception ex)
                                {
                                    Tracing.LogError(ex);
                                }
                                // A failed or empty load leaves Size at zero, and then the
                                // attachment is not returned, and newAtt and fd are removed from
                                // os again.
                                if (fd.Size > 0)
                                {
                                    newAtt.File = fd;
                                    res.Add(newAtt);
                                }
                                else
                                {
                                    os.Delete(newAtt);
                                    os.Delete(fd);
                                }
                            }
                        }
                    }
                    else
                    {
                        //as external
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Gets external attachment objects from NPMailSenderFileSelectionFile objects of attach window
        /// </summary>
        /// <param name="app"></param>
        /// <param name="os"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public static List<MailMessageExternalAttachment> GetExternalAttachmentsFromList(XafApplication app, IObjectSpace os, List<NPMailSenderFileSelectionFile> files)
        {
            // Only disk picks not flagged AsInternal become external attachments. Each one records
            // just FullPath, and the bytes are read from that path later, for example by
            // GetFilesAsByteArrays.
            List<MailMessageExternalAttachment> res = new List<MailMessageExternalAttachment>();
            if (files == null) return res;
            foreach (NPMailSenderFileSelectionFile f in files)
            {
                if (f.FileAttachmentId == Guid.Empty)
                {
                    if (!f.AsInternal)
                    {
                        MailMessageExternalAttachment newAtt = os.CreateObject<MailMessageExternalAttachment>();
                        newAtt.FilePath = f.FullPath;
                        res.Add(newAtt);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Takes list of files and returns file coordinates (filename, bytes[])
        /// </summary>
        /// <param name="app"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public static List<KeyValuePair<string, byte[]>> GetFilesAsByteArrays(XafApplication app, List<NPMailSenderFileSelectionFile> files)
        {
            List<KeyValuePair<string, byte[]>> res = new List<KeyValuePair<string, byte[]>>();
            // A fresh object space is used, so internal attachments created here for disk files
            // live only in it and are not committed by this method.
            IObjectSpace os = app.CreateObjectSpace(typeof(InternalFileAttachment));
            List<InternalFileAttachment> intAtt = GetInternalAttachmentsFromList(app, os, files);
            List<MailMessageExternalAttachment> extAtt = GetExternalAttachmentsFromList(app, os, files);

            // An attachment with a blank DropboxId holds its bytes in File.Content. Otherwise
            // DropboxId holds a remote file id, and File.FileName names the drive to download it
            // from.
            foreach (InternalFileAttachment f in intAtt)
            {
                if (Helpers.IsNullOrWhiteSpace(f.DropboxId))
                {
                    res.Add(new KeyValuePair<string, byte[]>(f.FileName, f.File.Content));
                }
                else
                {
                    // An unrecognised File.FileName adds nothing, and a null download result is
                    // skipped, so remote files can drop out of the result without an error.
                    if(f.File.FileName == "dropbox")
                    {
                        byte[] f_content = HelpersDropbox.DropboxGetFile(os, f.DropboxId);
                        if (f_content != null)
                        {
                            res.Add(new KeyValuePair<string, byte[]>(f.FileName, f_content));
                        }
                    }
                    else if (f.File.FileName == "onedrive")
                    {
                        MemoryStream f_ms = HelpersOnedrive.DownloadOneDriveFile(f.DropboxId);
                        if (f_ms != null)
                        {
                            res.Add(new KeyValuePair<string, byte[]>(f.FileName, f_ms.ToArray()));
                        }
                    }
                    else if (f.File.FileName == "googledrive")
                    {
                        GoogleDriveItemDownload gres = HelpersGoogleDrive.DownloadGoogleDriveFile(f.DropboxId);
                        if (gres != null)
                        {
                            res.Add(new KeyValuePair<string, byte[]>(f.FileName, gres.Stream.ToArray()));
                        }
                    }
                }
            }

            // Unreadable paths are skipped without notice, so the result can hold fewer entries
            // than there were picks. The entry name is the path's file name, so a path ending in
            // \a.docx gives a.docx.
            foreach (MailMessageExternalAttachment f in extAtt)
            {
                try
                {
                    byte[] bf = System.IO.File.ReadAllBytes(f.FilePath);
                    res.Add(new KeyValuePair<string, byte[]>(Path.GetFileName(f.FilePath), bf));

                }
                catch
                {

                }

            }
            os.Dispose();
            return res;
        }

        /// <summary>
        /// Creates a ZIP file of files provided
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        public static byte[] GetFilesAsZipFile(List<KeyValuePair<string, byte[]>> files)
        {
            // Each pair becomes one archive entry at the root, named by its key.
            ZipArchive a = new ZipArchive();
            foreach (KeyValuePair<string, byte[]> f in files)
            {
                a.AddByteArray(f.Key, f.Value);
            }

            MemoryStream ms = new MemoryStream();
            // The whole archive is built in memory. ToArray copies the full stream regardless of
            // Position, so the returned buffer is the complete ZIP.
            a.Save(ms);
            ms.Position = 0;

            byte[] buffer = ms.ToArray();
            ms.Dispose();
            a.Dispose();
            return buffer;
        }

        /// <summary>
        /// Puts all files sent as selected into the Internal attachments ZIP file and adds to message
        /// </summary>
        /// <param name="os"></param>
        /// <param name="message"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public static bool PackExternalFilesToZipArchive(IObjectSpace os, MailSenderMessage message, List<NPMailSenderFileSelectionFile> files)
        {
            // Without a message there is nowhere to attach the archive, so false is returned
            // before any file is touched.
            if (message == null) return false;
            ZipArchive a = new ZipArchive();
            foreach (NPMailSenderFileSelectionFile f in files)
            {
                // Files with a FolderNameForZipFile go under that folder inside the archive, so
                // Trados target files are grouped per language; all others go at the root.
                if (Helpers.IsNullOrWhiteSpace(f.FolderNameForZipFile)) a.AddFile(f.FullPath);
                else a.AddFile(f.FullPath, f.FolderNameForZipFile);
            }

            MemoryStream ms = new MemoryStream();

            try
            {
                // Any failure while writing the archive returns false, and nothing is attached to
                // the message.
                a.Save(ms);
            }
            catch
            {
                ms.Dispose();
                a.Dispose();
                return false;
            }
            
            ms.Position = 0;

            // The archive becomes a new internal attachment named att.zip, dated now, created in
            // os and added to the message's internal attachments. Nothing is committed here.
            InternalFileAttachment att = os.CreateObject<InternalFileAttachment>();
            att.Date = DateTime.Now;
            FileData fd = os.CreateObject<FileData>();
            try
            {
                fd.LoadFromStream("att.zip", ms);
            }
            catch
            {
                ms.Dispose();
                a.Dispose();
                return false;
            }
            att.File = fd;
            message.InternalFileAttachmentCollection.Add(att);
            ms.Dispose();
            a.Dispose();
            return true;
        }

        /// <summary>
        /// Fills file selector (NPMailSenderFileSelestion or NPMailSenderFileSelectionAuto) with files from a job
        /// </summary>
        /// <param name="selector"></param>
        public static void FillFiles(TranslationJob job, INPMailSenderFileSelection selector, bool baseProject = true, bool nestedAssignments = true, bool tradosFolder = true)
        {
            // Every file under the job folder, subfolders included, is listed with its size in KB.
            // A 2048-byte file shows as 2, and a 512-byte file as 0.5.
            if (job == null) return;
            // When the project lists its nested jobs, this job's own files come from that call.
            if (baseProject && nestedAssignments && job.TranslationProjectBig != null && job.TranslationProjectBig.TranslationJobCollection.Contains(job))
            {
                FillFiles(job.TranslationProjectBig, selector, true);
                return;
            }

            if (!Helpers.IsNullOrWhiteSpace(job.Folder) && Directory.Exists(job.Folder))
            {
                string[] allfiles = Directory.GetFiles(job.Folder, "*.*", SearchOption.AllDirectories);
                foreach (string file in allfiles)
                {
                    FileInfo f = new FileInfo(file);
                    // ID is the list count plus one at the moment of adding, so IDs run 1, 2, 3
                    // across all sources as long as nothing is removed from the list.
                    selector.Files.Add(new NPMailSenderFileSelectionFile
                    {
                        FileName = Path.GetFileName(file),
                        FullPath = file,
                        FileSize = (decimal)f.Length / 1024,
                        FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "JobHDD"),
                        ID = selector.Files.Count + 1
                    });
                }
            }
                
            // Stored attachments are listed by Oid with an empty path; later steps rely on that to
            // tell them apart from disk files.
            if (job.InternalFileAttachmentCollection.Any())
            {
                foreach (InternalFileAttachment f in job.InternalFileAttachmentCollection)
                {
                    selector.Files.Add(new NPMailSenderFileSelectionFile
                    {
                        FileName = f.FileName,
                        FullPath = string.Empty,
                        FileAttachmentId = f.Oid,
                        FileSize = (decimal)f.File.Size / 1024,
                        FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "JobInternal"),
                        ID = selector.Files.Count + 1,
                        FileTypeInternal = f.FileType
                    }); ;
                }
            }

            // The job's Trados packages are listed only when its project has no Trados project
            // path, since the project overload lists its own packages. For example, a project with
            // a path and a job linked to Trados leaves needTradosFiles false.
            bool needTradosFiles = job.TranslationProjectBig == null || Helpers.IsNullOrWhiteSpace(job.TranslationProjectBig.TradosProjectFilePath);

            // A call with baseProject false and tradosFolder true forces the job's packages to be
            // listed whatever the project holds.
            if (!baseProject & tradosFolder) needTradosFiles = true;
            if (needTradosFiles)
            {
                // Mode 0 adds only the In and Out packages. The job's path also becomes the
                // selector's TradosProjectFilePath, replacing any value set earlier.
                if(job.LinkedCatTool == CATTool.Trados & !Helpers.IsNullOrWhiteSpace(job.LinkedCatToolFilePath))
                {
                    selector.TradosProjectFilePath = job.LinkedCatToolFilePath;
                    AttachTradosFiles(selector, job.LinkedCatToolFilePath, 0);
                }
            }

            if (baseProject)
            {
                // nestedAssignments is passed through, so from the popup entry point the project's
                // jobs and assignments are listed as well.
                FillFiles(job.TranslationProjectBig, selector, nestedAssignments);

            }
        }


        /// <summary>
        /// Clears trados package files from the list
        /// </summary>
        /// <param name="selector"></param>
        public static void ClearTradosFiles(INPMailSenderFileSelection selector)
        {
            // Matches are copied to a second list first, because removing from selector.Files
            // while the Where query is still enumerating it would break the enumeration.
            // TradosProjectFilePath is left as it is.
            List<NPMailSenderFileSelectionFile> del_store = new List<NPMailSenderFileSelectionFile>();
            foreach (NPMailSenderFileSelectionFile f in selector.Files.Where(x => x.IsTradosFile))
            {
                del_store.Add(f);
            }
            foreach(NPMailSenderFileSelectionFile f in del_store)
            {
                selector.Files.Remove(f);
            }
        }

        /// <summary>
        /// Fills file selector (NPMailSenderFileSelestion or NPMailSenderFileSelectionAuto) with files from a project
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="projectPath"></param>
        /// <param name="mode">0 for packages only, 1 for files only, 2 for both</param>
        public static void AttachTradosFiles(INPMailSenderFileSelection selector, string projectPath, int mode)    //0 for packages only, 1 for files only, 2 for both
        {
            // projectPath is used as a folder for packages, as projectPath\Packages\In and Out.
            // For target languages it is used as a file path, whose language folders sit beside
            // it.
            if (!Helpers.IsNullOrWhiteSpace(projectPath))
            {
                if(mode == 0 || mode == 2)
                {
                    // Trados package paths
                    string path_in_package = Path.Combine(projectPath, @"Packages", "In");
                    string path_out_package = Path.Combine(projectPath, @"Packages", "Out");

                    // Attaching Trados packages to temporary compression folder
                    if (Directory.Exists(path_out_package))
                    {
                        string[] allfiles = Directory.GetFiles(path_out_package, "*.*", SearchOption.AllDirectories);
                        foreach (string file in allfiles)
                        {
                            FileInfo f = new FileInfo(file);
                            selector.Files.Add(new NPMailSenderFileSelectionFile
                            {
                                FileName = Path.GetFileName(file),
                                FullPath = file,
                                FileSize = (decimal)f.Length / 1024,
                                FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "TradosOutPackage"),
                                IsTradosFile = true,
                                ID = selector.Files.Count + 1
                            });
                        }
                    }

                    if (Directory.Exists(path_in_package))
                    {
                        string[] allfiles = Directory.GetFiles(path_in_package, "*.*", SearchOption.AllDirectories);
                        foreach (string file in allfiles)
                        {
                            FileInfo f = new FileInfo(file);
                            selector.Files.Add(new NPMailSenderFileSelectionFile
                            {
                                FileName = Path.GetFileName(file),
                                FullPath = file,
                                FileSize = (decimal)f.Length / 1024,
                                FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "TradosInPackage"),
                                IsTradosFile = true,
                                ID = selector.Files.Count + 1
                            });
                        }
                    }
                }
            }

            // This branch runs for mode 1 or 2 whatever projectPath holds, because the blank check
            // above covers only the package branch.
            if (mode == 1 || mode == 2)
            {
                List<string> target_langs = HelpersTrados.GetStudioProjectTargetLanguages(projectPath);
                foreach (string lang in target_langs)
                {
                    // For a project at D:\P\x with target de-DE this looks in D:\P\de-DE. A
                    // language without a folder adds nothing.
                    string path = Path.Combine(Path.GetDirectoryName(projectPath), lang);
                    if (Directory.Exists(path))
                    {
                        string[] allfiles = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
                        foreach (string file in allfiles)
                        {
                            FileInfo f = new FileInfo(file);
                            // FolderNameForZipFile keeps the language, so packing these files into
                            // a ZIP places them under one folder per language.
                            selector.Files.Add(new NPMailSenderFileSelectionFile
                            {
                                FileName = Path.GetFileName(file),
                                FullPath = file,
                                FileSize = (decimal)f.Length / 1024,
                                FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "TradosProjectFiles") + " - " + lang,
                                FolderNameForZipFile = lang,
                                IsTradosFile = true,
                                ID = selector.Files.Count + 1
                            });
                        }
                    }
                }
            }
            
        }



        /// <summary>
        /// Fills file selector (NPMailSenderFileSelestion or NPMailSenderFileSelectionAuto) with files from an assignment
        /// </summary>
        /// <param name="assignment"></param>
        /// <param name="selector"></param>
        /// <param name="baseJob">Attach files from the base job</param>
        public static void FillFiles(TranslationAssignment assignment, INPMailSenderFileSelection selector, bool baseJob = true)
        {
            // A null attachment collection ends the call before the base job is filled.
            if (assignment == null || assignment.InternalFileAttachmentCollection == null) return;
            if (assignment.InternalFileAttachmentCollection.Any())
            {
                foreach (InternalFileAttachment f in assignment.InternalFileAttachmentCollection)
                {
                    // Attachments without FileData are left out, since their size cannot be read.
                    if (f.File != null)
                    {
                        selector.Files.Add(
                        new NPMailSenderFileSelectionFile
                        {
                            FileName = f.FileName,
                            FullPath = string.Empty,
                            FileAttachmentId = f.Oid,
                            FileSize = (decimal)f.File.Size / 1024,
                            FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "AsgnInternal"),
                            ID = selector.Files.Count + 1,
                            FileTypeInternal = f.FileType
                        });
                    }
                }
            }

            if (baseJob)
            {
                // The base job is filled with all flags off, so its project is not listed. Its own
                // Trados packages still appear when its project has no Trados project path.
                FillFiles(assignment.TranslationJob, selector, false, false, false);
            }
        }

        /// <summary>
        /// Fills file selector (NPMailSenderFileSelestion or NPMailSenderFileSelectionAuto) with files from a project
        /// </summary>
        /// <param name="project"></param>
        /// <param name="selector"></param>
        /// <param name="nestedAssignments">Attach files from nested jobs and assignments</param>
        public static void FillFiles(TranslationProject project, INPMailSenderFileSelection selector, bool nestedAssignments = false)
        {
            if (project == null) return;

            // Project folder files are listed recursively, like job folders, with sizes in KB.
            if (!Helpers.IsNullOrWhiteSpace(project.Folder) && Directory.Exists(project.Folder))
            {
                string[] allfiles = Directory.GetFiles(project.Folder, "*.*", SearchOption.AllDirectories);
                foreach (string file in allfiles)
                {
                    FileInfo f = new FileInfo(file);
                    selector.Files.Add(new NPMailSenderFileSelectionFile
                    {
                        FileName = Path.GetFileName(file),
                        FullPath = file,
                        FileSize = (decimal)f.Length / 1024,
                        FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "ProjectHDD"),
                        ID = selector.Files.Count + 1
                    });
                }
            }

            // Project attachments are listed by Oid with an empty path, like job attachments.
            if (project.InternalFileAttachmentCollection.Any())
            {
                foreach (InternalFileAttachment f in project.InternalFileAttachmentCollection)
                {
                    selector.Files.Add(
                        new NPMailSenderFileSelectionFile { FileName = f.FileName,
                                                            FullPath = string.Empty,
                                                            FileAttachmentId = f.Oid,
                                                            FileSize = (decimal)f.File.Size / 1024,
                                                            FileType = CaptionHelper.GetLocalizedText("Messages\\FileSelector", "ProjectInternal"),
                                                            ID = selector.Files.Count + 1,
                                                            FileTypeInternal = f.FileType});
                }
            }

            // Each nested job is filled without its project, which keeps the call from coming back
            // into this project. Its Trados packages still appear when this project has no Trados
            // path.
            if(nestedAssignments && project.TranslationJobCollection.Any())
            {
                foreach(TranslationJob j in project.TranslationJobCollection)
                {
                    FillFiles(j, selector, false, false, false);
                }
            }

            if (nestedAssignments && project.TranslationAssignmentCollection.Any())
            {
                foreach (TranslationAssignment a in project.TranslationAssignmentCollection)
                {
                    // Nested assignments are filled without their base job, since the project's
                    // jobs were listed just above.
                    FillFiles(a, selector, false);
                }
            }

            // The project's packages are added last, and its path replaces any
            // TradosProjectFilePath set by a nested job.
            if (!Helpers.IsNullOrWhiteSpace(project.TradosProjectFilePath))
            {
                selector.TradosProjectFilePath = project.TradosProjectFilePath;
                AttachTradosFiles(selector, project.TradosProjectFilePath, 0);
            }
        }


    }
}
