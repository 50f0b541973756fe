/*
 * Continues the layout with the last Invoices label and data source, the InvoicesIn section and the
 * PaymentsOut bands with most of their labels. Each data source is filtered to the range from
 * DateStart to DateEnd, sorted by date and grouped by currency name with subtotals.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace NorneVio.Module.Reports.Custom_reports
{
    public partial class Transactions : DevExpress.XtraReports.UI.XtraReport
    {
        #region Designer generated code
        
        /// <summary>
        /// Summaries set to run per Group restart for each currency, while the Report-running
        /// summary adds up every row.
        /// </summary>
        private void InitializeComponentPart2() {
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary2 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary3 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary4 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary5 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary6 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary7 = new DevExpress.XtraReports.UI.XRSummary();
            this.label12.StylePriority.UseFont = false;
            this.label12.StylePriority.UseTextAlignment = false;
            this.label12.Text = "Party";
            this.label12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label10.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label10.Dpi = 254F;
            this.label10.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label10.LocationFloat = new DevExpress.Utils.PointFloat(0.0009689331F, 132.2917F);
            this.label10.Multiline = true;
            this.label10.Name = "label10";
            this.label10.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label10.SizeF = new System.Drawing.SizeF(254F, 101.9985F);
            this.label10.StylePriority.UseBackColor = false;
            this.label10.StylePriority.UseFont = false;
            this.label10.StylePriority.UseTextAlignment = false;
            this.label10.Text = "Date";
            this.label10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // Invoices
            // 
            this.Invoices.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.Invoices.Name = "Invoices";
            this.Invoices.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.Invoice";
            this.Invoices.TopReturnedRecords = 0;
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label26,
            this.label27,
            this.label28,
            this.label40,
            this.label41,
            this.label42});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 58.42F;
            this.Detail1.Name = "Detail1";
            this.Detail1.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label19});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader1.HeightF = 68.8477F;
            this.GroupHeader1.Name = "GroupHeader1";
            // 
            // GroupFooter2
            // 
            this.GroupFooter2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label20,
            this.label21,
            this.label22,
            this.label23});
            this.GroupFooter2.Dpi = 254F;
            this.GroupFooter2.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter2.HeightF = 63.55604F;
            this.GroupFooter2.Name = "GroupFooter2";
            // 
            // GroupHeader7
            // 
            this.GroupHeader7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label6,
            this.label9,
            this.label13,
            this.label14,
            this.label17,
            this.label18,
            this.label7});
            this.GroupHeader7.Dpi = 254F;
            this.GroupHeader7.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
            this.GroupHeader7.HeightF = 239.5818F;
            this.GroupHeader7.Level = 1;
            this.GroupHeader7.Name = "GroupHeader7";
            this.GroupHeader7.RepeatEveryPage = true;
            // 
            // GroupFooter14
            // 
            this.GroupFooter14.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label24,
            this.label25});
            this.GroupFooter14.Dpi = 254F;
            this.GroupFooter14.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter14.HeightF = 143.757F;
            this.GroupFooter14.Level = 1;
            this.GroupFooter14.Name = "GroupFooter14";
            // 
            // label26
            // 
            this.label26.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label26.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label26.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes", "")});
            this.label26.Dpi = 254F;
            this.label26.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 0F);
            this.label26.Name = "label26";
            this.label26.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label26.SizeF = new System.Drawing.SizeF(583.3297F, 58.42F);
            this.label26.StylePriority.UseBorderColor = false;
            this.label26.StylePriority.UseBorders = false;
            this.label26.Text = "label13";
            // 
            // label27
            // 
            this.label27.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label27.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label27.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase", "")});
            this.label27.Dpi = 254F;
            this.label27.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label27.Name = "label27";
            this.label27.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label27.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label27.StylePriority.UseBorderColor = false;
            this.label27.StylePriority.UseBorders = false;
            this.label27.StylePriority.UseTextAlignment = false;
            this.label27.Text = "label9";
            this.label27.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label27.TextFormatString = "{0:n2}";
            // 
            // label28
            // 
            this.label28.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label28.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label28.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount", "")});
            this.label28.Dpi = 254F;
            this.label28.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label28.Name = "label28";
            this.label28.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label28.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label28.StylePriority.UseBorderColor = false;
            this.label28.StylePriority.UseBorders = false;
            this.label28.StylePriority.UseTextAlignment = false;
            this.label28.Text = "label6";
            this.label28.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label28.TextFormatString = "{0:n2}";
            // 
            // label40
            // 
            this.label40.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label40.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label40.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Contractor.FullName", "")});
            this.label40.Dpi = 254F;
            this.label40.LocationFloat = new DevExpress.Utils.PointFloat(254F, 0F);
            this.label40.Name = "label40";
            this.label40.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label40.SizeF = new System.Drawing.SizeF(766.0464F, 58.42F);
            this.label40.StylePriority.UseBorderColor = false;
            this.label40.StylePriority.UseBorders = false;
            this.label40.Text = "label4";
            // 
            // label41
            // 
            this.label41.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label41.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label41.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date", "")});
            this.label41.Dpi = 254F;
            this.label41.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label41.Name = "label41";
            this.label41.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label41.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label41.StylePriority.UseBorderColor = false;
            this.label41.StylePriority.UseBorders = false;
            this.label41.Text = "label3";
            this.label41.TextFormatString = "{0:d}";
            // 
            // label42
            // 
            this.label42.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label42.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label42.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountTax1", "")});
            this.label42.Dpi = 254F;
            this.label42.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label42.Name = "label42";
            this.label42.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label42.SizeF = new System.Drawing.SizeF(207.6204F, 58.42F);
            this.label42.StylePriority.UseBorderColor = false;
            this.label42.StylePriority.UseBorders = false;
            this.label42.StylePriority.UseTextAlignment = false;
            this.label42.Text = "label6";
            this.label42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label42.TextFormatString = "{0:n2}";
            // 
            // label19
            // 
            this.label19.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label19.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (220)))), ((int) (((byte) (220)))), ((int) (((byte) (220)))));
            this.label19.Borders = ((DevExpress.XtraPrinting.BorderSide) ((((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top)
            | DevExpress.XtraPrinting.BorderSide.Right)
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.label19.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name", "")});
            this.label19.Dpi = 254F;
            this.label19.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label19.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label19.Name = "label19";
            this.label19.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label19.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label19.StylePriority.UseBackColor = false;
            this.label19.StylePriority.UseBorderColor = false;
            this.label19.StylePriority.UseBorders = false;
            this.label19.StylePriority.UseFont = false;
            this.label19.StylePriority.UseTextAlignment = false;
            this.label19.Text = "label17";
            this.label19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label19.TextFormatString = "Currency: {0}";
            // 
            // label20
            // 
            this.label20.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label20.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase", "")});
            this.label20.Dpi = 254F;
            this.label20.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label20.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label20.Name = "label20";
            this.label20.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label20.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label20.StylePriority.UseBackColor = false;
            this.label20.StylePriority.UseFont = false;
            this.label20.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label20.Summary = xrSummary1;
            this.label20.Text = "label17";
            this.label20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label20.TextFormatString = "{0:n2}";
            // 
            // label21
            // 
            this.label21.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label21.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount", "")});
            this.label21.Dpi = 254F;
            this.label21.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label21.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label21.Name = "label21";
            this.label21.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label21.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label21.StylePriority.UseBackColor = false;
            this.label21.StylePriority.UseFont = false;
            this.label21.StylePriority.UseTextAlignment = false;
            xrSummary2.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label21.Summary = xrSummary2;
            this.label21.Text = "label17";
            this.label21.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label21.TextFormatString = "{0:n2}";
            // 
            // label22
            // 
            this.label22.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label22.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name", "")});
            this.label22.Dpi = 254F;
            this.label22.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label22.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label22.Name = "label22";
            this.label22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label22.SizeF = new System.Drawing.SizeF(1603.375F, 63.55604F);
            this.label22.StylePriority.UseBackColor = false;
            this.label22.StylePriority.UseFont = false;
            this.label22.StylePriority.UseTextAlignment = false;
            this.label22.Text = "label17";
            this.label22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label22.TextFormatString = "Total by {0}:";
            // 
            // label23
            // 
            this.label23.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label23.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountTax1", "")});
            this.label23.Dpi = 254F;
            this.label23.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label23.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label23.Name = "label23";
            this.label23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label23.SizeF = new System.Drawing.SizeF(207.6204F, 63.55604F);
            this.label23.StylePriority.UseBackColor = false;
            this.label23.StylePriority.UseFont = false;
            this.label23.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label23.Summary = xrSummary3;
            this.label23.Text = "label17";
            this.label23.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label23.TextFormatString = "{0:n2}";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label6.Dpi = 254F;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label6.Multiline = true;
            this.label6.Name = "label6";
            this.label6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label6.SizeF = new System.Drawing.SizeF(2286.001F, 106.045F);
            this.label6.StylePriority.UseBackColor = false;
            this.label6.StylePriority.UseFont = false;
            this.label6.StylePriority.UseForeColor = false;
            this.label6.StylePriority.UseTextAlignment = false;
            this.label6.Text = "Incoming invoices";
            this.label6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label9.Dpi = 254F;
            this.label9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label9.LocationFloat = new DevExpress.Utils.PointFloat(254F, 137.5833F);
            this.label9.Multiline = true;
            this.label9.Name = "label9";
            this.label9.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label9.SizeF = new System.Drawing.SizeF(766.0464F, 101.9985F);
            this.label9.StylePriority.UseBackColor = false;
            this.label9.StylePriority.UseFont = false;
            this.label9.StylePriority.UseTextAlignment = false;
            this.label9.Text = "Party";
            this.label9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label13.Dpi = 254F;
            this.label13.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label13.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 137.5833F);
            this.label13.Multiline = true;
            this.label13.Name = "label13";
            this.label13.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label13.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label13.StylePriority.UseBackColor = false;
            this.label13.StylePriority.UseFont = false;
            this.label13.StylePriority.UseTextAlignment = false;
            this.label13.Text = "Amount";
            this.label13.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label14.Dpi = 254F;
            this.label14.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label14.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 137.5833F);
            this.label14.Multiline = true;
            this.label14.Name = "label14";
            this.label14.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label14.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label14.StylePriority.UseBackColor = false;
            this.label14.StylePriority.UseFont = false;
            this.label14.StylePriority.UseTextAlignment = false;
            this.label14.Text = "Amount (base cur.)";
            this.label14.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label17
            // 
            this.label17.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label17.Dpi = 254F;
            this.label17.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label17.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 137.5833F);
            this.label17.Multiline = true;
            this.label17.Name = "label17";
            this.label17.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label17.SizeF = new System.Drawing.SizeF(583.3292F, 101.9985F);
            this.label17.StylePriority.UseBackColor = false;
            this.label17.StylePriority.UseFont = false;
            this.label17.StylePriority.UseTextAlignment = false;
            this.label17.Text = "Notes";
            this.label17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label18
            // 
            this.label18.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label18.Dpi = 254F;
            this.label18.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label18.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 137.5833F);
            this.label18.Multiline = true;
            this.label18.Name = "label18";
            this.label18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label18.SizeF = new System.Drawing.SizeF(207.6204F, 101.9985F);
            this.label18.StylePriority.UseBackColor = false;
            this.label18.StylePriority.UseFont = false;
            this.label18.StylePriority.UseTextAlignment = false;
            this.label18.Text = "Tax";
            this.label18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label7.Dpi = 254F;
            this.label7.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label7.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 137.5833F);
            this.label7.Multiline = true;
            this.label7.Name = "label7";
            this.label7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label7.SizeF = new System.Drawing.SizeF(254F, 101.9985F);
            this.label7.StylePriority.UseBackColor = false;
            this.label7.StylePriority.UseFont = false;
            this.label7.StylePriority.UseTextAlignment = false;
            this.label7.Text = "Date";
            this.label7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (228)))), ((int) (((byte) (225)))));
            this.label24.Dpi = 254F;
            this.label24.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label24.LocationFloat = new DevExpress.Utils.PointFloat(0.0009420182F, 0F);
            this.label24.Name = "label24";
            this.label24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label24.SizeF = new System.Drawing.SizeF(2055.812F, 63.55604F);
            this.label24.StylePriority.UseBackColor = false;
            this.label24.StylePriority.UseFont = false;
            this.label24.StylePriority.UseTextAlignment = false;
            this.label24.Text = "Total:";
            this.label24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label24.TextFormatString = "Total by {0}:";
            // 
            // label25
            // 
            this.label25.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (228)))), ((int) (((byte) (225)))));
            this.label25.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase", "")});
            this.label25.Dpi = 254F;
            this.label25.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label25.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label25.Name = "label25";
            this.label25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label25.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label25.StylePriority.UseBackColor = false;
            this.label25.StylePriority.UseFont = false;
            this.label25.StylePriority.UseTextAlignment = false;
            xrSummary4.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.label25.Summary = xrSummary4;
            this.label25.Text = "label17";
            this.label25.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label25.TextFormatString = "{0:n2}";
            // 
            // InvoicesIn
            // 
            this.InvoicesIn.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.InvoicesIn.Name = "InvoicesIn";
            this.InvoicesIn.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.InvoiceIn";
            this.InvoicesIn.TopReturnedRecords = 0;
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label49,
            this.label50,
            this.label51,
            this.label52,
            this.label53,
            this.label54});
            this.Detail2.Dpi = 254F;
            this.Detail2.HeightF = 58.42F;
            this.Detail2.Name = "Detail2";
            this.Detail2.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label43});
            this.GroupHeader2.Dpi = 254F;
            this.GroupHeader2.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader2.HeightF = 68.8477F;
            this.GroupHeader2.Name = "GroupHeader2";
            // 
            // GroupFooter3
            // 
            this.GroupFooter3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label45,
            this.label46,
            this.label47,
            this.label44});
            this.GroupFooter3.Dpi = 254F;
            this.GroupFooter3.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter3.HeightF = 63.55604F;
            this.GroupFooter3.Name = "GroupFooter3";
            // 
            // GroupHeader8
            // 
            this.GroupHeader8.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label56,
            this.label57,
            this.label58,
            this.label59,
            this.label60,
            this.label61,
            this.label55});
            this.GroupHeader8.Dpi = 254F;
            this.GroupHeader8.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
            this.GroupHeader8.HeightF = 231.6443F;
            this.GroupHeader8.Level = 1;
            this.GroupHeader8.Name = "GroupHeader8";
            this.GroupHeader8.RepeatEveryPage = true;
            // 
            // GroupFooter15
            // 
            this.GroupFooter15.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label48,
            this.label62});
            this.GroupFooter15.Dpi = 254F;
            this.GroupFooter15.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter15.HeightF = 154.7813F;
            this.GroupFooter15.Level = 1;
            this.GroupFooter15.Name = "GroupFooter15";
            // 
            // label49
            // 
            this.label49.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label49.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label49.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes", "")});
            this.label49.Dpi = 254F;
            this.label49.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 0F);
            this.label49.Name = "label49";
            this.label49.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label49.SizeF = new System.Drawing.SizeF(583.3297F, 58.42F);
            this.label49.StylePriority.UseBorderColor = false;
            this.label49.StylePriority.UseBorders = false;
            this.label49.Text = "label13";
            // 
            // label50
            // 
            this.label50.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label50.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label50.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase", "")});
            this.label50.Dpi = 254F;
            this.label50.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label50.Name = "label50";
            this.label50.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label50.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label50.StylePriority.UseBorderColor = false;
            this.label50.StylePriority.UseBorders = false;
            this.label50.StylePriority.UseTextAlignment = false;
            this.label50.Text = "label9";
            this.label50.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label50.TextFormatString = "{0:n2}";
            // 
            // label51
            // 
            this.label51.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label51.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label51.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount", "")});
            this.label51.Dpi = 254F;
            this.label51.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label51.Name = "label51";
            this.label51.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label51.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label51.StylePriority.UseBorderColor = false;
            this.label51.StylePriority.UseBorders = false;
            this.label51.StylePriority.UseTextAlignment = false;
            this.label51.Text = "label6";
            this.label51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label51.TextFormatString = "{0:n2}";
            // 
            // label52
            // 
            this.label52.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label52.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label52.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Contractor.FullName", "")});
            this.label52.Dpi = 254F;
            this.label52.LocationFloat = new DevExpress.Utils.PointFloat(254F, 0F);
            this.label52.Name = "label52";
            this.label52.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label52.SizeF = new System.Drawing.SizeF(766.0464F, 58.42F);
            this.label52.StylePriority.UseBorderColor = false;
            this.label52.StylePriority.UseBorders = false;
            this.label52.Text = "label4";
            // 
            // label53
            // 
            this.label53.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label53.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label53.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date", "")});
            this.label53.Dpi = 254F;
            this.label53.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label53.Name = "label53";
            this.label53.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label53.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label53.StylePriority.UseBorderColor = false;
            this.label53.StylePriority.UseBorders = false;
            this.label53.Text = "label3";
            this.label53.TextFormatString = "{0:d}";
            // 
            // label54
            // 
            this.label54.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label54.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label54.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Charges", "")});
            this.label54.Dpi = 254F;
            this.label54.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label54.Name = "label54";
            this.label54.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label54.SizeF = new System.Drawing.SizeF(207.6204F, 58.42F);
            this.label54.StylePriority.UseBorderColor = false;
            this.label54.StylePriority.UseBorders = false;
            this.label54.StylePriority.UseTextAlignment = false;
            this.label54.Text = "label6";
            this.label54.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label54.TextFormatString = "{0:n2}";
            // 
            // label43
            // 
            this.label43.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label43.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (220)))), ((int) (((byte) (220)))), ((int) (((byte) (220)))));
            this.label43.Borders = ((DevExpress.XtraPrinting.BorderSide) ((((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top)
            | DevExpress.XtraPrinting.BorderSide.Right)
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.label43.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name", "")});
            this.label43.Dpi = 254F;
            this.label43.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label43.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label43.Name = "label43";
            this.label43.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label43.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label43.StylePriority.UseBackColor = false;
            this.label43.StylePriority.UseBorderColor = false;
            this.label43.StylePriority.UseBorders = false;
            this.label43.StylePriority.UseFont = false;
            this.label43.StylePriority.UseTextAlignment = false;
            this.label43.Text = "label17";
            this.label43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label43.TextFormatString = "Currency: {0}";
            // 
            // label45
            // 
            this.label45.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label45.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Charges", "")});
            this.label45.Dpi = 254F;
            this.label45.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label45.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label45.Name = "label45";
            this.label45.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label45.SizeF = new System.Drawing.SizeF(207.6204F, 63.55604F);
            this.label45.StylePriority.UseBackColor = false;
            this.label45.StylePriority.UseFont = false;
            this.label45.StylePriority.UseTextAlignment = false;
            xrSummary5.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label45.Summary = xrSummary5;
            this.label45.Text = "label17";
            this.label45.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label45.TextFormatString = "{0:n2}";
            // 
            // label46
            // 
            this.label46.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label46.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount", "")});
            this.label46.Dpi = 254F;
            this.label46.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label46.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label46.Name = "label46";
            this.label46.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label46.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label46.StylePriority.UseBackColor = false;
            this.label46.StylePriority.UseFont = false;
            this.label46.StylePriority.UseTextAlignment = false;
            xrSummary6.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label46.Summary = xrSummary6;
            this.label46.Text = "label17";
            this.label46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label46.TextFormatString = "{0:n2}";
            // 
            // label47
            // 
            this.label47.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label47.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase", "")});
            this.label47.Dpi = 254F;
            this.label47.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label47.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label47.Name = "label47";
            this.label47.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label47.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label47.StylePriority.UseBackColor = false;
            this.label47.StylePriority.UseFont = false;
            this.label47.StylePriority.UseTextAlignment = false;
            xrSummary7.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label47.Summary = xrSummary7;
            this.label47.Text = "label17";
            this.label47.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label47.TextFormatString = "{0:n2}";
            // 
            // label44
            // 
            this.label44.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (211)))), ((int) (((byte) (254)))), ((int) (((byte) (221)))));
            this.label44.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name", "")});
            this.label44.Dpi = 254F;
            this.label44.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label44.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label44.Name = "label44";
            this.label44.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label44.SizeF = new System.Drawing.SizeF(1603.375F, 63.55604F);
            this.label44.StylePriority.UseBackColor = false;
            this.label44.StylePriority.UseFont = false;
            this.label44.StylePriority.UseTextAlignment = false;
            this.label44.Text = "label17";
            this.label44.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label44.TextFormatString = "Total by {0}:";
            // 
            // label56
            // 
            this.label56.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label56.Dpi = 254F;
            this.label56.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label56.LocationFloat = new DevExpress.Utils.PointFloat(1848.191F, 129.6458F);
            this.label56.Multiline = true;
            this.label56.Name = "label56";
            this.label56.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label56.SizeF = new System.Drawing.SizeF(207.6204F, 101.9985F);
            this.label56.StylePriority.UseBackColor = false;
            this.label56.StylePriority.UseFont = false;
            this.label56.StylePriority.UseTextAlignment = false;
            this.label56.Text = "Included charges";
            this.label56.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label57
            // 
            this.label57.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label57.Dpi = 254F;
            this.label57.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label57.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 129.6458F);
            this.label57.Multiline = true;
            this.label57.Name = "label57";
            this.label57.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label57.SizeF = new System.Drawing.SizeF(583.3292F, 101.9985F);
            this.label57.StylePriority.UseBackColor = false;
            this.label57.StylePriority.UseFont = false;
            this.label57.StylePriority.UseTextAlignment = false;
            this.label57.Text = "Notes";
            this.label57.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label58
            // 
            this.label58.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (245)))), ((int) (((byte) (245)))), ((int) (((byte) (245)))));
            this.label58.Dpi = 254F;
            this.label58.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label58.LocationFloat = new DevExpress.Utils.PointFloat(2055.812F, 129.6458F);
            this.label58.Multiline = true;
            this.label58.Name = "label58";
            this.label58.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label58.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label58.StylePriority.UseBackColor = false;
            this.label58.StylePriority.UseFont = false;
            this.label58.StylePriority.UseTextAlignment = false;
            this.label58.Text = "Amount (base cur.)";
        }
        #endregion
    }
}
