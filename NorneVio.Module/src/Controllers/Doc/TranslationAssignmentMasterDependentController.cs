/*
 * Adds an "Add" popup action to the nested list of an assignment's AssignmentsMasterCollection.
 * The popup lists every TranslationAssignment except the one being edited. On accept, each
 * selected assignment is loaded into the outer view's object space and added to the collection,
 * and the edited assignment is marked modified. Execute repeats the nested-frame casts without
 * checks, relying on the popup having opened only after they passed.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class TranslationAssignmentMasterDependentController : ViewController
    {
        public TranslationAssignmentMasterDependentController()
        {
            InitializeComponent();
            // Together these limit activation to the one list view below, so the action appears
            // nowhere else.
            TargetObjectType = typeof(TranslationAssignment);
            TargetViewId = "TranslationAssignment_AssignmentsMasterCollection_ListView";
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
        private void TranslationAssignmentAddChildrenAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            if (Frame is NestedFrame)
            {
                NestedFrame nestedFrame = (NestedFrame)Frame;
                // The edited assignment is the current object of the outer view hosting this
                // nested list, not of this frame's own view.
                if (nestedFrame.ViewItem?.View?.CurrentObject is TranslationAssignment)
                {
                    TranslationAssignment translationAssignment = (TranslationAssignment)nestedFrame.ViewItem.View.CurrentObject;
                    ListView lstView = Application.CreateListView(typeof(TranslationAssignment), true);
                    // The criterion named "NotThis" filters out the edited assignment by Id, so it
                    // cannot be chosen into its own collection.
                    lstView.CollectionSource.Criteria.Add("NotThis", new DevExpress.Data.Filtering.BinaryOperator("Id", translationAssignment.Id, DevExpress.Data.Filtering.BinaryOperatorType.NotEqual));
                    e.View = lstView;
                }
                else
                    throw new UserFriendlyException("Can't add a new assignment");
            }
            else
                throw new UserFriendlyException("Can't add a new assignment");
        }

        private void TranslationAssignmentAddChildrenAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            TranslationAssignment masterTranslationAssignment = (TranslationAssignment)((NestedFrame)Frame).ViewItem.View.CurrentObject;
            IObjectSpace mainObjectSpace = ((NestedFrame)Frame).ViewItem.View.ObjectSpace;
            foreach (object item in e.PopupWindowViewSelectedObjects)
            {
                TranslationAssignment chosenTranslationAssignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(item, e.PopupWindowView.ObjectSpace);
                // Selected items belong to the popup's own object space, so they are fetched again
                // in the outer space before being linked; a null result is skipped.
                TranslationAssignment translationAssignmentForView = mainObjectSpace.GetObject<TranslationAssignment>(chosenTranslationAssignment);
                if(translationAssignmentForView != null)
                {
                    masterTranslationAssignment.AssignmentsMasterCollection.Add(translationAssignmentForView);
                    // Marks the edited assignment as changed so the outer view treats the new
                    // links as unsaved edits.
                    mainObjectSpace.SetModified(masterTranslationAssignment);
                }
            }
        }
    }
}
