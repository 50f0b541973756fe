/*
 * Continues the layout with the last ExpenseOther labels and data source, the translation-job
 * section and the Assignments bands with most of their labels: rows within DateStart–DateEnd,
 * sorted by date, grouped by currency name with subtotals.
 */
using DevExpress.XtraReports.UI;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.Parameters;
using DevExpress.ExpressApp;
using DevExpress.Data;
using DevExpress.ExpressApp.Xpo;
using System.Collections.Generic;

namespace NorneVio.Module.Reports.Custom_reports
{
    public partial class Transactions : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Only base-currency amounts get report-wide totals; amounts in the original currency are
        /// summed per currency group only.
        /// </summary>
        private void InitializeComponentPart4()
        {
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary2 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary3 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary4 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary5 = new DevExpress.XtraReports.UI.XRSummary();
            // 
            // label82
            // 
            this.label82.Dpi = 254F;
            this.label82.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label82.LocationFloat = new DevExpress.Utils.PointFloat(254.0005F, 129.6458F);
            this.label82.Multiline = true;
            this.label82.Name = "label82";
            this.label82.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label82.SizeF = new System.Drawing.SizeF(766.0435F, 101.9985F);
            this.label82.StylePriority.UseBackColor = false;
            this.label82.StylePriority.UseFont = false;
            this.label82.StylePriority.UseTextAlignment = false;
            this.label82.Text = "Party";
            this.label82.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label83
            // 
            this.label83.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label83.Dpi = 254F;
            this.label83.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label83.LocationFloat = new DevExpress.Utils.PointFloat(1603.374F, 129.6458F);
            this.label83.Multiline = true;
            this.label83.Name = "label83";
            this.label83.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label83.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label83.StylePriority.UseBackColor = false;
            this.label83.StylePriority.UseFont = false;
            this.label83.StylePriority.UseTextAlignment = false;
            this.label83.Text = "Amount";
            this.label83.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label84
            // 
            this.label84.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label84.Dpi = 254F;
            this.label84.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label84.LocationFloat = new DevExpress.Utils.PointFloat(2055.81F, 129.6458F);
            this.label84.Multiline = true;
            this.label84.Name = "label84";
            this.label84.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label84.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label84.StylePriority.UseBackColor = false;
            this.label84.StylePriority.UseFont = false;
            this.label84.StylePriority.UseTextAlignment = false;
            this.label84.Text = "Amount (base cur.)";
            this.label84.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label85
            // 
            this.label85.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label85.Dpi = 254F;
            this.label85.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label85.LocationFloat = new DevExpress.Utils.PointFloat(1020.044F, 129.6458F);
            this.label85.Multiline = true;
            this.label85.Name = "label85";
            this.label85.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label85.SizeF = new System.Drawing.SizeF(583.3292F, 101.9985F);
            this.label85.StylePriority.UseBackColor = false;
            this.label85.StylePriority.UseFont = false;
            this.label85.StylePriority.UseTextAlignment = false;
            this.label85.Text = "Notes";
            this.label85.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label92
            // 
            this.label92.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label92.Dpi = 254F;
            this.label92.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label92.LocationFloat = new DevExpress.Utils.PointFloat(1848.19F, 129.6458F);
            this.label92.Multiline = true;
            this.label92.Name = "label92";
            this.label92.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label92.SizeF = new System.Drawing.SizeF(207.6204F, 101.9985F);
            this.label92.StylePriority.UseBackColor = false;
            this.label92.StylePriority.UseFont = false;
            this.label92.StylePriority.UseTextAlignment = false;
            this.label92.Text = "Tax amount";
            this.label92.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label80
            // 
            this.label80.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label80.Dpi = 254F;
            this.label80.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label80.ForeColor = System.Drawing.Color.DimGray;
            this.label80.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label80.Multiline = true;
            this.label80.Name = "label80";
            this.label80.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label80.SizeF = new System.Drawing.SizeF(2286.001F, 106.045F);
            this.label80.StylePriority.UseBackColor = false;
            this.label80.StylePriority.UseFont = false;
            this.label80.StylePriority.UseForeColor = false;
            this.label80.StylePriority.UseTextAlignment = false;
            this.label80.Text = "Other expense";
            this.label80.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label99
            // 
            this.label99.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label99.Dpi = 254F;
            this.label99.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label99.LocationFloat = new DevExpress.Utils.PointFloat(0.0009420182F, 0F);
            this.label99.Name = "label99";
            this.label99.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label99.SizeF = new System.Drawing.SizeF(2055.812F, 63.55604F);
            this.label99.StylePriority.UseBackColor = false;
            this.label99.StylePriority.UseFont = false;
            this.label99.StylePriority.UseTextAlignment = false;
            this.label99.Text = "Total:";
            this.label99.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label99.TextFormatString = "Total by {0}:";
            // 
            // label98
            // 
            this.label98.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label98.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label98.Dpi = 254F;
            this.label98.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label98.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label98.Name = "label98";
            this.label98.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label98.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label98.StylePriority.UseBackColor = false;
            this.label98.StylePriority.UseFont = false;
            this.label98.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.label98.Summary = xrSummary1;
            this.label98.Text = "label17";
            this.label98.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label98.TextFormatString = "{0:n2}";
            // 
            // ExpenseOther
            // 
            this.ExpenseOther.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.ExpenseOther.Name = "ExpenseOther";
            this.ExpenseOther.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.Expense";
            this.ExpenseOther.TopReturnedRecords = 0;
            // 
            // Detail5
            // 
            this.Detail5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label113,
            this.label108,
            this.label109,
            this.label110,
            this.label111,
            this.label112});
            this.Detail5.Dpi = 254F;
            this.Detail5.HeightF = 58.42F;
            this.Detail5.Name = "Detail5";
            this.Detail5.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader11
            // 
            this.GroupHeader11.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label107});
            this.GroupHeader11.Dpi = 254F;
            this.GroupHeader11.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader11.HeightF = 68.8477F;
            this.GroupHeader11.Name = "GroupHeader11";
            // 
            // GroupFooter7
            // 
            this.GroupFooter7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label114,
            this.label116,
            this.label117});
            this.GroupFooter7.Dpi = 254F;
            this.GroupFooter7.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter7.HeightF = 63.55604F;
            this.GroupFooter7.Name = "GroupFooter7";
            // 
            // GroupHeader14
            // 
            this.GroupHeader14.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label101,
            this.label102,
            this.label103,
            this.label104,
            this.label105,
            this.label106,
            this.label100});
            this.GroupHeader14.Dpi = 254F;
            this.GroupHeader14.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WholePage;
            this.GroupHeader14.HeightF = 254F;
            this.GroupHeader14.KeepTogether = true;
            this.GroupHeader14.Level = 1;
            this.GroupHeader14.Name = "GroupHeader14";
            this.GroupHeader14.RepeatEveryPage = true;
            // 
            // GroupFooter11
            // 
            this.GroupFooter11.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label118,
            this.label115});
            this.GroupFooter11.Dpi = 254F;
            this.GroupFooter11.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter11.HeightF = 134.9375F;
            this.GroupFooter11.Level = 1;
            this.GroupFooter11.Name = "GroupFooter11";
            // 
            // label113
            // 
            this.label113.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label113.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label113.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "ProjectName")});
            this.label113.Dpi = 254F;
            this.label113.LocationFloat = new DevExpress.Utils.PointFloat(665.5048F, 0F);
            this.label113.Name = "label113";
            this.label113.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label113.SizeF = new System.Drawing.SizeF(572.7429F, 58.42F);
            this.label113.StylePriority.UseBorderColor = false;
            this.label113.StylePriority.UseBorders = false;
            this.label113.Text = "label13";
            // 
            // label108
            // 
            this.label108.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label108.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label108.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            this.label108.Dpi = 254F;
            this.label108.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label108.Name = "label108";
            this.label108.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label108.SizeF = new System.Drawing.SizeF(206.375F, 58.42F);
            this.label108.StylePriority.UseBorderColor = false;
            this.label108.StylePriority.UseBorders = false;
            this.label108.Text = "label3";
            this.label108.TextFormatString = "{0:d}";
            // 
            // label109
            // 
            this.label109.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label109.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label109.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Customer.Name")});
            this.label109.Dpi = 254F;
            this.label109.LocationFloat = new DevExpress.Utils.PointFloat(206.375F, 0F);
            this.label109.Name = "label109";
            this.label109.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label109.SizeF = new System.Drawing.SizeF(448.5435F, 58.42F);
            this.label109.StylePriority.UseBorderColor = false;
            this.label109.StylePriority.UseBorders = false;
            this.label109.Text = "label4";
            // 
            // label110
            // 
            this.label110.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label110.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label110.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label110.Dpi = 254F;
            this.label110.LocationFloat = new DevExpress.Utils.PointFloat(1810.99F, 0F);
            this.label110.Name = "label110";
            this.label110.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label110.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label110.StylePriority.UseBorderColor = false;
            this.label110.StylePriority.UseBorders = false;
            this.label110.StylePriority.UseTextAlignment = false;
            this.label110.Text = "label6";
            this.label110.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label110.TextFormatString = "{0:n2}";
            // 
            // label111
            // 
            this.label111.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label111.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label111.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label111.Dpi = 254F;
            this.label111.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label111.Name = "label111";
            this.label111.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label111.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label111.StylePriority.UseBorderColor = false;
            this.label111.StylePriority.UseBorders = false;
            this.label111.StylePriority.UseTextAlignment = false;
            this.label111.Text = "label9";
            this.label111.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label111.TextFormatString = "{0:n2}";
            // 
            // label112
            // 
            this.label112.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label112.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label112.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            this.label112.Dpi = 254F;
            this.label112.LocationFloat = new DevExpress.Utils.PointFloat(1238.248F, 0F);
            this.label112.Name = "label112";
            this.label112.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label112.SizeF = new System.Drawing.SizeF(572.7358F, 58.42F);
            this.label112.StylePriority.UseBorderColor = false;
            this.label112.StylePriority.UseBorders = false;
            this.label112.Text = "label13";
            // 
            // label107
            // 
            this.label107.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label107.BorderColor = System.Drawing.Color.Gainsboro;
            this.label107.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.label107.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label107.Dpi = 254F;
            this.label107.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label107.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label107.Name = "label107";
            this.label107.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label107.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label107.StylePriority.UseBackColor = false;
            this.label107.StylePriority.UseBorderColor = false;
            this.label107.StylePriority.UseBorders = false;
            this.label107.StylePriority.UseFont = false;
            this.label107.StylePriority.UseTextAlignment = false;
            this.label107.Text = "label17";
            this.label107.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label107.TextFormatString = "Currency: {0}";
            // 
            // label114
            // 
            this.label114.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label114.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label114.Dpi = 254F;
            this.label114.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label114.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label114.Name = "label114";
            this.label114.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label114.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label114.StylePriority.UseBackColor = false;
            this.label114.StylePriority.UseFont = false;
            this.label114.StylePriority.UseTextAlignment = false;
            xrSummary2.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label114.Summary = xrSummary2;
            this.label114.Text = "label17";
            this.label114.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label114.TextFormatString = "{0:n2}";
            // 
            // label116
            // 
            this.label116.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label116.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label116.Dpi = 254F;
            this.label116.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label116.LocationFloat = new DevExpress.Utils.PointFloat(1810.997F, 0F);
            this.label116.Name = "label116";
            this.label116.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label116.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label116.StylePriority.UseBackColor = false;
            this.label116.StylePriority.UseFont = false;
            this.label116.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label116.Summary = xrSummary3;
            this.label116.Text = "label17";
            this.label116.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label116.TextFormatString = "{0:n2}";
            // 
            // label117
            // 
            this.label117.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label117.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label117.Dpi = 254F;
            this.label117.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label117.LocationFloat = new DevExpress.Utils.PointFloat(0.0004844666F, 0F);
            this.label117.Name = "label117";
            this.label117.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label117.SizeF = new System.Drawing.SizeF(1810.99F, 63.55604F);
            this.label117.StylePriority.UseBackColor = false;
            this.label117.StylePriority.UseFont = false;
            this.label117.StylePriority.UseTextAlignment = false;
            this.label117.Text = "label17";
            this.label117.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label117.TextFormatString = "Total by {0}:";
            // 
            // label101
            // 
            this.label101.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label101.Dpi = 254F;
            this.label101.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label101.LocationFloat = new DevExpress.Utils.PointFloat(654.9195F, 129.6459F);
            this.label101.Multiline = true;
            this.label101.Name = "label101";
            this.label101.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label101.SizeF = new System.Drawing.SizeF(583.3292F, 101.9985F);
            this.label101.StylePriority.UseBackColor = false;
            this.label101.StylePriority.UseFont = false;
            this.label101.StylePriority.UseTextAlignment = false;
            this.label101.Text = "Job name";
            this.label101.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label102
            // 
            this.label102.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label102.Dpi = 254F;
            this.label102.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label102.LocationFloat = new DevExpress.Utils.PointFloat(1238.249F, 127.0016F);
            this.label102.Multiline = true;
            this.label102.Name = "label102";
            this.label102.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label102.SizeF = new System.Drawing.SizeF(572.7349F, 101.9985F);
            this.label102.StylePriority.UseBackColor = false;
            this.label102.StylePriority.UseFont = false;
            this.label102.StylePriority.UseTextAlignment = false;
            this.label102.Text = "Notes";
            this.label102.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label103
            // 
            this.label103.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label103.Dpi = 254F;
            this.label103.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label103.LocationFloat = new DevExpress.Utils.PointFloat(2055.808F, 129.6459F);
            this.label103.Multiline = true;
            this.label103.Name = "label103";
            this.label103.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label103.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label103.StylePriority.UseBackColor = false;
            this.label103.StylePriority.UseFont = false;
            this.label103.StylePriority.UseTextAlignment = false;
            this.label103.Text = "Amount (base cur.)";
            this.label103.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label104
            // 
            this.label104.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label104.Dpi = 254F;
            this.label104.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label104.LocationFloat = new DevExpress.Utils.PointFloat(1810.991F, 127.0016F);
            this.label104.Multiline = true;
            this.label104.Name = "label104";
            this.label104.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label104.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label104.StylePriority.UseBackColor = false;
            this.label104.StylePriority.UseFont = false;
            this.label104.StylePriority.UseTextAlignment = false;
            this.label104.Text = "Amount";
            this.label104.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label105
            // 
            this.label105.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label105.Dpi = 254F;
            this.label105.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label105.LocationFloat = new DevExpress.Utils.PointFloat(206.376F, 129.6459F);
            this.label105.Multiline = true;
            this.label105.Name = "label105";
            this.label105.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label105.SizeF = new System.Drawing.SizeF(448.5435F, 101.9985F);
            this.label105.StylePriority.UseBackColor = false;
            this.label105.StylePriority.UseFont = false;
            this.label105.StylePriority.UseTextAlignment = false;
            this.label105.Text = "Party";
            this.label105.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label106
            // 
            this.label106.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label106.Dpi = 254F;
            this.label106.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label106.LocationFloat = new DevExpress.Utils.PointFloat(0.0009756618F, 129.6459F);
            this.label106.Multiline = true;
            this.label106.Name = "label106";
            this.label106.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label106.SizeF = new System.Drawing.SizeF(206.375F, 101.9985F);
            this.label106.StylePriority.UseBackColor = false;
            this.label106.StylePriority.UseFont = false;
            this.label106.StylePriority.UseTextAlignment = false;
            this.label106.Text = "Date";
            this.label106.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label100
            // 
            this.label100.BackColor = System.Drawing.Color.WhiteSmoke;
            this.label100.Dpi = 254F;
            this.label100.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label100.ForeColor = System.Drawing.Color.DimGray;
            this.label100.LocationFloat = new DevExpress.Utils.PointFloat(0.0009420182F, 0F);
            this.label100.Multiline = true;
            this.label100.Name = "label100";
            this.label100.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label100.SizeF = new System.Drawing.SizeF(2286F, 106.045F);
            this.label100.StylePriority.UseBackColor = false;
            this.label100.StylePriority.UseFont = false;
            this.label100.StylePriority.UseForeColor = false;
            this.label100.StylePriority.UseTextAlignment = false;
            this.label100.Text = "Translation jobs";
            this.label100.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label118
            // 
            this.label118.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label118.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label118.Dpi = 254F;
            this.label118.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label118.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label118.Name = "label118";
            this.label118.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label118.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label118.StylePriority.UseBackColor = false;
            this.label118.StylePriority.UseFont = false;
            this.label118.StylePriority.UseTextAlignment = false;
            xrSummary4.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            this.label118.Summary = xrSummary4;
            this.label118.Text = "label17";
            this.label118.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label118.TextFormatString = "{0:n2}";
            // 
            // label115
            // 
            this.label115.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label115.Dpi = 254F;
            this.label115.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label115.LocationFloat = new DevExpress.Utils.PointFloat(0.0005046526F, 0F);
            this.label115.Name = "label115";
            this.label115.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label115.SizeF = new System.Drawing.SizeF(2055.812F, 63.55604F);
            this.label115.StylePriority.UseBackColor = false;
            this.label115.StylePriority.UseFont = false;
            this.label115.StylePriority.UseTextAlignment = false;
            this.label115.Text = "Total:";
            this.label115.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label115.TextFormatString = "Total by {0}:";
            // 
            // Jobs
            // 
            this.Jobs.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.Jobs.Name = "Jobs";
            this.Jobs.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.TranslationJob";
            this.Jobs.TopReturnedRecords = 0;
            // 
            // Detail6
            // 
            this.Detail6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label126,
            this.label127,
            this.label128,
            this.label129,
            this.label130});
            this.Detail6.Dpi = 254F;
            this.Detail6.HeightF = 58.42F;
            this.Detail6.Name = "Detail6";
            this.Detail6.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader12
            // 
            this.GroupHeader12.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label125});
            this.GroupHeader12.Dpi = 254F;
            this.GroupHeader12.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader12.HeightF = 68.8477F;
            this.GroupHeader12.Name = "GroupHeader12";
            // 
            // GroupFooter8
            // 
            this.GroupFooter8.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label131,
            this.label132,
            this.label133});
            this.GroupFooter8.Dpi = 254F;
            this.GroupFooter8.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter8.HeightF = 63.55604F;
            this.GroupFooter8.Name = "GroupFooter8";
            // 
            // GroupHeader13
            // 
            this.GroupHeader13.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label120,
            this.label121,
            this.label122,
            this.label123,
            this.label124,
            this.label119});
            this.GroupHeader13.Dpi = 254F;
            this.GroupHeader13.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
            this.GroupHeader13.HeightF = 254F;
            this.GroupHeader13.Level = 1;
            this.GroupHeader13.Name = "GroupHeader13";
            this.GroupHeader13.RepeatEveryPage = true;
            // 
            // GroupFooter13
            // 
            this.GroupFooter13.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label135,
            this.label134});
            this.GroupFooter13.Dpi = 254F;
            this.GroupFooter13.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter13.HeightF = 126.1181F;
            this.GroupFooter13.Level = 1;
            this.GroupFooter13.Name = "GroupFooter13";
            // 
            // label126
            // 
            this.label126.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label126.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label126.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            this.label126.Dpi = 254F;
            this.label126.LocationFloat = new DevExpress.Utils.PointFloat(877.1685F, 0F);
            this.label126.Name = "label126";
            this.label126.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label126.SizeF = new System.Drawing.SizeF(933.8221F, 58.42F);
            this.label126.StylePriority.UseBorderColor = false;
            this.label126.StylePriority.UseBorders = false;
            this.label126.Text = "label13";
            // 
            // label127
            // 
            this.label127.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label127.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label127.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label127.Dpi = 254F;
            this.label127.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label127.Name = "label127";
            this.label127.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label127.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label127.StylePriority.UseBorderColor = false;
            this.label127.StylePriority.UseBorders = false;
            this.label127.StylePriority.UseTextAlignment = false;
            this.label127.Text = "label9";
            this.label127.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label127.TextFormatString = "{0:n2}";
            // 
            // label128
            // 
            this.label128.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label128.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label128.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label128.Dpi = 254F;
            this.label128.LocationFloat = new DevExpress.Utils.PointFloat(1810.99F, 0F);
            this.label128.Name = "label128";
            this.label128.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label128.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label128.StylePriority.UseBorderColor = false;
            this.label128.StylePriority.UseBorders = false;
            this.label128.StylePriority.UseTextAlignment = false;
            this.label128.Text = "label6";
            this.label128.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label128.TextFormatString = "{0:n2}";
            // 
            // label129
            // 
            this.label129.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label129.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label129.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Contractor.FullName")});
            this.label129.Dpi = 254F;
            this.label129.LocationFloat = new DevExpress.Utils.PointFloat(206.375F, 0F);
            this.label129.Name = "label129";
            this.label129.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label129.SizeF = new System.Drawing.SizeF(670.7935F, 58.42F);
            this.label129.StylePriority.UseBorderColor = false;
            this.label129.StylePriority.UseBorders = false;
            this.label129.Text = "label4";
            // 
            // label130
            // 
            this.label130.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.label130.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label130.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            this.label130.Dpi = 254F;
            this.label130.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label130.Name = "label130";
            this.label130.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label130.SizeF = new System.Drawing.SizeF(206.375F, 58.42F);
            this.label130.StylePriority.UseBorderColor = false;
            this.label130.StylePriority.UseBorders = false;
            this.label130.Text = "label3";
            this.label130.TextFormatString = "{0:d}";
            // 
            // label125
            // 
            this.label125.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label125.BorderColor = System.Drawing.Color.Gainsboro;
            this.label125.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.label125.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label125.Dpi = 254F;
            this.label125.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label125.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label125.Name = "label125";
            this.label125.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label125.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label125.StylePriority.UseBackColor = false;
            this.label125.StylePriority.UseBorderColor = false;
            this.label125.StylePriority.UseBorders = false;
            this.label125.StylePriority.UseFont = false;
            this.label125.StylePriority.UseTextAlignment = false;
            this.label125.Text = "label17";
            this.label125.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label125.TextFormatString = "Currency: {0}";
            // 
            // label131
            // 
            this.label131.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label131.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label131.Dpi = 254F;
            this.label131.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label131.LocationFloat = new DevExpress.Utils.PointFloat(0.0004844666F, 0F);
            this.label131.Name = "label131";
            this.label131.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label131.SizeF = new System.Drawing.SizeF(1810.99F, 63.55604F);
            this.label131.StylePriority.UseBackColor = false;
            this.label131.StylePriority.UseFont = false;
            this.label131.StylePriority.UseTextAlignment = false;
            this.label131.Text = "label17";
            this.label131.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label131.TextFormatString = "Total by {0}:";
            // 
            // label132
            // 
            this.label132.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label132.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label132.Dpi = 254F;
            this.label132.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label132.LocationFloat = new DevExpress.Utils.PointFloat(1810.997F, 0F);
            this.label132.Name = "label132";
            this.label132.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label132.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label132.StylePriority.UseBackColor = false;
            this.label132.StylePriority.UseFont = false;
            this.label132.StylePriority.UseTextAlignment = false;
            xrSummary5.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label132.Summary = xrSummary5;
            this.label132.Text = "label17";
            this.label132.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label132.TextFormatString = "{0:n2}";
            // 
            // label133
            // 
            this.label133.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label133.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label133.Dpi = 254F;
            this.label133.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label133.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label133.Name = "label133";
            this.label133.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label133.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
        }

    }
}
