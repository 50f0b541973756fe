/*
 * Adds direct Trados and memoQ imports to the import action of the shared
 * ImportCatToolsController. On activation two choice items are appended and Action_Execute is
 * subscribed; each choice opens a settings popup whose accept handler takes the focused project
 * row. For Trados, the project file is parsed for its language directions, each paired with the
 * bytes of its analysis report, and the pair the user picks goes to GetAnalisysRawDataTrados. For
 * memoQ, the row's word and character counts become one results row shown in a further popup.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.Controllers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NorneVio.Module.Win.Controllers.NonPersistent
{
    public class ImportCatToolsControllerWin : ViewController
    {
        private System.ComponentModel.IContainer components;

        public ImportCatToolsControllerWin()
        {
            InitializeComponent();
        }
        
        protected override void OnActivated() {
            base.OnActivated();
            ImportCatToolsController controller = Frame.GetController<ImportCatToolsController>();
            // Items and the handler are added only while the shared controller is active, so the
            // choices appear only where that action is available.
            if (controller != null && controller.Active.ResultValue) {
                SingleChoiceAction action = controller.ImportFromCatToolAction;
                // The ids "trados" and "memoq" are what Action_Execute compares against; the
                // second argument is the caption shown to the user.
                ChoiceActionItem itemTrados = new ChoiceActionItem("trados", "Trados direct");
                ChoiceActionItem itemMemoQ = new ChoiceActionItem("memoq", "MemoQ direct");
                if (action.Items.FindItemByID("trados") == null) action.Items.Add(itemTrados);
                if (action.Items.FindItemByID("memoq") == null) action.Items.Add(itemMemoQ);
                action.Execute += Action_Execute;
            }
        }

        /// <summary>
        /// Runs for every item of the shared action; only the "trados" and "memoq" ids are handled,
        /// and any other selection passes through without effect.
        /// </summary>
        void Action_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // e.SelectedChoiceActionItem - action item chosen by the user
            if (e.SelectedChoiceActionItem.Id == "trados")
            {
                using (IObjectSpace os = Application.CreateObjectSpace(typeof(NPImportAnalysisTradosDirect)))
                {
                    // The settings object lives in its own object space so the popup's edits stay
                    // out of the current view's space.
                    NPImportAnalysisTradosDirect settings = os.CreateObject<NPImportAnalysisTradosDirect>();
                    // The last accepted package path is read back from the application settings,
                    // with an empty default.
                    settings.TradosPackagePath = BusinessObjects.Other.AppSetting.GetStringValue(ObjectSpace, "TradosProjectsFileLocation", "");
                    if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(settings.TradosPackagePath))
                    {
                        // When no path was saved, HelpersWin.DetectTradosProjectsFile supplies
                        // one.
                        settings.TradosPackagePath = NorneVio.Module.Win.Helpers.HelpersWin.DetectTradosProjectsFile();
                    }
                    DetailView view = Application.CreateDetailView(os, settings);
                    
                    // The delegate runs when the user accepts the popup, not when it is shown.
                    Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
                    {
                        // Because the path is saved on accept, the next import starts from the
                        // path the user confirmed.
                        BusinessObjects.Other.AppSetting.SaveStringValue("TradosProjectsFileLocation", settings.TradosPackagePath);

                        // The item id must match the row collection property name; if no project
                        // row is focused, nothing is imported.
                        DevExpress.ExpressApp.Editors.ViewItem item = view.FindItem("NPImportAnalysisTradosDirectRowCollection");
                        if (item is ListPropertyEditor)
                        {
                            object current = ((ListPropertyEditor)item).ListView.CurrentObject;
                            if (current == null) return;
                            if (current is NPImportAnalysisTradosDirectRow)
                            {
                                PrepareTradosLanguages((NPImportAnalysisTradosDirectRow)current, settings);
                            }
                        }
                    });
                }
            }
            else if (e.SelectedChoiceActionItem.Id == "memoq")
            {
                using (IObjectSpace os = Application.CreateObjectSpace(typeof(NPImportAnalysisMemoQDirect)))
                {
                    NPImportAnalysisMemoQDirect settings = os.CreateObject<NPImportAnalysisMemoQDirect>();
                    // Both stored integers are cast straight to the memoQ enums; a missing setting
                    // gives 0, the enums' zero value.
                    settings.SubjectFieldUsage = (MemoqSubjectFieldUsage)BusinessObjects.Other.AppSetting.GetIntValue(ObjectSpace, "MemoQUsageSubject", 0);
                    settings.DomainFieldUsage = (MemoqDomainFieldUsage)BusinessObjects.Other.AppSetting.GetIntValue(ObjectSpace, "MemoQUsageDomain", 0);
                    DetailView view = Application.CreateDetailView(os, settings);
                    Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
                    {
                        // As in the Trados branch, the focused memoQ row, if any, is passed on;
                        // there is no path to save here.
                        DevExpress.ExpressApp.Editors.ViewItem item = view.FindItem("NPImportAnalysisMemoQDirectRowCollection");
                        if (item is ListPropertyEditor)
                        {
                            object current = ((ListPropertyEditor)item).ListView.CurrentObject;
                            if (current == null) return;
                            if (current is NPImportAnalysisMemoQDirectRow)
                            {
                                PrepareMemoQLanguages((NPImportAnalysisMemoQDirectRow)current);
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Builds a list of language pairs from a Trados project file and opens it in a popup;
        /// accepting passes the chosen pair's report bytes to the shared controller. A missing
        /// project file or a missing project element ends the method with no popup.
        /// </summary>
        private void PrepareTradosLanguages(NPImportAnalysisTradosDirectRow project, NPImportAnalysisTradosDirect settings)
        {
            if (project == null) return;
            string lvId = Application.FindListViewId(typeof(NPImportAnalysisLanguageSelector));
            // The selector list is backed by a collection source in a fresh object space, while
            // the selectors themselves are created with new rather than through that space.
            CollectionSource cs = new CollectionSource(Application.CreateObjectSpace(typeof(NPImportAnalysisLanguageSelector)), typeof(NPImportAnalysisLanguageSelector));
            List<NPImportAnalysisLanguageSelector> allItems = new List<NPImportAnalysisLanguageSelector>();

            ImportCatToolsController controller = Frame.GetController<ImportCatToolsController>();
            if (controller == null) return;
            
            string projPath = project.Path;
            if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(projPath)) return;
            // A project path that does not exist as given is taken as relative to the folder of
            // the Trados package file: a row path of Sample\a.proj with a package at
            // D:\Work\Projects.xml becomes D:\Work\Sample\a.proj. If that is also missing, or
            // combining throws, the method returns.
            if (!File.Exists(projPath))
            {
                string dir = System.IO.Path.GetDirectoryName(settings.TradosPackagePath);
                try
                {
                    projPath = Path.Combine(dir, projPath);
                    if (!File.Exists(projPath)) return;
                }
                catch (Exception ex)
                {
                    return;
                }
            }
            // The file must have a Project root with a non-empty LanguageDirections element;
            // otherwise nothing is shown.
            XDocument doc = XDocument.Load(projPath);
            XElement projectel = doc.Element("Project");
            if (projectel == null) return;
            XElement languageDirs = projectel.Element("LanguageDirections");
            if (languageDirs == null) return;
            if (!languageDirs.HasElements) return;
            var elDirections = languageDirs.Elements("LanguageDirection");
            foreach (XElement el in elDirections)
            {
                NPImportAnalysisLanguageSelector nPImportAnalysisLanguageSelector = new NPImportAnalysisLanguageSelector();
                // The label joins the two language codes, so en-US and de-DE give "en-US =>
                // de-DE"; the Guid links the direction to its reports below.
                nPImportAnalysisLanguageSelector.Language = el.Attribute("SourceLanguageCode").Value + " => " + el.Attribute("TargetLanguageCode").Value;
                string guid = el.Attribute("Guid").Value;
                try
                {
                    // Only the first automatic task whose TaskTemplateIds mention Analysis is
                    // searched; once the flag is set, later tasks and template ids are skipped.
                    bool analysisTaskStarted = false;
                    foreach (XElement elTask in projectel.Element("Tasks").Elements("AutomaticTask"))
                    {
                        if (!analysisTaskStarted)
                        {
                            foreach (XElement elTTIds in elTask.Elements("TaskTemplateIds"))
                            {
                                if (!analysisTaskStarted && elTTIds.Value.Contains("Analysis"))
                                {
                                    analysisTaskStarted = true;
                                    // Within that task, only reports whose TaskTemplateId contains
                                    // Analysis are considered.
                                    foreach (XElement elReport in elTask.Elements("Reports").Elements("Report").Where(x => x.Attribute("TaskTemplateId").Value.Contains("Analysis")))
                                    {
                                        string langGuid = "";
                                        string path = "";
                                        XAttribute attr = elReport.Attributes().FirstOrDefault(x => x.Name == "LanguageDirectionGuid");
                                        if (attr != null)
                                        {
                                            langGuid = attr.Value;
                                        }
                                        attr = elReport.Attributes().FirstOrDefault(x => x.Name == "PhysicalPath");
                                        if (attr != null)
                                        {
                                            path = attr.Value;
                                        }
                                        // A report belongs to this direction when its
                                        // LanguageDirectionGuid equals the direction's Guid, and
                                        // its PhysicalPath is resolved against the project file's
                                        // folder; if several reports match, the last one read
                                        // wins.
                                        if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(langGuid) && langGuid == guid)
                                        {
                                            string filePath = Path.Combine(Path.GetDirectoryName(projPath), path);
                                            FileInfo readInfo = new FileInfo(filePath);
                                            nPImportAnalysisLanguageSelector.FileContents = new byte[readInfo.Length];
                                            nPImportAnalysisLanguageSelector.FileContents = File.ReadAllBytes(filePath);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    NorneVio.Module.Helpers.Helpers.ShowMessage(Application, ex.Message, InformationType.Warning, null, null, true);
                }

                // The direction is listed even when no matching report was read, in which case its
                // FileContents stay as the selector was constructed.
                cs.Add(nPImportAnalysisLanguageSelector);
            }
            ListView view = Application.CreateListView(lvId, cs, true);
            Application.ShowViewStrategy.ShowViewInPopupWindow(view, () =>
            {
                NPImportAnalysisLanguageSelector selected = (NPImportAnalysisLanguageSelector)view.CurrentObject;
                if (selected == null) return;
                // The accept handler takes the focused selector; with nothing focused, no data is
                // passed on.
                try
                {
                    controller.GetAnalisysRawDataTrados(selected.FileContents);
                }
                catch
                {
                    NorneVio.Module.Helpers.Helpers.ShowMessage(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile"), InformationType.Warning, null, null, true);
                }
            });
        }

        /// <summary>
        /// Turns a memoQ row's counts into an analysis result: one row holding all words and
        /// characters as new, with fuzzy bounds 0 to 0, under the default fuzzy scheme detected for
        /// the current object.
        /// </summary>
        private void PrepareMemoQLanguages(NPImportAnalysisMemoQDirectRow project)
        {
            if (project == null) return;
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));
            NPImportAnalysisResults settings = os.CreateObject<NPImportAnalysisResults>();
            // The cast requires the view's object space to be an XPO object space, whose session
            // the detection helper uses.
            settings.FuzzyScheme = NorneVio.Module.Helpers.Helpers.DetectDefaultFuzzyKit(View.CurrentObject, ((DevExpress.ExpressApp.Xpo.XPObjectSpace)ObjectSpace).Session);
            settings.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { Characters = project.Characters
                , Words = project.Words, FuzzyMin = 0, FuzzyMax = 0, FuzzyTypeSource = "new"});

            DetailView view = Application.CreateDetailView(os, settings);
            // The results view carries the original view's current object in its Tag.
            view.Tag = View.CurrentObject;

            // The popup is shown without an accept delegate, so this controller does nothing
            // further once it is open.
            Application.ShowViewStrategy.ShowViewInPopupWindow(view);
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            ImportCatToolsController controller = Frame.GetController<ImportCatToolsController>();
            // The handler is removed whether or not the shared controller is still active, so it
            // never stays attached to the action.
            if (controller != null)
            {
                controller.ImportFromCatToolAction.Execute -= Action_Execute;
            }
                base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
