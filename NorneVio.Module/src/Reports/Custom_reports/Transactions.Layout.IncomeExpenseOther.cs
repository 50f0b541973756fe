namespace NorneVio.Module.Reports.Custom_reports {
    partial class Transactions {
    
        #region Designer generated code
    
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart3() {
            DevExpress.XtraReports.UI.XRSummary xrSummary18 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary19 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary20 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary21 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary22 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary23 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary24 = new DevExpress.XtraReports.UI.XRSummary();
            this.label58.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label59
            // 
            this.label59.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label59.Dpi = 254F;
            this.label59.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label59.LocationFloat = new DevExpress.Utils.PointFloat(1603.375F, 129.6458F);
            this.label59.Multiline = true;
            this.label59.Name = "label59";
            this.label59.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label59.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label59.StylePriority.UseBackColor = false;
            this.label59.StylePriority.UseFont = false;
            this.label59.StylePriority.UseTextAlignment = false;
            this.label59.Text = "Amount";
            this.label59.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label60
            // 
            this.label60.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label60.Dpi = 254F;
            this.label60.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label60.LocationFloat = new DevExpress.Utils.PointFloat(253.9994F, 129.6458F);
            this.label60.Multiline = true;
            this.label60.Name = "label60";
            this.label60.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label60.SizeF = new System.Drawing.SizeF(766.0464F, 101.9985F);
            this.label60.StylePriority.UseBackColor = false;
            this.label60.StylePriority.UseFont = false;
            this.label60.StylePriority.UseTextAlignment = false;
            this.label60.Text = "Party";
            this.label60.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label61
            // 
            this.label61.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label61.Dpi = 254F;
            this.label61.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label61.LocationFloat = new DevExpress.Utils.PointFloat(0F, 129.6458F);
            this.label61.Multiline = true;
            this.label61.Name = "label61";
            this.label61.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label61.SizeF = new System.Drawing.SizeF(254F, 101.9985F);
            this.label61.StylePriority.UseBackColor = false;
            this.label61.StylePriority.UseFont = false;
            this.label61.StylePriority.UseTextAlignment = false;
            this.label61.Text = "Date";
            this.label61.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label55
            // 
            this.label55.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label55.Dpi = 254F;
            this.label55.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label55.ForeColor = System.Drawing.Color.DimGray;
            this.label55.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label55.Multiline = true;
            this.label55.Name = "label55";
            this.label55.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label55.SizeF = new System.Drawing.SizeF(2286.001F, 106.045F);
            this.label55.StylePriority.UseBackColor = false;
            this.label55.StylePriority.UseFont = false;
            this.label55.StylePriority.UseForeColor = false;
            this.label55.StylePriority.UseTextAlignment = false;
            this.label55.Text = "Outgoing payments";
            this.label55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label48
            // 
            this.label48.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label48.Dpi = 254F;
            this.label48.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label48.LocationFloat = new DevExpress.Utils.PointFloat(0.001480314F, 0F);
            this.label48.Name = "label48";
            this.label48.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label48.SizeF = new System.Drawing.SizeF(2055.812F, 63.55604F);
            this.label48.StylePriority.UseBackColor = false;
            this.label48.StylePriority.UseFont = false;
            this.label48.StylePriority.UseTextAlignment = false;
            this.label48.Text = "Total:";
            this.label48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label48.TextFormatString = "Total by {0}:";
            // 
            // label62
            // 
            this.label62.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label62.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label62.Dpi = 254F;
            this.label62.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label62.LocationFloat = new DevExpress.Utils.PointFloat(2055.814F, 0F);
            this.label62.Name = "label62";
            this.label62.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label62.SizeF = new System.Drawing.SizeF(230.1746F, 63.55604F);
            this.label62.StylePriority.UseBackColor = false;
            this.label62.StylePriority.UseFont = false;
            this.label62.StylePriority.UseTextAlignment = false;
            xrSummary18.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label62.Summary = xrSummary18;
            this.label62.Text = "label17";
            this.label62.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label62.TextFormatString = "{0:n2}";
            // 
            // PaymentsOut
            // 
            this.PaymentsOut.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.PaymentsOut.Name = "PaymentsOut";
            this.PaymentsOut.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.PaymentOut";
            this.PaymentsOut.TopReturnedRecords = 0;
            // 
            // Detail3
            // 
            this.Detail3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label72,
            this.label73,
            this.label74,
            this.label75,
            this.label76});
            this.Detail3.Dpi = 254F;
            this.Detail3.HeightF = 58.42F;
            this.Detail3.Name = "Detail3";
            this.Detail3.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader3
            // 
            this.GroupHeader3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label70});
            this.GroupHeader3.Dpi = 254F;
            this.GroupHeader3.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader3.HeightF = 68.8477F;
            this.GroupHeader3.Name = "GroupHeader3";
            // 
            // GroupFooter4
            // 
            this.GroupFooter4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label68,
            this.label71,
            this.label77});
            this.GroupFooter4.Dpi = 254F;
            this.GroupFooter4.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter4.HeightF = 63.55604F;
            this.GroupFooter4.Name = "GroupFooter4";
            // 
            // GroupHeader9
            // 
            this.GroupHeader9.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label63,
            this.label64,
            this.label65,
            this.label66,
            this.label67,
            this.label69});
            this.GroupHeader9.Dpi = 254F;
            this.GroupHeader9.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
            this.GroupHeader9.HeightF = 231.6443F;
            this.GroupHeader9.Level = 1;
            this.GroupHeader9.Name = "GroupHeader9";
            this.GroupHeader9.RepeatEveryPage = true;
            // 
            // GroupFooter12
            // 
            this.GroupFooter12.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label78,
            this.label79});
            this.GroupFooter12.Dpi = 254F;
            this.GroupFooter12.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter12.HeightF = 139.3472F;
            this.GroupFooter12.Level = 1;
            this.GroupFooter12.Name = "GroupFooter12";
            // 
            // label72
            // 
            this.label72.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label72.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label72.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            this.label72.Dpi = 254F;
            this.label72.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label72.Name = "label72";
            this.label72.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label72.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label72.StylePriority.UseBorderColor = false;
            this.label72.StylePriority.UseBorders = false;
            this.label72.Text = "label3";
            this.label72.TextFormatString = "{0:d}";
            // 
            // label73
            // 
            this.label73.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label73.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label73.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Payer")});
            this.label73.Dpi = 254F;
            this.label73.LocationFloat = new DevExpress.Utils.PointFloat(254F, 0F);
            this.label73.Name = "label73";
            this.label73.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label73.SizeF = new System.Drawing.SizeF(766.0464F, 58.42F);
            this.label73.StylePriority.UseBorderColor = false;
            this.label73.StylePriority.UseBorders = false;
            this.label73.Text = "label4";
            // 
            // label74
            // 
            this.label74.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label74.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label74.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label74.Dpi = 254F;
            this.label74.LocationFloat = new DevExpress.Utils.PointFloat(1810.997F, 0F);
            this.label74.Name = "label74";
            this.label74.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label74.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label74.StylePriority.UseBorderColor = false;
            this.label74.StylePriority.UseBorders = false;
            this.label74.StylePriority.UseTextAlignment = false;
            this.label74.Text = "label6";
            this.label74.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label74.TextFormatString = "{0:n2}";
            // 
            // label75
            // 
            this.label75.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label75.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label75.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label75.Dpi = 254F;
            this.label75.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label75.Name = "label75";
            this.label75.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label75.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label75.StylePriority.UseBorderColor = false;
            this.label75.StylePriority.UseBorders = false;
            this.label75.StylePriority.UseTextAlignment = false;
            this.label75.Text = "label9";
            this.label75.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label75.TextFormatString = "{0:n2}";
            // 
            // label76
            // 
            this.label76.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label76.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label76.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            this.label76.Dpi = 254F;
            this.label76.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 0F);
            this.label76.Name = "label76";
            this.label76.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label76.SizeF = new System.Drawing.SizeF(790.95F, 58.42F);
            this.label76.StylePriority.UseBorderColor = false;
            this.label76.StylePriority.UseBorders = false;
            this.label76.Text = "label13";
            // 
            // label70
            // 
            this.label70.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label70.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.label70.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.label70.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label70.Dpi = 254F;
            this.label70.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label70.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label70.Name = "label70";
            this.label70.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label70.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label70.StylePriority.UseBackColor = false;
            this.label70.StylePriority.UseBorderColor = false;
            this.label70.StylePriority.UseBorders = false;
            this.label70.StylePriority.UseFont = false;
            this.label70.StylePriority.UseTextAlignment = false;
            this.label70.Text = "label17";
            this.label70.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label70.TextFormatString = "Currency: {0}";
            // 
            // label68
            // 
            this.label68.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label68.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label68.Dpi = 254F;
            this.label68.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label68.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label68.Name = "label68";
            this.label68.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label68.SizeF = new System.Drawing.SizeF(1810.995F, 63.55604F);
            this.label68.StylePriority.UseBackColor = false;
            this.label68.StylePriority.UseFont = false;
            this.label68.StylePriority.UseTextAlignment = false;
            this.label68.Text = "label17";
            this.label68.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label68.TextFormatString = "Total by {0}:";
            // 
            // label71
            // 
            this.label71.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label71.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label71.Dpi = 254F;
            this.label71.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label71.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label71.Name = "label71";
            this.label71.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label71.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label71.StylePriority.UseBackColor = false;
            this.label71.StylePriority.UseFont = false;
            this.label71.StylePriority.UseTextAlignment = false;
            xrSummary19.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label71.Summary = xrSummary19;
            this.label71.Text = "label17";
            this.label71.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label71.TextFormatString = "{0:n2}";
            // 
            // label77
            // 
            this.label77.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label77.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label77.Dpi = 254F;
            this.label77.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label77.LocationFloat = new DevExpress.Utils.PointFloat(1810.996F, 0F);
            this.label77.Name = "label77";
            this.label77.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label77.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label77.StylePriority.UseBackColor = false;
            this.label77.StylePriority.UseFont = false;
            this.label77.StylePriority.UseTextAlignment = false;
            xrSummary20.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label77.Summary = xrSummary20;
            this.label77.Text = "label17";
            this.label77.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label77.TextFormatString = "{0:n2}";
            // 
            // label63
            // 
            this.label63.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label63.Dpi = 254F;
            this.label63.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label63.LocationFloat = new DevExpress.Utils.PointFloat(0F, 129.6458F);
            this.label63.Multiline = true;
            this.label63.Name = "label63";
            this.label63.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label63.SizeF = new System.Drawing.SizeF(254F, 101.9985F);
            this.label63.StylePriority.UseBackColor = false;
            this.label63.StylePriority.UseFont = false;
            this.label63.StylePriority.UseTextAlignment = false;
            this.label63.Text = "Date";
            this.label63.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label64
            // 
            this.label64.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label64.Dpi = 254F;
            this.label64.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label64.LocationFloat = new DevExpress.Utils.PointFloat(254.0005F, 129.6458F);
            this.label64.Multiline = true;
            this.label64.Name = "label64";
            this.label64.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label64.SizeF = new System.Drawing.SizeF(766.0445F, 101.9985F);
            this.label64.StylePriority.UseBackColor = false;
            this.label64.StylePriority.UseFont = false;
            this.label64.StylePriority.UseTextAlignment = false;
            this.label64.Text = "Party";
            this.label64.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label65
            // 
            this.label65.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label65.Dpi = 254F;
            this.label65.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label65.LocationFloat = new DevExpress.Utils.PointFloat(1810.995F, 129.6458F);
            this.label65.Multiline = true;
            this.label65.Name = "label65";
            this.label65.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label65.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label65.StylePriority.UseBackColor = false;
            this.label65.StylePriority.UseFont = false;
            this.label65.StylePriority.UseTextAlignment = false;
            this.label65.Text = "Amount";
            this.label65.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label66
            // 
            this.label66.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label66.Dpi = 254F;
            this.label66.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label66.LocationFloat = new DevExpress.Utils.PointFloat(2055.812F, 129.6458F);
            this.label66.Multiline = true;
            this.label66.Name = "label66";
            this.label66.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label66.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label66.StylePriority.UseBackColor = false;
            this.label66.StylePriority.UseFont = false;
            this.label66.StylePriority.UseTextAlignment = false;
            this.label66.Text = "Amount (base cur.)";
            this.label66.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label67
            // 
            this.label67.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label67.Dpi = 254F;
            this.label67.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label67.LocationFloat = new DevExpress.Utils.PointFloat(1020.045F, 129.6458F);
            this.label67.Multiline = true;
            this.label67.Name = "label67";
            this.label67.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label67.SizeF = new System.Drawing.SizeF(790.9504F, 101.9985F);
            this.label67.StylePriority.UseBackColor = false;
            this.label67.StylePriority.UseFont = false;
            this.label67.StylePriority.UseTextAlignment = false;
            this.label67.Text = "Notes";
            this.label67.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label69
            // 
            this.label69.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label69.Dpi = 254F;
            this.label69.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label69.ForeColor = System.Drawing.Color.DimGray;
            this.label69.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label69.Multiline = true;
            this.label69.Name = "label69";
            this.label69.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label69.SizeF = new System.Drawing.SizeF(2286.001F, 106.045F);
            this.label69.StylePriority.UseBackColor = false;
            this.label69.StylePriority.UseFont = false;
            this.label69.StylePriority.UseForeColor = false;
            this.label69.StylePriority.UseTextAlignment = false;
            this.label69.Text = "Other income";
            this.label69.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label78
            // 
            this.label78.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label78.Dpi = 254F;
            this.label78.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label78.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label78.Name = "label78";
            this.label78.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label78.SizeF = new System.Drawing.SizeF(2055.8F, 63.55604F);
            this.label78.StylePriority.UseBackColor = false;
            this.label78.StylePriority.UseFont = false;
            this.label78.StylePriority.UseTextAlignment = false;
            this.label78.Text = "Total:";
            this.label78.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label78.TextFormatString = "Total by {0}:";
            // 
            // label79
            // 
            this.label79.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label79.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label79.Dpi = 254F;
            this.label79.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label79.LocationFloat = new DevExpress.Utils.PointFloat(2055.801F, 0F);
            this.label79.Name = "label79";
            this.label79.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label79.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label79.StylePriority.UseBackColor = false;
            this.label79.StylePriority.UseFont = false;
            this.label79.StylePriority.UseTextAlignment = false;
            xrSummary21.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label79.Summary = xrSummary21;
            this.label79.Text = "label17";
            this.label79.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label79.TextFormatString = "{0:n2}";
            // 
            // IncomeOther
            // 
            this.IncomeOther.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.IncomeOther.Name = "IncomeOther";
            this.IncomeOther.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.IncomeOther";
            this.IncomeOther.TopReturnedRecords = 0;
            // 
            // Detail4
            // 
            this.Detail4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label93,
            this.label87,
            this.label88,
            this.label89,
            this.label90,
            this.label91});
            this.Detail4.Dpi = 254F;
            this.Detail4.HeightF = 58.42F;
            this.Detail4.Name = "Detail4";
            this.Detail4.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader5
            // 
            this.GroupHeader5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label86});
            this.GroupHeader5.Dpi = 254F;
            this.GroupHeader5.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader5.HeightF = 68.8477F;
            this.GroupHeader5.Name = "GroupHeader5";
            // 
            // GroupFooter6
            // 
            this.GroupFooter6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label94,
            this.label96,
            this.label97,
            this.label95});
            this.GroupFooter6.Dpi = 254F;
            this.GroupFooter6.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter6.HeightF = 63.55604F;
            this.GroupFooter6.Name = "GroupFooter6";
            // 
            // GroupHeader10
            // 
            this.GroupHeader10.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label81,
            this.label82,
            this.label83,
            this.label84,
            this.label85,
            this.label92,
            this.label80});
            this.GroupHeader10.Dpi = 254F;
            this.GroupHeader10.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WholePage;
            this.GroupHeader10.HeightF = 231.6443F;
            this.GroupHeader10.Level = 1;
            this.GroupHeader10.Name = "GroupHeader10";
            this.GroupHeader10.RepeatEveryPage = true;
            // 
            // GroupFooter16
            // 
            this.GroupFooter16.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label99,
            this.label98});
            this.GroupFooter16.Dpi = 254F;
            this.GroupFooter16.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter16.HeightF = 139.3472F;
            this.GroupFooter16.Level = 1;
            this.GroupFooter16.Name = "GroupFooter16";
            // 
            // label93
            // 
            this.label93.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label93.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label93.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountTax")});
            this.label93.Dpi = 254F;
            this.label93.LocationFloat = new DevExpress.Utils.PointFloat(1848.191F, 0F);
            this.label93.Name = "label93";
            this.label93.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label93.SizeF = new System.Drawing.SizeF(207.6221F, 58.42F);
            this.label93.StylePriority.UseBorderColor = false;
            this.label93.StylePriority.UseBorders = false;
            this.label93.StylePriority.UseTextAlignment = false;
            this.label93.Text = "label6";
            this.label93.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label93.TextFormatString = "{0:n2}";
            // 
            // label87
            // 
            this.label87.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label87.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label87.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            this.label87.Dpi = 254F;
            this.label87.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 0F);
            this.label87.Name = "label87";
            this.label87.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label87.SizeF = new System.Drawing.SizeF(583.3287F, 58.42F);
            this.label87.StylePriority.UseBorderColor = false;
            this.label87.StylePriority.UseBorders = false;
            this.label87.Text = "label13";
            // 
            // label88
            // 
            this.label88.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label88.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label88.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label88.Dpi = 254F;
            this.label88.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label88.Name = "label88";
            this.label88.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label88.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label88.StylePriority.UseBorderColor = false;
            this.label88.StylePriority.UseBorders = false;
            this.label88.StylePriority.UseTextAlignment = false;
            this.label88.Text = "label9";
            this.label88.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label88.TextFormatString = "{0:n2}";
            // 
            // label89
            // 
            this.label89.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label89.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label89.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label89.Dpi = 254F;
            this.label89.LocationFloat = new DevExpress.Utils.PointFloat(1603.375F, 0F);
            this.label89.Name = "label89";
            this.label89.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label89.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label89.StylePriority.UseBorderColor = false;
            this.label89.StylePriority.UseBorders = false;
            this.label89.StylePriority.UseTextAlignment = false;
            this.label89.Text = "label6";
            this.label89.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label89.TextFormatString = "{0:n2}";
            // 
            // label90
            // 
            this.label90.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label90.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label90.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Payee")});
            this.label90.Dpi = 254F;
            this.label90.LocationFloat = new DevExpress.Utils.PointFloat(254F, 0F);
            this.label90.Name = "label90";
            this.label90.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label90.SizeF = new System.Drawing.SizeF(766.0464F, 58.42F);
            this.label90.StylePriority.UseBorderColor = false;
            this.label90.StylePriority.UseBorders = false;
            this.label90.Text = "label4";
            // 
            // label91
            // 
            this.label91.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label91.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label91.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            this.label91.Dpi = 254F;
            this.label91.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label91.Name = "label91";
            this.label91.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label91.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label91.StylePriority.UseBorderColor = false;
            this.label91.StylePriority.UseBorders = false;
            this.label91.Text = "label3";
            this.label91.TextFormatString = "{0:d}";
            // 
            // label86
            // 
            this.label86.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label86.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.label86.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.label86.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label86.Dpi = 254F;
            this.label86.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label86.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label86.Name = "label86";
            this.label86.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label86.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label86.StylePriority.UseBackColor = false;
            this.label86.StylePriority.UseBorderColor = false;
            this.label86.StylePriority.UseBorders = false;
            this.label86.StylePriority.UseFont = false;
            this.label86.StylePriority.UseTextAlignment = false;
            this.label86.Text = "label17";
            this.label86.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label86.TextFormatString = "Currency: {0}";
            // 
            // label94
            // 
            this.label94.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label94.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label94.Dpi = 254F;
            this.label94.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label94.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label94.Name = "label94";
            this.label94.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label94.SizeF = new System.Drawing.SizeF(1603.375F, 63.55604F);
            this.label94.StylePriority.UseBackColor = false;
            this.label94.StylePriority.UseFont = false;
            this.label94.StylePriority.UseTextAlignment = false;
            this.label94.Text = "label17";
            this.label94.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label94.TextFormatString = "Total by {0}:";
            // 
            // label96
            // 
            this.label96.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label96.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label96.Dpi = 254F;
            this.label96.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label96.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label96.Name = "label96";
            this.label96.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label96.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label96.StylePriority.UseBackColor = false;
            this.label96.StylePriority.UseFont = false;
            this.label96.StylePriority.UseTextAlignment = false;
            xrSummary22.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label96.Summary = xrSummary22;
            this.label96.Text = "label17";
            this.label96.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label96.TextFormatString = "{0:n2}";
            // 
            // label97
            // 
            this.label97.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label97.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountTax")});
            this.label97.Dpi = 254F;
            this.label97.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label97.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label97.Name = "label97";
            this.label97.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label97.SizeF = new System.Drawing.SizeF(207.6204F, 63.55604F);
            this.label97.StylePriority.UseBackColor = false;
            this.label97.StylePriority.UseFont = false;
            this.label97.StylePriority.UseTextAlignment = false;
            xrSummary23.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label97.Summary = xrSummary23;
            this.label97.Text = "label17";
            this.label97.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label97.TextFormatString = "{0:n2}";
            // 
            // label95
            // 
            this.label95.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label95.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label95.Dpi = 254F;
            this.label95.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label95.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label95.Name = "label95";
            this.label95.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label95.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label95.StylePriority.UseBackColor = false;
            this.label95.StylePriority.UseFont = false;
            this.label95.StylePriority.UseTextAlignment = false;
            xrSummary24.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label95.Summary = xrSummary24;
            this.label95.Text = "label17";
            this.label95.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label95.TextFormatString = "{0:n2}";
            // 
            // label81
            // 
            this.label81.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label81.Dpi = 254F;
            this.label81.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label81.LocationFloat = new DevExpress.Utils.PointFloat(0F, 129.6458F);
            this.label81.Multiline = true;
            this.label81.Name = "label81";
            this.label81.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label81.SizeF = new System.Drawing.SizeF(254F, 101.9985F);
            this.label81.StylePriority.UseBackColor = false;
            this.label81.StylePriority.UseFont = false;
            this.label81.StylePriority.UseTextAlignment = false;
            this.label81.Text = "Date";
            this.label81.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label82
            // 
            this.label82.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
        }
    
        #endregion
    }
}
