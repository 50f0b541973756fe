/*
 * Copies a chosen predefined task set into the current quote as line items. The action's dropdown
 * is rebuilt from all task sets, sorted by name, and each entry carries its set's key. The Execute
 * handler then works in the parent quote view's object space. It creates one QuoteItem there for
 * each set detail, so the items become part of the quote's pending changes and are not committed
 * here.
 */
using System.Linq;
using System.ComponentModel;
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
    public partial class QuoteItemsController : ViewController {
        public QuoteItemsController() {
            InitializeComponent();
            TargetObjectType = typeof(QuoteItem);
            // The items are shown as the nested list of the quote's QuoteItemCollection.
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Clearing first keeps the list from doubling when the controls are created again for
            // the same controller.
            QuoteDetailInsertSetOfTasks.Items.Clear();
            foreach (PredefinedTaskSet taskset in ObjectSpace.GetObjects<PredefinedTaskSet>().ToList().OrderBy(x => x.Name)) {
                QuoteDetailInsertSetOfTasks.Items.Add(new ChoiceActionItem(taskset.Name, taskset.Id));
            }
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }
        private void QuoteDetailInsertSetOfTasks_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // Only a nested frame has a parent view to take the quote from; in any other frame the
            // action does nothing.
            if (Frame is NestedFrame) {
                var nf = (NestedFrame)Frame;
                if (nf.ViewItem.View.CurrentObject is Quote) {
                    var quote = (Quote)nf.ViewItem.View.CurrentObject;
                    var os = nf.ViewItem.View.ObjectSpace;
                    // A set removed since the list was built comes back null and adds nothing.
                    var taskset = os.GetObjectByKey<PredefinedTaskSet>(e.SelectedChoiceActionItem.Data);
                    if (taskset != null) {
                        foreach (PredefinedTaskSetDetail detail in taskset.PredefinedTaskSetDetailCollection) {
                            var item = os.CreateObject<QuoteItem>();
                            item.isRestrictedForEditing = true;
                            // Order follows the current item count. With three items on the quote
                            // and a two-line set, the new items get 4 and 5, because each one is
                            // in the collection before the next is numbered.
                            item.Order = quote.QuoteItemCollection.Count + 1;
                            item.Quote = quote;
                            item.WorkType = detail.WorkType;
                            item.Unit = detail.Unit;
                            item.Quantity = detail.Quantity;
                            item.Description = detail.Notes;
                            item.DetectRate();
                            quote.QuoteItemCollection.Add(item);
                            item.isRestrictedForEditing = false;
                        }
                    }
                }
            }
        }
    }
}
