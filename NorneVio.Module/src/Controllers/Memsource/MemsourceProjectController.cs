/*
 * Adds a menu to translation project detail views that ties a local project record to a remote
 * translation platform through the HelpersMemsource calls. The constructor and OnActivated decide
 * whether the menu appears at all. One handler then branches on the chosen item's Id: it links an
 * existing remote project, unlinks, creates a project directly or from a template, uploads a
 * reference file, or creates and edits term bases and translation memories. Every branch works on
 * the current TranslationProject, and pending edits are committed before any branch runs. The
 * create-termbase and create-memory branches open their own object spaces and popup forms, which
 * reopen themselves when creation fails.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers.Memsource;
using System.Diagnostics;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace NorneVio.Module.Controllers.Memsource
{
    /// <summary>
    /// Shown only on detail views of TranslationProject; all state lives in the view's object space
    /// and in the MemsourceId and Languages fields of the current project.
    /// </summary>
    public class MemsourceProjectController : ViewController
    {
        /// <summary>
        /// Container that owns the action built in InitializeComponent and is disposed with the
        /// controller.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The single menu whose items are dispatched by
        /// ProjectLinkWithMemsourceAction_ExecuteAsync according to their Id.
        /// </summary>
        private SingleChoiceAction ProjectLinkWithMemsourceAction;

        public MemsourceProjectController()
        {
            InitializeComponent();

            this.TargetObjectType = typeof(TranslationProject);
            this.TargetViewType = ViewType.DetailView;
            
            // Checked once, when the controller is constructed, so a user name set later in the
            // session does not activate an already built controller. The "Connected" key disables
            // the controller whenever the session has no remote user name.
            if (Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.MemsourceUserName))
            {
                Active["Connected"] = false;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();                        

            // The controller stays active only for one fixed signed-in email address, or when a
            // debugger is attached. The separate "Hidden" key means either condition can
            // deactivate it on its own.
            if (SessionParametersUser.Email != "info@company.example" && !Debugger.IsAttached)
            {
                Active["Hidden"] = false;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();            
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();            
        }

        private void ProjectLinkWithMemsourceAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
        }

        /// <summary>
        /// Guard shared by every branch that needs an existing remote project. It shows an error
        /// and returns false when the project is null or its MemsourceId is blank.
        /// </summary>
        private bool CheckIfProjectLinked(TranslationProject project)
        {
            if (project == null || Helpers.Helpers.IsNullOrWhiteSpace(project.MemsourceId))
            {
                Helpers.Helpers.ShowMessage(this.Application, "This project is not linked with a Memsource project.", InformationType.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handler wired to the action's Execute event in InitializeComponent. Each Id compared
        /// below must match an item Id defined there; an unmatched Id does nothing apart from the
        /// commit.
        /// </summary>
        private void ProjectLinkWithMemsourceAction_ExecuteAsync(Object sender, SingleChoiceActionExecuteEventArgs e)
        {
            TranslationProject transProject = null;
            
            var currentObject = View.CurrentObject;
            if (currentObject is TranslationProject)
            {
                transProject = (TranslationProject)currentObject;
            }

            // Views of any type other than TranslationProject leave transProject null and end
            // here.
            if (transProject == null)
                return;

            // Save the currently unsaved data (if any)
            if (ObjectSpace.IsModified)
            {
                // Committing first means the remote calls and popups below work on saved data. The
                // branches that commit again later commit only their own changes.
                ObjectSpace.CommitChanges();
            }

            if (e.SelectedChoiceActionItem.Id == "Link") // Link with project
            {
                // A separate object space backs the popup list of remote projects. Only the
                // selected item's id is taken from it, and the full project is then fetched
                // through this view's session.
                var osNew = Application.CreateObjectSpace(typeof(MemsourceProject));
                var viewUsers = Application.CreateListView(osNew, typeof(MemsourceProject), true); // Existing

                // The callback runs when the popup is accepted. Nothing is changed if nothing is
                // selected or the fetch returns null.
                Application.ShowViewStrategy.ShowViewInPopupWindow(viewUsers, () =>
                {
                    if (viewUsers.CurrentObject == null) // No selected
                        return;

                    var session = ((XPObjectSpace)this.ObjectSpace).Session;

                    var project = HelpersMemsource.GetProject(session, ((MemsourceProject)viewUsers.CurrentObject).id);

                    if (project == null)
                        return;

                    // The local description, due date, creation date, PO number, name and remote
                    // uid are all overwritten from the remote project.
                    transProject.Description = project.note;
                    transProject.Term = project.dateDue;
                    transProject.Date = project.dateCreated;

                    // A due date earlier than the creation date is raised to the creation date, so
                    // Term is never before Date after linking.
                    if (transProject.Term < transProject.Date)
                    {
                        transProject.Term = transProject.Date;
                    }
                    transProject.PONumber = project.purchaseOrder;
                    transProject.ProjectName = project.name;
                    transProject.MemsourceId = project.uid;

                    if (project.client != null)
                    {
                        // The customer is matched by full or short name against the remote client
                        // name. When no customer matches, Customer is set to null.
                        transProject.Customer = ObjectSpace.GetObjects<Customer>().FirstOrDefault(x => x.Name == project.client.name || x.NameShort == project.client.name);
                    }

                    // One pair is built per target language, all sharing the single source
                    // language. For example, source "en" with targets "de" and "fr" gives (en,de)
                    // and (en,fr).
                    List<KeyValuePair<string, string>> langCombinations = new List<KeyValuePair<string, string>>();
                    foreach (var targetLang in project.targetLangs)
                    {
                        langCombinations.Add(new KeyValuePair<string, string>(project.sourceLang, targetLang));
                    }

                    int created = 0;
                    List<LanguageCombination> langCols = new List<LanguageCombination>();
                    foreach (var comb in langCombinations)
                    {
                        // The second argument makes the lookup include objects created but not yet
                        // committed in this object space. A language created for the first pair is
                        // therefore found again for the next pair and counted once, not twice.
                        var lngSrc = ObjectSpace.GetObjects<Language>(null, true).FirstOrDefault(x => x.Iso2 == comb.Key);
                        if (lngSrc == null)
                        {
                            // A missing language is created with its code as name, Iso2 and Iso3,
                            // and the created count is raised. With (en,de) and (en,fr), where
                            // only "fr" is unknown, created ends at 1.
                            lngSrc = ObjectSpace.CreateObject<Language>();
                            lngSrc.Name = comb.Key;
                            lngSrc.Iso2 = comb.Key;
                            lngSrc.Iso3 = comb.Key;
                            created++;
                        }

                        var lngTrg = ObjectSpace.GetObjects<Language>(null, true).FirstOrDefault(x => x.Iso2 == comb.Value);
                        if (lngTrg == null)
                        {
                            lngTrg = ObjectSpace.CreateObject<Language>();
                            lngTrg.Name = comb.Value;
                            lngTrg.Iso2 = comb.Value;
                            lngTrg.Iso3 = comb.Value;
                            created++;
                        }

                        // An existing source/target combination is reused; otherwise a new one is
                        // created and saved in this object space.
                        var langCol = ObjectSpace.GetObjects<LanguageCombination>(null, true).FirstOrDefault(x => x.LanguageSource == lngSrc && x.LanguageTarget == lngTrg);
                        if (langCol == null)
                        {
                            langCol = ObjectSpace.CreateObject<LanguageCombination>();
                            langCol.LanguageSource = lngSrc;
                            langCol.LanguageTarget = lngTrg;
                            langCol.Save();
                        }

                        langCols.Add(langCol);
                    }

                    if (langCols.Any())
                    {
                        // Languages holds the combination Ids joined by commas, for example "3,7".
                        // CreateTB and CreateTM later split this string and match each part
                        // against Id.ToString().
                        transProject.Languages = string.Join(",", langCols.Select(x => x.Id.ToString()));
                    }

                    Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyLinked");
                    if (created > 0)
                    {
                        Helpers.Helpers.ShowMessage(Application, "New languages were created (" + created + "). Please open Language list and manually correct names of created languages.", InformationType.Info);
                    }
                    // The success messages are shown before this commit, so they appear even if
                    // the commit then throws.
                    ObjectSpace.CommitChanges();
                });
            }
            else if (e.SelectedChoiceActionItem.Id == "Unlink")
            {
                if (!CheckIfProjectLinked(transProject))
                    return;

                // Unlinking only clears the stored id and commits; nothing is sent to the remote
                // side here.
                transProject.MemsourceId = string.Empty;
                ObjectSpace.CommitChanges();
            }
            else if (e.SelectedChoiceActionItem.Id == "Create")
            {
                if (View.CurrentObject == null || !(View.CurrentObject is TranslationProject))
                    return;

                TranslationProject project = (TranslationProject)View.CurrentObject;

                // The remote id is stored and committed only when a non-blank id is returned, so a
                // cancelled or failed creation leaves the project unlinked.
                string memsourceId = HelpersMemsource.CreateProjectFromUI(Application, project);

                if (!Helpers.Helpers.IsNullOrWhiteSpace(memsourceId))
                {
                    transProject.MemsourceId = memsourceId;
                    ObjectSpace.CommitChanges();
                }
            }
            else if (e.SelectedChoiceActionItem.Id == "CreateFromTemplate")
            {
                if (View.CurrentObject == null || !(View.CurrentObject is TranslationProject))
                    return;

                // A project name is required because it is passed as the name of the project
                // created from the template.
                if (Helpers.Helpers.IsNullOrWhiteSpace(((TranslationProject)View.CurrentObject).ProjectName))
                {
                    Helpers.Helpers.ShowMessage(this.Application, "Please specify project name before using this function. Optionally, specify deadline and description (will be used for Notes field in Memsource).", InformationType.Error);
                    return;
                }

                var os = Application.CreateObjectSpace(typeof(MemsourceProjectTemplate));
                var viewTemplates = Application.CreateListView(os, typeof(MemsourceProjectTemplate), true);

                Application.ShowViewStrategy.ShowViewInPopupWindow(viewTemplates, () =>
                {
                    if (viewTemplates.CurrentObject == null || !(viewTemplates.CurrentObject is MemsourceProjectTemplate))
                        return;

                    var projTemplate = (MemsourceProjectTemplate)viewTemplates.CurrentObject;

                    // A missing local due date is sent as DateTime.MinValue.
                    var resultProject = HelpersMemsource.CreateProjectFromTemplate(Application, os,
                        projTemplate.id, transProject.ProjectName, null, null, //Languages will be used from template, as well as name (specified in RESTful API but we just use the template one)
                        transProject.Term ?? DateTime.MinValue,
                        transProject.Description);

                    if (resultProject != null)
                    {
                        transProject.MemsourceId = resultProject.uid;
                        if (resultProject.client != null)
                        {
                            transProject.Customer = ObjectSpace.GetObjects<Customer>().FirstOrDefault(x => x.Name == resultProject.client.name || x.NameShort == resultProject.client.name);
                        }

                        // With both a domain and a subdomain, the WorkingField must match the
                        // subdomain name and have a category named after the domain. With only a
                        // domain, a field matching by Name or FullPath is used. Either lookup sets
                        // Field to null when nothing matches.
                        if (resultProject.domain != null && resultProject.subDomain != null)
                        {
                            transProject.Field = ObjectSpace.GetObjects<WorkingField>().FirstOrDefault(x => x.Category != null && x.Name == resultProject.subDomain.name && x.Category.Name == resultProject.domain.name);
                        }
                        else if (resultProject.domain != null)
                        {
                            transProject.Field = ObjectSpace.GetObjects<WorkingField>().FirstOrDefault(x => x.Name == resultProject.domain.name || x.FullPath == resultProject.domain.name);
                        }

                        // Unlike the Link branch, languages here are only looked up by Iso2 or
                        // Name and never created. Targets that are not found are dropped.
                        var srcLang = ObjectSpace.GetObjects<Language>().FirstOrDefault(x => x.Iso2 == resultProject.sourceLang || x.Name == resultProject.sourceLang);
                        
                        List<Language> trgLangs = new List<Language>();
                        foreach (var targetLang in resultProject.targetLangs)
                        {
                            var trgLng = ObjectSpace.GetObjects<Language>().FirstOrDefault(x => x.Iso2 == targetLang || x.Name == targetLang);
                            if (trgLng != null)
                            {
                                trgLangs.Add(trgLng);
                            }
                        }

                        List<LanguageCombination> langCols = new List<LanguageCombination>();

                        // Only combinations that already exist are collected. No
                        // LanguageCombination is created here.
                        if (srcLang != null && trgLangs.Any())
                        {
                            foreach (var trgLng in trgLangs)
                            {
                                var langCol = ObjectSpace.GetObjects<LanguageCombination>().FirstOrDefault(x => x.LanguageSource == srcLang && x.LanguageTarget == trgLng);

                                if (langCol != null)
                                {
                                    langCols.Add(langCol);
                                }                                
                            }
                        }

                        // Languages is replaced only when at least one combination was found, so
                        // an empty result keeps the previous value.
                        if (langCols.Any())
                        {
                            transProject.Languages = string.Join(",", langCols.Select(x => x.Id));
                        }

                        ObjectSpace.CommitChanges();

                        Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyCreated");
                    }
                });
            }
            else if (e.SelectedChoiceActionItem.Id == "Reference")
            {
                if (!CheckIfProjectLinked(transProject))
                    return;

                // Saved again so the file selector works with the stored project.
                ObjectSpace.CommitChanges();

                string fileName = string.Empty;
                byte[] fileContents = null;
                string notes = string.Empty;

                // The callback receives the files picked in the selector. The other arguments are
                // passed through to HelpersFileSender unchanged.
                HelpersFileSender.PrepareAndShowFileSelector(Application, transProject, null, null, (files) =>
                {                    
                    foreach (var f in files)
                    {
                        // Each selected file is flagged AsInternal = false before the files are
                        // read.
                        f.AsInternal = false;
                    }

                    var lstFiles = HelpersFileSender.GetFilesAsByteArrays(Application, files);

                    // Only the first file returned is uploaded; any other files in the list are
                    // ignored.
                    if (lstFiles.Any())
                    {
                        fileName = lstFiles[0].Key;
                        fileContents = lstFiles[0].Value;
                    }

                    // An empty list, a blank file name or null contents all end with an
                    // information message and no upload.
                    if (Helpers.Helpers.IsNullOrWhiteSpace(fileName) || fileContents == null)
                    {
                        Helpers.Helpers.ShowMessage(Application, "No files for uploading.", InformationType.Info);
                        return;
                    }

                    notes = Helpers.Helpers.ShowDialogOneString(Application, "Please specify a note for the file");

                    // The upload is bracketed by stage 0 before and stage -1 after. A thrown
                    // exception skips the -1 call.
                    FileSendingStatusChange(0);
                    var result = HelpersMemsource.UploadReferenceFile(Application, ObjectSpace, transProject.MemsourceId, fileName, notes, fileContents);
                    FileSendingStatusChange(-1);
                    if (result)
                    {
                        Helpers.Helpers.ShowMessage(Application, "File has been successfully uploaded.", InformationType.Success);
                    }
                    else
                    {
                        Helpers.Helpers.ShowMessage(Application, "Error while uploading the file.", InformationType.Error);
                    }
                }, () => { return; }, false, false, 1, "");
            }
            else if (e.SelectedChoiceActionItem.Id == "CreateTB")
            {
                if (!CheckIfProjectLinked(transProject))
                    return;

                CreateTB(transProject);
            }
            else if (e.SelectedChoiceActionItem.Id == "EditTB")
            {
                if (!CheckIfProjectLinked(transProject))
                    return;

                EditTB(transProject);
            }
            else if (e.SelectedChoiceActionItem.Id == "CreateTM")
            {
                if (!CheckIfProjectLinked(transProject))
                    return;

                CreateTM(transProject);
            }
            else if (e.SelectedChoiceActionItem.Id == "EditTM")
            {
                if (!CheckIfProjectLinked(transProject))
                    return;

                EditTM(transProject);
            }            
        }

        /// <summary>
        /// Hook with an empty body here, called around the reference file upload. A derived
        /// controller can override it to react to the stages.
        /// </summary>
        public virtual void FileSendingStatusChange(int stage)
        {
        }

        //! TERMBASES
        private void CreateTB(TranslationProject ctr)
        {
            if (ctr == null)
                return;

            var os = Application.CreateObjectSpace(typeof(MemsourceTermbaseCreate));
            var tb = os.CreateObject<MemsourceTermbaseCreate>();

            if (!Helpers.Helpers.IsNullOrWhiteSpace(ctr.Languages))
            {
                // Each part is trimmed before matching, so "3, 7" and "3,7" find the same
                // combinations. Parts that match no Id are skipped.
                var langCombIndices = ctr.Languages.Split(new char[] { ',' });

                List<LanguageCombination> langCombs = new List<LanguageCombination>();
                List<Language> langs = new List<Language>();
                foreach (var lang in langCombIndices)
                {
                    var langComb = ObjectSpace.GetObjects<LanguageCombination>().FirstOrDefault(x => x.Id.ToString() == lang.Trim());
                    if (langComb != null)
                    {
                        langCombs.Add(langComb);
                    }
                }

                langs.AddRange(langCombs.Where(x => x.LanguageSource != null).Select(x => x.LanguageSource));
                langs.AddRange(langCombs.Where(x => x.LanguageTarget != null).Select(x => x.LanguageTarget));

                // When the Languages string resolves to nothing, the list is set to an empty
                // collection. When Languages is blank, langsEdit is left as the new object has it.
                if (langs.Any())
                {
                    tb.langsEdit = new XPCollection<Language>(ctr.Session, langs.Distinct());
                }
                else
                {
                    tb.langsEdit = new XPCollection<Language>(ctr.Session, new List<Language>());
                }
            }

            CreateTBShowForm(os, ctr, tb);
        }
        /// <summary>
        /// Opens a popup list of the project's termbases. The project travels to the list view in
        /// its Tag.
        /// </summary>
        private void EditTB(TranslationProject ctr)
        {
            if (ctr == null)
                return;

            var os = Application.CreateObjectSpace(typeof(MemsourceTermbaseCreate));
            var lvTBs = Application.CreateListView(os, typeof(MemsourceProjectTbs), true);
            lvTBs.Tag = ctr;

            Application.ShowViewStrategy.ShowViewInPopupWindow(lvTBs);
        }

        /// <summary>
        /// Shows the termbase form. Accepting it converts the chosen languages to their Iso2 codes
        /// and asks the platform to create the termbase.
        /// </summary>
        private void CreateTBShowForm(IObjectSpace os, TranslationProject ctr, MemsourceTermbaseCreate tb)
        {
            var dvTB = Application.CreateDetailView(os, tb, false);

            Application.ShowViewStrategy.ShowViewInPopupWindow(dvTB, async () =>
                {
                    tb.langs = tb.langsEdit?.Select(x => x.Iso2).ToList();

                    var tbCreated = HelpersMemsource.TermbaseCreate(Application, os, tb);

                    if (tbCreated != null)
                    {
                        Helpers.Helpers.ShowMessage(Application, "Termbase has been successfully created.", DevExpress.ExpressApp.InformationType.Success);

                        // The project's current termbase list is fetched, the new termbase is
                        // appended with read and write enabled, and the whole list is sent back.
                        // This keeps the termbases already assigned to the project.
                        var tbs = HelpersMemsource.GetProjectTermbases(ObjectSpace, ctr.MemsourceId);
                        tbs.Add(new MemsourceProjectTbs()
                        {
                            readMode = true,
                            termBase = tbCreated,
                            writeMode = true
                        });

                        if (HelpersMemsource.TermbaseApply(Application, ObjectSpace, ctr.MemsourceId, tbCreated.id, tbs))
                        {
                            Helpers.Helpers.ShowMessage(Application, "Termbase has been successfully linked with the current project.", DevExpress.ExpressApp.InformationType.Success);
                        }
                    }
                    else
                    {
                        // When creation returns null, the same form is shown again with the same
                        // object and object space, so the user's input is kept for another try.
                        CreateTBShowForm(os, ctr, tb);
                    }

            });
        }

        //! TRANSLATION MEMORY
        private void CreateTM(TranslationProject ctr)
        {
            if (ctr == null)
                return;

            var os = Application.CreateObjectSpace(typeof(MemsourceTranslationMemory));
            var tm = os.CreateObject<MemsourceTranslationMemory>();

            if (!Helpers.Helpers.IsNullOrWhiteSpace(ctr.Languages))
            {
                var langCombIndices = ctr.Languages.Split(new char[] { ',' });

                List<LanguageCombination> langCombs = new List<LanguageCombination>();
                List<Language> langs = new List<Language>();
                foreach (var lang in langCombIndices)
                {
                    var langComb = ObjectSpace.GetObjects<LanguageCombination>().FirstOrDefault(x => x.Id.ToString() == lang.Trim());
                    if (langComb != null)
                    {
                        langCombs.Add(langComb);
                    }
                }

                langs.AddRange(langCombs.Where(x => x.LanguageTarget != null).Select(x => x.LanguageTarget));

                if (langs.Any())
                {
                    // Duplicate target languages, such as one coming from two combinations, appear
                    // only once.
                    tm.targetLangsEdit = new XPCollection<Language>(ctr.Session, langs.Distinct());
                }
                else
                {
                    tm.targetLangsEdit = new XPCollection<Language>(ctr.Session, new List<Language>());
                }
            }

            CreateTMShowForm(os, ctr, tm);
        }
        /// <summary>
        /// Opens a popup list of the project's translation memories. The project travels to the
        /// list view in its Tag.
        /// </summary>
        private void EditTM(TranslationProject ctr)
        {
            if (ctr == null)
                return;

            var os = Application.CreateObjectSpace(typeof(MemsourceTranslationMemory));
            var lvTMs = Application.CreateListView(os, typeof(MemsourceProjectTms), true);
            lvTMs.Tag = ctr;

            Application.ShowViewStrategy.ShowViewInPopupWindow(lvTMs);
        }

        /// <summary>
        /// Shows the translation memory form. Accepting it copies the picked source language and
        /// the target languages into their Iso2 code fields before creation.
        /// </summary>
        private void CreateTMShowForm(IObjectSpace os, TranslationProject ctr, MemsourceTranslationMemory tm)
        {
            var dvTM = Application.CreateDetailView(os, tm, false);

            Application.ShowViewStrategy.ShowViewInPopupWindow(dvTM, async () =>
                {
                    // Without a picked source language, sourceLang keeps whatever value the object
                    // already has.
                    if (tm.sourceLangEdit != null)
                    {
                        tm.sourceLang = tm.sourceLangEdit.Iso2;
                    }
                    tm.targetLangs = tm.targetLangsEdit?.Select(x => x.Iso2).ToList();

                    var tmCreated = HelpersMemsource.TMCreate(Application, os, tm);

                    if (tmCreated != null)
                    {
                        Helpers.Helpers.ShowMessage(Application, "Translation memory has been successfully created.", DevExpress.ExpressApp.InformationType.Success);
                        // As with termbases, the full existing list plus the new memory, with read
                        // and write enabled, is sent back. The new memory is added to the
                        // project's memories rather than replacing them.
                        var tms = HelpersMemsource.GetProjectTranslationMemories(ObjectSpace, ctr.MemsourceId);
                        tms.Add(new MemsourceProjectTms()
                        {
                            readMode = true,
                            transMemory = tmCreated,
                            writeMode = true
                        });

                        if (HelpersMemsource.TranslationMemoryApply(Application, ObjectSpace, ctr.MemsourceId, tms))
                        {
                            Helpers.Helpers.ShowMessage(Application, "Translation memory has been successfully linked with the current project.", DevExpress.ExpressApp.InformationType.Success);
                        }
                    }
                    else
                    {
                        // A null result reopens the form with the user's current input, repeating
                        // until creation succeeds or the popup is cancelled.
                        CreateTMShowForm(os, ctr, tm);
                    }

                });
        }

        /// <summary>
        /// Disposes the component container, and with it the action it owns, before the base
        /// controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the one single-choice action with nine items and registers it with the
        /// controller. ItemIsOperation makes each item run the handler rather than stay selected.
        /// RequireSingleObject enables the menu only when exactly one object is selected.
        /// BeginGroup on "CreateTB" separates the termbase and memory items from the project items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ChoiceActionItem choiceActionItemLink = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemUnlink = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemCreate = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemCreateFromTemplate = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemReference = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemCreateTB = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemEditTB = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemCreateTM = new ChoiceActionItem();
            ChoiceActionItem choiceActionItemEditTM = new ChoiceActionItem();
            this.ProjectLinkWithMemsourceAction = new SingleChoiceAction(this.components);
            // 
            // ProjectLinkWithMemsourceAction
            // 
            this.ProjectLinkWithMemsourceAction.Caption = "Memsource";
            this.ProjectLinkWithMemsourceAction.Category = "Edit";
            this.ProjectLinkWithMemsourceAction.ConfirmationMessage = null;
            this.ProjectLinkWithMemsourceAction.Id = "ProjectLinkWithMemsourceAction";
            this.ProjectLinkWithMemsourceAction.ImageName = "logo.memsource";
            choiceActionItemLink.Caption = "Link with existing Memsource project";
            choiceActionItemLink.Id = "Link";
            choiceActionItemLink.ImageName = "logo.memsource_link";
            choiceActionItemLink.Shortcut = null;
            choiceActionItemLink.ToolTip = null;
            choiceActionItemUnlink.Caption = "Unlink project";
            choiceActionItemUnlink.Id = "Unlink";
            choiceActionItemUnlink.ImageName = "Unlink";
            choiceActionItemUnlink.Shortcut = null;
            choiceActionItemUnlink.ToolTip = null;
            choiceActionItemCreate.Caption = "Create a project in Memsource";
            choiceActionItemCreate.Id = "Create";
            choiceActionItemCreate.ImageName = "Actions_AddCircled";
            choiceActionItemCreate.Shortcut = null;
            choiceActionItemCreate.ToolTip = null;
            choiceActionItemCreateFromTemplate.Caption = "Create a project using Memsource template";
            choiceActionItemCreateFromTemplate.Id = "CreateFromTemplate";
            choiceActionItemCreateFromTemplate.ImageName = "Actions_AddCircled";
            choiceActionItemCreateFromTemplate.Shortcut = null;
            choiceActionItemCreateFromTemplate.ToolTip = null;
            choiceActionItemReference.Caption = "Upload reference file";
            choiceActionItemReference.Id = "Reference";
            choiceActionItemReference.ImageName = "other.MoveUp";
            choiceActionItemReference.Shortcut = null;
            choiceActionItemReference.ToolTip = null;
            choiceActionItemCreateTB.BeginGroup = true;
            choiceActionItemCreateTB.Caption = "Create TB";
            choiceActionItemCreateTB.Id = "CreateTB";
            choiceActionItemCreateTB.ImageName = "other.termbase";
            choiceActionItemCreateTB.Shortcut = null;
            choiceActionItemCreateTB.ToolTip = null;
            choiceActionItemEditTB.Caption = "Edit TBs";
            choiceActionItemEditTB.Id = "EditTB";
            choiceActionItemEditTB.ImageName = "other.termbaseedit";
            choiceActionItemEditTB.Shortcut = null;
            choiceActionItemEditTB.ToolTip = null;
            choiceActionItemCreateTM.Caption = "Create TM";
            choiceActionItemCreateTM.Id = "CreateTM";
            choiceActionItemCreateTM.ImageName = "other.tm";
            choiceActionItemCreateTM.Shortcut = null;
            choiceActionItemCreateTM.ToolTip = null;
            choiceActionItemEditTM.Caption = "Edit TMs";
            choiceActionItemEditTM.Id = "EditTM";
            choiceActionItemEditTM.ImageName = "other.tmedit";
            choiceActionItemEditTM.Shortcut = null;
            choiceActionItemEditTM.ToolTip = null;
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemLink);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemUnlink);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemCreate);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemCreateFromTemplate);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemReference);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemCreateTB);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemEditTB);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemCreateTM);
            this.ProjectLinkWithMemsourceAction.Items.Add(choiceActionItemEditTM);
            this.ProjectLinkWithMemsourceAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            this.ProjectLinkWithMemsourceAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.ProjectLinkWithMemsourceAction.ShowItemsOnClick = true;
            this.ProjectLinkWithMemsourceAction.ToolTip = null;
            this.ProjectLinkWithMemsourceAction.Execute += new SingleChoiceActionExecuteEventHandler(this.ProjectLinkWithMemsourceAction_ExecuteAsync);
            // 
            // MemsourceProjectController
            // 
            this.Actions.Add(this.ProjectLinkWithMemsourceAction);
        }
    }
}
