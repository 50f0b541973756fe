namespace NorneVio.Module.Controllers.Doc {
    partial class QuoteItemsController {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            this.QuoteDetailInsertSetOfTasks = new DevExpress.ExpressApp.Actions.SingleChoiceAction();
            // 
            // QuoteDetailInsertSetOfTasks
            // 
            this.QuoteDetailInsertSetOfTasks.Caption = "Insert set of predefined tasks";
            this.QuoteDetailInsertSetOfTasks.Category = "ObjectsCreation";
            this.QuoteDetailInsertSetOfTasks.ConfirmationMessage = null;
            this.QuoteDetailInsertSetOfTasks.DefaultItemMode = DevExpress.ExpressApp.Actions.DefaultItemMode.LastExecutedItem;
            this.QuoteDetailInsertSetOfTasks.Id = "QuoteDetailInsertSetOfTasks";
            this.QuoteDetailInsertSetOfTasks.ImageName = "spr.taskset";
            this.QuoteDetailInsertSetOfTasks.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.QuoteDetailInsertSetOfTasks.ShowItemsOnClick = true;
            this.QuoteDetailInsertSetOfTasks.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.QuoteDetailInsertSetOfTasks.ToolTip = "To create/edit new sets, go to Reference data - Sets of job tasks";
            this.QuoteDetailInsertSetOfTasks.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.QuoteDetailInsertSetOfTasks.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.QuoteDetailInsertSetOfTasks_Execute);
            // 
            // QuoteItemsController
            // 
            this.Actions.Add(this.QuoteDetailInsertSetOfTasks);
        }
        #endregion

        public DevExpress.ExpressApp.Actions.SingleChoiceAction QuoteDetailInsertSetOfTasks;
    }
}
