/*
 * Lays out currency-grouped payment and assignment sections with group totals, date-range filters
 * and parameter-driven hiding rules.
 */
namespace NorneVio.Module.Reports.Custom_reports {
    public partial class Transactions : DevExpress.XtraReports.UI.XtraReport {
        /// <summary>
        /// Every property assignment must come before the closing EndInit calls.
        /// </summary>
        private void InitializeComponentPart5() {
            DevExpress.XtraReports.UI.XRSummary xrSummary9 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary10 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary11 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary12 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary13 = new DevExpress.XtraReports.UI.XRSummary();
            this.label133.StylePriority.UseBackColor = false;
            this.label133.StylePriority.UseFont = false;
            this.label133.StylePriority.UseTextAlignment = false;
            xrSummary9.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label133.Summary = xrSummary9;
            this.label133.Text = "label17";
            this.label133.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label133.TextFormatString = "{0:n2}";
            this.label120.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label120.Dpi = 254F;
            this.label120.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label120.LocationFloat = new DevExpress.Utils.PointFloat(0.0009689331F, 129.6458F);
            this.label120.Multiline = true;
            this.label120.Name = "label120";
            this.label120.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label120.SizeF = new System.Drawing.SizeF(206.375F, 101.9985F);
            this.label120.StylePriority.UseBackColor = false;
            this.label120.StylePriority.UseFont = false;
            this.label120.StylePriority.UseTextAlignment = false;
            this.label120.Text = "Date";
            this.label120.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label121.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label121.Dpi = 254F;
            this.label121.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label121.LocationFloat = new DevExpress.Utils.PointFloat(206.376F, 129.6459F);
            this.label121.Multiline = true;
            this.label121.Name = "label121";
            this.label121.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label121.SizeF = new System.Drawing.SizeF(670.7866F, 101.9985F);
            this.label121.StylePriority.UseBackColor = false;
            this.label121.StylePriority.UseFont = false;
            this.label121.StylePriority.UseTextAlignment = false;
            this.label121.Text = "Party";
            this.label121.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label122.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label122.Dpi = 254F;
            this.label122.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label122.LocationFloat = new DevExpress.Utils.PointFloat(1810.984F, 127.0013F);
            this.label122.Multiline = true;
            this.label122.Name = "label122";
            this.label122.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label122.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label122.StylePriority.UseBackColor = false;
            this.label122.StylePriority.UseFont = false;
            this.label122.StylePriority.UseTextAlignment = false;
            this.label122.Text = "Amount";
            this.label122.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label123.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label123.Dpi = 254F;
            this.label123.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label123.LocationFloat = new DevExpress.Utils.PointFloat(2055.801F, 129.6458F);
            this.label123.Multiline = true;
            this.label123.Name = "label123";
            this.label123.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label123.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label123.StylePriority.UseBackColor = false;
            this.label123.StylePriority.UseFont = false;
            this.label123.StylePriority.UseTextAlignment = false;
            this.label123.Text = "Amount (base cur.)";
            this.label123.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label124.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label124.Dpi = 254F;
            this.label124.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label124.LocationFloat = new DevExpress.Utils.PointFloat(877.1625F, 127.0013F);
            this.label124.Multiline = true;
            this.label124.Name = "label124";
            this.label124.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label124.SizeF = new System.Drawing.SizeF(933.8221F, 101.9985F);
            this.label124.StylePriority.UseBackColor = false;
            this.label124.StylePriority.UseFont = false;
            this.label124.StylePriority.UseTextAlignment = false;
            this.label124.Text = "Notes";
            this.label124.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label119.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label119.Dpi = 254F;
            this.label119.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label119.ForeColor = System.Drawing.Color.DimGray;
            this.label119.LocationFloat = new DevExpress.Utils.PointFloat(0.0009689331F, 0F);
            this.label119.Multiline = true;
            this.label119.Name = "label119";
            this.label119.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label119.SizeF = new System.Drawing.SizeF(2285.987F, 106.045F);
            this.label119.StylePriority.UseBackColor = false;
            this.label119.StylePriority.UseFont = false;
            this.label119.StylePriority.UseForeColor = false;
            this.label119.StylePriority.UseTextAlignment = false;
            this.label119.Text = "Translation assignments";
            this.label119.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label135.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label135.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label135.Dpi = 254F;
            this.label135.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label135.LocationFloat = new DevExpress.Utils.PointFloat(2055.801F, 0F);
            this.label135.Name = "label135";
            this.label135.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label135.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label135.StylePriority.UseBackColor = false;
            this.label135.StylePriority.UseFont = false;
            this.label135.StylePriority.UseTextAlignment = false;
            xrSummary10.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label135.Summary = xrSummary10;
            this.label135.Text = "label17";
            this.label135.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label135.TextFormatString = "{0:n2}";
            this.label134.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label134.Dpi = 254F;
            this.label134.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label134.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label134.Name = "label134";
            this.label134.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label134.SizeF = new System.Drawing.SizeF(2055.8F, 63.55604F);
            this.label134.StylePriority.UseBackColor = false;
            this.label134.StylePriority.UseFont = false;
            this.label134.StylePriority.UseTextAlignment = false;
            this.label134.Text = "Total:";
            this.label134.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label134.TextFormatString = "Total by {0}:";
            this.Assignments.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.Assignments.Name = "Assignments";
            this.Assignments.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.TranslationAssignment";
            this.Assignments.TopReturnedRecords = 0;
            this.Detail7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label144,
            this.label145,
            this.label146,
            this.label147,
            this.label148});
            this.Detail7.Dpi = 254F;
            this.Detail7.HeightF = 58.42F;
            this.Detail7.Name = "Detail7";
            this.Detail7.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader15.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label143});
            this.GroupHeader15.Dpi = 254F;
            this.GroupHeader15.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader15.HeightF = 68.8477F;
            this.GroupHeader15.Name = "GroupHeader15";
            this.GroupFooter9.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label137,
            this.label150,
            this.label151});
            this.GroupFooter9.Dpi = 254F;
            this.GroupFooter9.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter9.HeightF = 63.55605F;
            this.GroupFooter9.Name = "GroupFooter9";
            this.GroupHeader16.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label136,
            this.label138,
            this.label139,
            this.label140,
            this.label141,
            this.label142});
            this.GroupHeader16.Dpi = 254F;
            this.GroupHeader16.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
            this.GroupHeader16.HeightF = 231.6446F;
            this.GroupHeader16.KeepTogether = true;
            this.GroupHeader16.Level = 1;
            this.GroupHeader16.Name = "GroupHeader16";
            this.GroupHeader16.RepeatEveryPage = true;
            this.GroupFooter10.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label149,
            this.label152});
            this.GroupFooter10.Dpi = 254F;
            this.GroupFooter10.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter10.HeightF = 151.1066F;
            this.GroupFooter10.Level = 1;
            this.GroupFooter10.Name = "GroupFooter10";
            this.label144.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label144.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label144.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            this.label144.Dpi = 254F;
            this.label144.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label144.Name = "label144";
            this.label144.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label144.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label144.StylePriority.UseBorderColor = false;
            this.label144.StylePriority.UseBorders = false;
            this.label144.Text = "label3";
            this.label144.TextFormatString = "{0:d}";
            this.label145.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label145.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label145.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Customer.Name")});
            this.label145.Dpi = 254F;
            this.label145.LocationFloat = new DevExpress.Utils.PointFloat(254F, 0F);
            this.label145.Name = "label145";
            this.label145.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label145.SizeF = new System.Drawing.SizeF(906.0392F, 58.42F);
            this.label145.StylePriority.UseBorderColor = false;
            this.label145.StylePriority.UseBorders = false;
            this.label145.Text = "label4";
            this.label146.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label146.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label146.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label146.Dpi = 254F;
            this.label146.LocationFloat = new DevExpress.Utils.PointFloat(1810.997F, 0F);
            this.label146.Name = "label146";
            this.label146.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label146.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label146.StylePriority.UseBorderColor = false;
            this.label146.StylePriority.UseBorders = false;
            this.label146.StylePriority.UseTextAlignment = false;
            this.label146.Text = "label6";
            this.label146.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label146.TextFormatString = "{0:n2}";
            this.label147.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label147.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label147.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label147.Dpi = 254F;
            this.label147.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label147.Name = "label147";
            this.label147.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label147.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label147.StylePriority.UseBorderColor = false;
            this.label147.StylePriority.UseBorders = false;
            this.label147.StylePriority.UseTextAlignment = false;
            this.label147.Text = "label9";
            this.label147.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label147.TextFormatString = "{0:n2}";
            this.label148.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label148.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label148.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            this.label148.Dpi = 254F;
            this.label148.LocationFloat = new DevExpress.Utils.PointFloat(1160.039F, 0F);
            this.label148.Name = "label148";
            this.label148.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label148.SizeF = new System.Drawing.SizeF(650.9449F, 58.42F);
            this.label148.StylePriority.UseBorderColor = false;
            this.label148.StylePriority.UseBorders = false;
            this.label148.Text = "label13";
            this.label143.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label143.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.label143.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.label143.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label143.Dpi = 254F;
            this.label143.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label143.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label143.Name = "label143";
            this.label143.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label143.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label143.StylePriority.UseBackColor = false;
            this.label143.StylePriority.UseBorderColor = false;
            this.label143.StylePriority.UseBorders = false;
            this.label143.StylePriority.UseFont = false;
            this.label143.StylePriority.UseTextAlignment = false;
            this.label143.Text = "label17";
            this.label143.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label143.TextFormatString = "Currency: {0}";
            this.label137.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label137.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label137.Dpi = 254F;
            this.label137.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label137.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label137.Name = "label137";
            this.label137.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label137.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label137.StylePriority.UseBackColor = false;
            this.label137.StylePriority.UseFont = false;
            this.label137.StylePriority.UseTextAlignment = false;
            xrSummary11.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label137.Summary = xrSummary11;
            this.label137.Text = "label17";
            this.label137.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label137.TextFormatString = "{0:n2}";
            this.label150.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label150.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label150.Dpi = 254F;
            this.label150.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label150.LocationFloat = new DevExpress.Utils.PointFloat(1810.984F, 0F);
            this.label150.Name = "label150";
            this.label150.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label150.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label150.StylePriority.UseBackColor = false;
            this.label150.StylePriority.UseFont = false;
            this.label150.StylePriority.UseTextAlignment = false;
            xrSummary12.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label150.Summary = xrSummary12;
            this.label150.Text = "label17";
            this.label150.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label150.TextFormatString = "{0:n2}";
            this.label151.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label151.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label151.Dpi = 254F;
            this.label151.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label151.LocationFloat = new DevExpress.Utils.PointFloat(0.0004934382F, 0F);
            this.label151.Name = "label151";
            this.label151.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label151.SizeF = new System.Drawing.SizeF(1810.984F, 63.55605F);
            this.label151.StylePriority.UseBackColor = false;
            this.label151.StylePriority.UseFont = false;
            this.label151.StylePriority.UseTextAlignment = false;
            this.label151.Text = "label17";
            this.label151.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label151.TextFormatString = "Total by {0}:";
            this.label136.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label136.Dpi = 254F;
            this.label136.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label136.ForeColor = System.Drawing.Color.DimGray;
            this.label136.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label136.Multiline = true;
            this.label136.Name = "label136";
            this.label136.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label136.SizeF = new System.Drawing.SizeF(2286.001F, 106.045F);
            this.label136.StylePriority.UseBackColor = false;
            this.label136.StylePriority.UseFont = false;
            this.label136.StylePriority.UseForeColor = false;
            this.label136.StylePriority.UseTextAlignment = false;
            this.label136.Text = "Payments incoming";
            this.label136.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label138.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label138.Dpi = 254F;
            this.label138.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label138.LocationFloat = new DevExpress.Utils.PointFloat(1160.039F, 129.6461F);
            this.label138.Multiline = true;
            this.label138.Name = "label138";
            this.label138.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label138.SizeF = new System.Drawing.SizeF(650.9449F, 101.9985F);
            this.label138.StylePriority.UseBackColor = false;
            this.label138.StylePriority.UseFont = false;
            this.label138.StylePriority.UseTextAlignment = false;
            this.label138.Text = "Notes";
            this.label138.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label139.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label139.Dpi = 254F;
            this.label139.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label139.LocationFloat = new DevExpress.Utils.PointFloat(2055.81F, 129.6458F);
            this.label139.Multiline = true;
            this.label139.Name = "label139";
            this.label139.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label139.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label139.StylePriority.UseBackColor = false;
            this.label139.StylePriority.UseFont = false;
            this.label139.StylePriority.UseTextAlignment = false;
            this.label139.Text = "Amount (base cur.)";
            this.label139.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label140.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label140.Dpi = 254F;
            this.label140.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label140.LocationFloat = new DevExpress.Utils.PointFloat(1810.984F, 129.6458F);
            this.label140.Multiline = true;
            this.label140.Name = "label140";
            this.label140.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label140.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label140.StylePriority.UseBackColor = false;
            this.label140.StylePriority.UseFont = false;
            this.label140.StylePriority.UseTextAlignment = false;
            this.label140.Text = "Amount";
            this.label140.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label141.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label141.Dpi = 254F;
            this.label141.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label141.LocationFloat = new DevExpress.Utils.PointFloat(254.0005F, 129.6461F);
            this.label141.Multiline = true;
            this.label141.Name = "label141";
            this.label141.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label141.SizeF = new System.Drawing.SizeF(906.0386F, 101.9985F);
            this.label141.StylePriority.UseBackColor = false;
            this.label141.StylePriority.UseFont = false;
            this.label141.StylePriority.UseTextAlignment = false;
            this.label141.Text = "Party";
            this.label141.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label142.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label142.Dpi = 254F;
            this.label142.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label142.LocationFloat = new DevExpress.Utils.PointFloat(0F, 129.6458F);
            this.label142.Multiline = true;
            this.label142.Name = "label142";
            this.label142.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label142.SizeF = new System.Drawing.SizeF(254F, 101.9985F);
            this.label142.StylePriority.UseBackColor = false;
            this.label142.StylePriority.UseFont = false;
            this.label142.StylePriority.UseTextAlignment = false;
            this.label142.Text = "Date";
            this.label142.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.label149.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label149.Dpi = 254F;
            this.label149.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label149.LocationFloat = new DevExpress.Utils.PointFloat(0.0004882813F, 0F);
            this.label149.Name = "label149";
            this.label149.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label149.SizeF = new System.Drawing.SizeF(2055.812F, 63.55604F);
            this.label149.StylePriority.UseBackColor = false;
            this.label149.StylePriority.UseFont = false;
            this.label149.StylePriority.UseTextAlignment = false;
            this.label149.Text = "Total:";
            this.label149.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label149.TextFormatString = "Total by {0}:";
            this.label152.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label152.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label152.Dpi = 254F;
            this.label152.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label152.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label152.Name = "label152";
            this.label152.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label152.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label152.StylePriority.UseBackColor = false;
            this.label152.StylePriority.UseFont = false;
            this.label152.StylePriority.UseTextAlignment = false;
            xrSummary13.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label152.Summary = xrSummary13;
            this.label152.Text = "label17";
            this.label152.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label152.TextFormatString = "{0:n2}";
            this.PaymentsIn.CriteriaString = "[Date] >= ?DateStart And [Date] <= ?DateEnd";
            this.PaymentsIn.Name = "PaymentsIn";
            this.PaymentsIn.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.Payment";
            this.PaymentsIn.TopReturnedRecords = 0;
            this.expenseCatNull.Condition = "IsNull([ExpenseIncomeType].[Category])";
            this.expenseCatNull.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.expenseCatNull.Name = "expenseCatNull";
            this.ruleAssignments.Condition = "[Parameters].[ShowAssignments] = false";
            this.ruleAssignments.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleAssignments.Name = "ruleAssignments";
            this.ruleJobs.Condition = "[Parameters].[ShowJobs] = false";
            this.ruleJobs.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleJobs.Name = "ruleJobs";
            this.ruleExpense.Condition = "[Parameters].[ShowExpenseOther] = false";
            this.ruleExpense.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleExpense.Name = "ruleExpense";
            this.ruleIncome.Condition = "[Parameters].[ShowIncomeOther] = false";
            this.ruleIncome.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleIncome.Name = "ruleIncome";
            this.ruleInvoices.Condition = "[Parameters].[ShowInvoices] = false";
            this.ruleInvoices.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleInvoices.Name = "ruleInvoices";
            this.ruleInvoicesIn.Condition = "[Parameters].[ShowInvoicesIn] = false";
            this.ruleInvoicesIn.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleInvoicesIn.Name = "ruleInvoicesIn";
            this.rulePayments.Condition = "[Parameters].[ShowPayments] = false";
            this.rulePayments.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.rulePayments.Name = "rulePayments";
            this.rulePaymentsOut.Condition = "[Parameters].[ShowPaymentsOut] = false";
            this.rulePaymentsOut.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.rulePaymentsOut.Name = "rulePaymentsOut";
            this.DateStart.Description = "Start date";
            this.DateStart.Name = "DateStart";
            this.DateStart.Type = typeof(System.DateTime);
            this.DateStart.ValueInfo = "2018-01-01";
            this.DateEnd.Description = "End date";
            this.DateEnd.Name = "DateEnd";
            this.DateEnd.Type = typeof(System.DateTime);
            this.DateEnd.ValueInfo = "2018-12-31";
            this.ShowJobs.Description = "Jobs";
            this.ShowJobs.Name = "ShowJobs";
            this.ShowJobs.Type = typeof(bool);
            this.ShowJobs.ValueInfo = "True";
            this.ShowInvoices.Description = "Invoices";
            this.ShowInvoices.Name = "ShowInvoices";
            this.ShowInvoices.Type = typeof(bool);
            this.ShowInvoices.ValueInfo = "True";
            this.ShowPayments.Description = "Payments";
            this.ShowPayments.Name = "ShowPayments";
            this.ShowPayments.Type = typeof(bool);
            this.ShowPayments.ValueInfo = "True";
            this.ShowIncomeOther.Description = "Other income";
            this.ShowIncomeOther.Name = "ShowIncomeOther";
            this.ShowIncomeOther.Type = typeof(bool);
            this.ShowIncomeOther.ValueInfo = "True";
            this.ShowAssignments.Description = "Assignments";
            this.ShowAssignments.Name = "ShowAssignments";
            this.ShowAssignments.Type = typeof(bool);
            this.ShowAssignments.ValueInfo = "True";
            this.ShowInvoicesIn.Description = "Invoices in";
            this.ShowInvoicesIn.Name = "ShowInvoicesIn";
            this.ShowInvoicesIn.Type = typeof(bool);
            this.ShowInvoicesIn.ValueInfo = "True";
            this.ShowPaymentsOut.Description = "Payments out";
            this.ShowPaymentsOut.Name = "ShowPaymentsOut";
            this.ShowPaymentsOut.Type = typeof(bool);
            this.ShowPaymentsOut.ValueInfo = "True";
            this.ShowExpenseOther.Description = "Expense (other)";
            this.ShowExpenseOther.Name = "ShowExpenseOther";
            this.ShowExpenseOther.Type = typeof(bool);
            this.ShowExpenseOther.ValueInfo = "True";
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.topMarginBand1,
            this.detailBand1,
            this.bottomMarginBand1,
            this.ReportHeader,
            this.DetailReportInvoices,
            this.DetailReportInvoicesIn,
            this.DetailReportPaymentsOut,
            this.DetailReportIncomeOther,
            this.DetailReportExpenseOther,
            this.DetailReportJobs,
            this.DetailReportAssignments,
            this.DetailReportPaymentsIn});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.Invoices,
            this.InvoicesIn,
            this.PaymentsOut,
            this.IncomeOther,
            this.ExpenseOther,
            this.Jobs,
            this.Assignments,
            this.PaymentsIn});
            this.DisplayName = "Transactions";
            this.Dpi = 254F;
            this.Extensions.Add("DataSerializationExtension", "XtraReport");
            this.Extensions.Add("DataEditorExtension", "XtraReport");
            this.Extensions.Add("ParameterEditorExtension", "XtraReport");
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.FormattingRuleSheet.AddRange(new DevExpress.XtraReports.UI.FormattingRule[] {
            this.expenseCatNull,
            this.ruleAssignments,
            this.ruleJobs,
            this.ruleExpense,
            this.ruleIncome,
            this.ruleInvoices,
            this.ruleInvoicesIn,
            this.rulePayments,
            this.rulePaymentsOut});
            this.Landscape = true;
            this.Margins = new System.Drawing.Printing.Margins(254, 254, 116, 254);
            this.PageHeight = 2159;
            this.PageWidth = 2794;
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.DateStart,
            this.DateEnd,
            this.ShowJobs,
            this.ShowInvoices,
            this.ShowPayments,
            this.ShowIncomeOther,
            this.ShowAssignments,
            this.ShowInvoicesIn,
            this.ShowPaymentsOut,
            this.ShowExpenseOther});
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this.Invoices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PaymentsOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IncomeOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpenseOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Jobs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Assignments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PaymentsIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
