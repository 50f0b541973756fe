namespace NorneVio.Module.Controllers.NonPersistent
{
    partial class NPDashboardEarningController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.NPEarningsChartSelectCurrency = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // NPEarningsChartSelectCurrency
            // 
            this.NPEarningsChartSelectCurrency.ImageName = "Currency";
            this.NPEarningsChartSelectCurrency.Caption = "Select currency";
            this.NPEarningsChartSelectCurrency.ConfirmationMessage = null;
            this.NPEarningsChartSelectCurrency.Id = "NPEarningsChartSelectCurrency";
            this.NPEarningsChartSelectCurrency.ShowItemsOnClick = true;
            this.NPEarningsChartSelectCurrency.ToolTip = "Allows to conver base currency to any other selected currency";
            this.NPEarningsChartSelectCurrency.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.NPEarningsChartSelectCurrency_Execute);
            // 
            // NPDashboardEarningController
            // 
            this.Actions.Add(this.NPEarningsChartSelectCurrency);
        }
        #endregion

        private DevExpress.ExpressApp.Actions.SingleChoiceAction NPEarningsChartSelectCurrency;
    }
}
