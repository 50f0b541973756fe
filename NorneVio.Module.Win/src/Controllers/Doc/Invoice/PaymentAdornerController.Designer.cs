namespace NorneVio.Module.Win.Controllers.Doc.Invoice
{
    partial class PaymentAdornerController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PaymentShowHintsAction = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            // 
            // PaymentShowHintsAction
            // 
            this.PaymentShowHintsAction.Caption = "Show hints";
            this.PaymentShowHintsAction.Category = "View";
            this.PaymentShowHintsAction.ConfirmationMessage = null;
            this.PaymentShowHintsAction.Id = "PaymentShowHintsAction";
            this.PaymentShowHintsAction.ImageName = "Business_Idea";
            this.PaymentShowHintsAction.ToolTip = null;
            this.PaymentShowHintsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.PaymentShowHintsAction_Execute);
            this.Actions.Add(this.PaymentShowHintsAction);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction PaymentShowHintsAction;
    }
}
