/*
 * Adds contractors as candidates to a translation assignment through a popup picker.
 * CustomizePopupWindowParams runs first and builds a maximized list of non-archived contractors in
 * a nested object space. When the parent assignment's job has a language combination, the list is
 * narrowed to contractors with that language. Execute then receives the selections and resolves
 * each one to a Contractor in this controller's object space. It creates a
 * TranslationAssignmentPick for each in the parent view's object space.
 */
using System;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
#pragma warning disable 612, 618
namespace NorneVio.Module.Controllers.Doc {
    public partial class TranslationAssignmentCandidatesController : ViewController {
        public TranslationAssignmentCandidatesController() {
            InitializeComponent();
            TargetObjectType = typeof(TranslationAssignmentPick);
            TargetViewType = ViewType.ListView;
            TargetViewId = "TranslationAssignment_TranslationAssignmentPickCollection_ListView";
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void AssignmentAddCandidateAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            // With nothing selected, the popup closes without adding picks.
            if (e.PopupWindowViewSelectedObjects.Count < 1) { return; }
            foreach (var selObject in e.PopupWindowViewSelectedObjects) {
                Contractor selectedContractor = null;
                // Selections arrive either as entity objects or, in instant feedback and data view
                // list modes, as record wrappers; each form is turned into a Contractor here.
                if (selObject is Contractor) {
                    selectedContractor = (Contractor)selObject;
                } else if (selObject is XafInstantFeedbackRecord) {
                    selectedContractor = ObjectSpace.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)selObject).ObjectKeyValue);
                } else if (selObject is XafDataViewRecord) {
                    selectedContractor = (Contractor)ObjectSpace.GetObject(selObject);
                }
                // An unresolved selection ends the loop, so picks already created for earlier
                // selections stay and later selections are skipped.
                if (selectedContractor == null) { return; }
                if (Frame is NestedFrame) {
                    var lv = ((DevExpress.ExpressApp.NestedFrame)Frame).ViewItem.View as DetailView;
                    if (lv != null) {
                        if (lv.CurrentObject is TranslationAssignment) {
                            var assignment = (TranslationAssignment)lv.CurrentObject;
                            var pick = lv.ObjectSpace.CreateObject<TranslationAssignmentPick>();
                            // The contractor is fetched again into the parent's object space so
                            // the pick refers to an object from the same space it was created in.
                            pick.Contractor = lv.ObjectSpace.GetObject<Contractor>(selectedContractor);
                            pick.Status = ProjectAssignmentPickupStatus.Possible;
                            pick.TranslationAssignment = assignment;
                            pick.Save();
                        }
                    }
                }
            }
        }

        private void AssignmentAddCandidateAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            CollectionSource cs = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(Contractor));
            ListView listView = Application.CreateListView("Contractor_LookupListView_Pick", cs, false);
            listView.Closed += (s, args) => cs.ObjectSpace.Dispose();
            // Assigning rather than appending replaces any language clause left on the view
            // model's filter from an earlier opening.
            listView.Model.Filter = "[Archived] == 'False'";

            e.Maximized = true;
            // The view is set before the language check, so the popup still opens with only the
            // archive filter when no language combination is known.
            e.View = listView;
            if (Frame is NestedFrame) {
                var dv = ((DevExpress.ExpressApp.NestedFrame)Frame).ViewItem.View as DetailView;
                if (dv != null) {
                    if (dv.CurrentObject is TranslationAssignment) {
                        var ta = (TranslationAssignment)dv?.CurrentObject;
                        if (ta?.TranslationJob?.LanguageCombination == null) { return; }
                        // Single quotes in the name are doubled for the criteria string, so a name
                        // like A'B is matched as 'A''B'.
                        listView.Model.Filter += " And [ContractorLanguageCollection][[Language.Name] = '" + ta.TranslationJob.LanguageCombination.Name?.Replace("'", "''") + "']";
                    }
                }
            }
        }
    }
}
