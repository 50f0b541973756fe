/*
 * Lets the user set one language pair on several selected NPImportAnalysisResultsRow items in a
 * list view. The designer-created popup action needs more than one selected row. It opens a
 * LanguageCombination list, and on accept the focused combination is written to each selected
 * row's LanguagePair.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;

namespace NorneVio.Module.Controllers.NonPersistent.CATImport
{
    public partial class NPImportAnalysisResultsRowController : ViewController
    {
        public NPImportAnalysisResultsRowController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(BusinessObjects.NonPersistent.CATImport.NPImportAnalysisResultsRow);
            TargetViewType = ViewType.ListView;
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

        private void NPImportAnalysisResultsRowSelectLanguage_CustomizePopupWindowParams(object sender, DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventArgs e)
        {
            // The popup list gets its own object space, separate from the one that holds the rows.
            IObjectSpace os = Application.CreateObjectSpace(typeof(BusinessObjects.Spr.LanguageCombination));
            ListView lv = Application.CreateListView(os, typeof(BusinessObjects.Spr.LanguageCombination), true);
            e.View = lv;
        }

        private void NPImportAnalysisResultsRowSelectLanguage_Execute(object sender, DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventArgs e)
        {
            foreach (object obj in View.SelectedObjects)
            {
                // A row changes only when the popup's current object is a LanguageCombination, so
                // accepting with nothing focused leaves every row as it was; selected objects of
                // any other type are skipped.
                if (obj is BusinessObjects.NonPersistent.CATImport.NPImportAnalysisResultsRow && e.PopupWindowViewCurrentObject is BusinessObjects.Spr.LanguageCombination)
                    ((BusinessObjects.NonPersistent.CATImport.NPImportAnalysisResultsRow)obj).LanguagePair = (BusinessObjects.Spr.LanguageCombination)View.ObjectSpace.GetObject(e.PopupWindowViewCurrentObject);
            }
        }
    }

}
