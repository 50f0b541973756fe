/*
 * Fills a termbase's language list from its file on disk. The retrieve action appears in nested
 * list views of TranslationTermbaseLanguage. It takes the termbase open in the parent view, checks
 * that its file exists and asks the plugin connector for the languages in that file. It then adds
 * one language row per returned name, or shows the connector's reason in a message box when
 * retrieval fails.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using System.Linq;
using DevExpress.XtraEditors;
using NorneVio.Module.Helpers;
using System.IO;

namespace NorneVio.Module.Win.Controllers.Trados
{
    public class TranslationTermbaseLanguageControllerWin : DevExpress.ExpressApp.ViewController
    {
        private System.ComponentModel.IContainer components;
        private SimpleAction TranslationTermbaseRetrieveLanguagesAction;

        public TranslationTermbaseLanguageControllerWin()
        {
            InitializeComponent();
            TargetObjectType = typeof(TranslationTermbaseLanguage);
            TargetViewType = ViewType.ListView;
            TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void TranslationTermbaseRetrieveLanguagesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Only a nested frame carries the parent view item that holds the termbase; in any
            // other frame the action does nothing.
            if (Frame is DevExpress.ExpressApp.NestedFrame)
            {
                var currentTb = (TranslationTermbase)((DevExpress.ExpressApp.NestedFrame)Frame).ViewItem.View.CurrentObject;
                if (currentTb == null) return;

                // A blank path and a path to a missing file get the same message, and both stop
                // before the connector is contacted.
                if (NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(currentTb.FilePath) || !File.Exists(currentTb.FilePath))
                {
                    XtraMessageBox.Show(@"Specified termbase file does not exist.");
                    return;
                }

                // When no connector is returned, nothing happens and no message appears.
                var tradosConnector = NorneVio.Module.Helpers.Trados.HelpersTrados.GetPluginConnector(Application);
                if (tradosConnector != null)
                {
                    var collectResult = tradosConnector.RetrieveTermbaseLanguages(currentTb.FilePath);
                    NorneVio.Module.Helpers.Trados.HelpersTrados.CloseConnector(tradosConnector);
                    if (collectResult.Key)
                    {
                        // Each returned name adds a new row without checking rows already in the
                        // collection. Nothing is committed here, so the rows stay pending changes
                        // in this object space.
                        foreach (var language in collectResult.Value)
                        {
                            var tbLanguage = ObjectSpace.CreateObject<TranslationTermbaseLanguage>();
                            tbLanguage.LanguageIndex = language;
                            // The language is matched by exact Name. With no match the reference
                            // stays null, while LanguageIndex still holds the returned name.
                            tbLanguage.Language = ObjectSpace.GetObjects<Language>().FirstOrDefault(x => x.Name == language);
                            tbLanguage.Termbase = currentTb;
                            currentTb.TranslationTermbaseLanguageCollection.Add(tbLanguage);
                        }
                    }
                    else
                    {
                        // Only the first entry of the returned array is shown; an empty array ends
                        // the action silently.
                        if (collectResult.Value.Length > 0)
                        {
                            XtraMessageBox.Show("Unable to retrieve language list for the following reason:" + Environment.NewLine + collectResult.Value[0]);
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TranslationTermbaseRetrieveLanguagesAction = new SimpleAction(components);
            TranslationTermbaseRetrieveLanguagesAction.Caption = "Retrieve languages from TB";
            TranslationTermbaseRetrieveLanguagesAction.ConfirmationMessage = null;
            TranslationTermbaseRetrieveLanguagesAction.Id = "TranslationTermbaseRetrieveLanguagesAction";
            TranslationTermbaseRetrieveLanguagesAction.ImageName = "Import";
            TranslationTermbaseRetrieveLanguagesAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            TranslationTermbaseRetrieveLanguagesAction.ToolTip = null;
            TranslationTermbaseRetrieveLanguagesAction.Execute += new SimpleActionExecuteEventHandler(TranslationTermbaseRetrieveLanguagesAction_Execute);
            Actions.Add(TranslationTermbaseRetrieveLanguagesAction);
        }
    }
}
