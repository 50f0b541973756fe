/*
 * Edits a single WIWO entry in a detail view backed by a non-persistent object space, posting it
 * to the marketplace instead of saving locally. When controls are created, it fills the language
 * and CAT tool lookups from session lists and maps the entry's stored strings to lookup objects.
 * On commit, the custom handler uploads a changed image first to get a media id and copies the
 * lookup choices back into string fields. It then posts the entry with a user read from a fresh
 * object space, marks the linked translation job as posted and shows the returned entry. After the
 * commit, the linked list view is refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Proz
{
    public partial class WIWOEditController : ViewController
    {
        /// <summary>
        /// Set from LinkToListViewController when the link changes; stays null if this detail view
        /// was not opened from a linked list.
        /// </summary>
        ListView listView = null;
        /// <summary>
        /// Filled in OnViewControlsCreated and shared by the lookup handlers and the preselection
        /// code, so the items offered and the items matched against stored values are the same
        /// lists.
        /// </summary>
        private List<ProzLanguage> prozLanguages;
        private List<ProzSoftware> prozSoftware;

        public WIWOEditController()
        {
            InitializeComponent();
            TargetObjectType = typeof(WIWOEntry);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            ((NonPersistentObjectSpace)this.ObjectSpace).CustomCommitChanges += WIWOEditController_CustomCommitChanges;
            ((NonPersistentObjectSpace)this.ObjectSpace).Committed += WIWOEditController_Committed;

            // Watching the entry lets a newly picked image clear the old media reference before
            // commit.
            var entry = (WIWOEntry)this.View.CurrentObject;
            if (entry != null)
                entry.PropertyChanged += Entry_PropertyChanged;

            // The lambda reads c_link.Link on every change, so listView follows the latest linked
            // list view.
            LinkToListViewController c_link = this.Frame.GetController<LinkToListViewController>();
            if(c_link != null)
            {
                c_link.LinkChanged += (s, e) => {
                    if (c_link.Link != null)
                        listView = c_link.Link.ListView;
                };
            }
        }

        private void WIWOEditController_Committed(object sender, EventArgs e)
        {
            // refresh is needed on windows sometimes
            if (Application is WinApplication)
            {
                try
                {
                    // listView may be null when no link was set; any exception here is caught, so
                    // a refresh problem does not surface after a successful commit.
                    listView.ObjectSpace.Refresh();
                }
                catch { }
            }
        }

        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // set media id to null as image is changed
            if(e.PropertyName == nameof(WIWOEntry.Image))
            {
                var entry = (WIWOEntry)View.CurrentObject;
                if (entry != null)
                {
                    // Clearing image_url makes the commit handler see a blank url and upload the
                    // new picture; without this the old media id would be sent again.
                    entry.image_media_id = 0;
                    entry.image_url = string.Empty;
                }
            }
        }

        void WIWOEditController_CustomCommitChanges(object sender, HandledEventArgs e)
        {
            // The splash screen is stopped on every exit path below, including the early return
            // after a failed upload.
            if (Application is WinApplication)
                ((WinApplication)Application).SplashScreen.Start();

            WIWOEntry entry = (WIWOEntry)View.CurrentObject;
            if (entry != null)
            {
                // upload image media. Note: 1 post request per WIWOEntry, and we need to post image first to get its media_id
                #region Image
                if (entry.Image != null && Helpers.Helpers.IsNullOrWhiteSpace(entry.image_url))
                {
                    // The image is always encoded as PNG bytes in memory before upload, whatever
                    // format it was loaded from.
                    using (MemoryStream m = new MemoryStream())
                    {
                        entry.Image.Save(m, System.Drawing.Imaging.ImageFormat.Png);

                        var image = ProzIntegration.ImagePost(m.ToArray());

                        // A failed upload aborts before the entry is posted.
                        if (image == null)
                        {
                            AbortCommit(e, "Can't upload image. Operation aborted.");
                            return;
                        }

                        // The returned media_id is what ties the uploaded picture to the entry
                        // posted below.
                        entry.image_url = "";
                        entry.image_media_id = image.media_id;
                    }
                }
                #endregion

                // convert input
                #region Conversion to string
                if (entry.source_language_edit != null)
                    entry.source_language = entry.source_language_edit.language_code;

                // Lookup objects exist only for editing; the posted entry carries plain codes and
                // names, and a null lookup leaves the stored string as it was.
                if (entry.target_language_edit != null)
                    entry.target_language = entry.target_language_edit.language_code;

                if (entry.cat_tool_edit != null)
                    entry.cat_tool = entry.cat_tool_edit.software_name;
                #endregion

                // A short-lived object space is opened only to read a User and is disposed after
                // posting. The first User returned is used; with none, nothing is posted, yet the
                // commit is still marked handled.
                using (var os = Application.CreateObjectSpace())
                {
                    var user = os.GetObjects<User>().FirstOrDefault();
                    if (user != null)
                    {
                        TranslationJob job = entry.Job;
                        var entryResult = ProzIntegration.WIWOPost(entry, user);
                        // A null result aborts the commit as a failed upload does, leaving the job
                        // and the view unchanged; on success the job records the returned id and
                        // is flagged as posted.
                        if(entryResult != null)
                        {
                            if (job != null)
                            {
                                job.WIWOId = entryResult.id;
                                job.WIWOPosted = true;
                            }                                

                            // The view switches to the entry as returned by the service, which
                            // carries the id just stored on the job.
                            entry.PropertyChanged -= Entry_PropertyChanged;
                            entryResult.PropertyChanged += Entry_PropertyChanged;
                            this.View.CurrentObject = entryResult;
                            this.View.Refresh();
                        }                      
                        else
                        {
                            AbortCommit(e, "Can't post entry. Operation aborted.");
                            return;
                        }
                    }
                }
            }

            if (Application is WinApplication)
                ((WinApplication)Application).SplashScreen.Stop();

            // Marking the event handled tells the object space that saving was done here, so its
            // default commit logic is skipped.
            e.Handled = true;
        }

        /// <summary>
        /// Ends a commit that could not be posted: the message is shown, Handled stays false and
        /// the splash is stopped here because the normal stop at the end is skipped.
        /// </summary>
        private void AbortCommit(HandledEventArgs e, string message)
        {
            Helpers.Helpers.ShowMessage(Application, message, InformationType.Error);
            e.Handled = false;

            if (Application is WinApplication)
                ((WinApplication)Application).SplashScreen.Stop();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            // Loaded before the lookups are wired, so the handlers and the preselection below use
            // the same lists.
            prozLanguages = SessionParametersProz.GetProzLanguages();
            prozSoftware = SessionParametersProz.GetProzSoftware();

            WIWOEntry entry = (WIWOEntry)View.CurrentObject;
            if (entry != null)
            {
                DetailView dv = (DetailView)View;

                // Each lookup editor has its own non-persistent object space; answering its
                // ObjectsGetting with the cached list fills the dropdown, and Refresh(true)
                // reloads it after the handler is attached.
                ViewItem source_language = dv.FindItem("source_language_edit");
                if (source_language != null && source_language is LookupPropertyEditor)
                {
                    ((NonPersistentObjectSpace)((LookupPropertyEditor)source_language).Helper.ObjectSpace).ObjectsGetting += (s, e) =>
                    {
                        if (e.ObjectType == typeof(ProzLanguage))
                            e.Objects = prozLanguages;
                    };
                    source_language.Refresh(true);
                }

                ViewItem target_language = dv.FindItem("target_language_edit");
                if (target_language != null && target_language is LookupPropertyEditor)
                {
                    ((NonPersistentObjectSpace)((LookupPropertyEditor)target_language).Helper.ObjectSpace).ObjectsGetting += (s, e) =>
                    {
                        if (e.ObjectType == typeof(ProzLanguage))
                            e.Objects = prozLanguages;
                    };
                    target_language.Refresh(true);
                }

                ViewItem cat_tool = dv.FindItem("cat_tool_edit");
                if (cat_tool != null && cat_tool is LookupPropertyEditor)
                {
                    ((NonPersistentObjectSpace)((LookupPropertyEditor)cat_tool).Helper.ObjectSpace).ObjectsGetting += (s, e) =>
                    {
                        if (e.ObjectType == typeof(ProzSoftware))
                            e.Objects = prozSoftware;
                    };
                    cat_tool.Refresh(true);
                }

                // Maps stored strings back to lookup objects so existing values show as selected.
                // A code missing from the list sets the lookup to null, which commit then ignores,
                // keeping the string. A blank string leaves the lookup untouched.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(entry.source_language))
                    entry.source_language_edit = prozLanguages.FirstOrDefault(x => x.language_code == entry.source_language);

                if (!Helpers.Helpers.IsNullOrWhiteSpace(entry.target_language))
                    entry.target_language_edit = prozLanguages.FirstOrDefault(x => x.language_code == entry.target_language);

                // The CAT tool is matched by software name because that is what commit writes into
                // cat_tool.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(entry.cat_tool))
                    entry.cat_tool_edit = prozSoftware.FirstOrDefault(x => x.software_name == entry.cat_tool);
            }
        }

        protected override void OnDeactivated()
        {
            ((NonPersistentObjectSpace)this.ObjectSpace).CustomCommitChanges -= WIWOEditController_CustomCommitChanges;
            ((NonPersistentObjectSpace)this.ObjectSpace).Committed -= WIWOEditController_Committed;
            base.OnDeactivated();
        }
    }
}
