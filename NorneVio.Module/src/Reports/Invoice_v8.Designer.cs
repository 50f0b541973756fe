namespace NorneVio.Module.Reports {
    
    
    #region Designer generated code
    public class Invoice_v8 : DevExpress.XtraReports.UI.XtraReport {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraReports.UI.DetailBand Detail;
    
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
    
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
    
        private DevExpress.XtraReports.UI.XRPictureBox vendorLogo;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
    
        private DevExpress.XtraReports.UI.XRControlStyle baseControlStyle;
    
        private DevExpress.Persistent.Base.ReportsV2.CollectionDataSource Invoice;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
    
        private DevExpress.XtraReports.UI.DetailReportBand InvoiceRows;
    
        private DevExpress.XtraReports.UI.DetailBand InvoiceRow;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleEmptyJob;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleTaxDiscount;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel14;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleTax1;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleTax2;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleDiscount;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel12;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleNotes;
    
        private DevExpress.XtraReports.UI.CalculatedField CurSymbol;
    
        private DevExpress.XtraReports.UI.DetailReportBand PaymentMethods;
    
        private DevExpress.XtraReports.UI.DetailBand PaymentMethod;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
    
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleNoPaymentMethods;
    
        private DevExpress.XtraReports.UI.XRLine xrLine1;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel32;
    
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
    
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel33;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel34;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel35;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel36;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel37;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel41;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel40;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleTaskNotes;
    
        private DevExpress.XtraReports.UI.SubBand SubBand2;
    
        private DevExpress.XtraReports.UI.SubBand SubBand1;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel43;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel44;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel45;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel46;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel47;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel48;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel50;
    
        private DevExpress.XtraReports.UI.XRLine xrLine3;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel51;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel52;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel53;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel54;
    
        private DevExpress.XtraReports.UI.XRPanel xrPanel1;
    
        private DevExpress.XtraReports.UI.XRPanel xrPanel2;
    
        private DevExpress.XtraReports.Parameters.Parameter accent;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentBlue;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentGreen;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentGrey;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentOrange;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentRed;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentViolet;
    
        private DevExpress.XtraReports.UI.FormattingRule ruleAccentYellow;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleTax3;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
    
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
    
        private DevExpress.XtraReports.UI.FormattingRule RuleChargedExpenses;
    
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter2;
    
        private DevExpress.XtraReports.UI.SubBand SubBandTax1;
    
        private DevExpress.XtraReports.UI.SubBand SubBandTax2;
    
        private DevExpress.XtraReports.UI.SubBand SubBandTax3;
    
        private DevExpress.XtraReports.UI.SubBand SubBandDiscount;
    
        private DevExpress.XtraReports.UI.SubBand SubBandChargedExpenses;
    
        private DevExpress.XtraReports.UI.SubBand SubBandTotalDue;
    
        private DevExpress.XtraReports.UI.SubBand SubBandNotes;

        public Invoice_v8() {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Invoice_v8));
            DevExpress.XtraReports.Parameters.StaticListLookUpSettings staticListLookUpSettings1 = new DevExpress.XtraReports.Parameters.StaticListLookUpSettings();
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrLabel42 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel32 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel28 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel22 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel21 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel6 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            ruleAccentBlue = new DevExpress.XtraReports.UI.FormattingRule();
            ruleAccentGreen = new DevExpress.XtraReports.UI.FormattingRule();
            ruleAccentGrey = new DevExpress.XtraReports.UI.FormattingRule();
            ruleAccentOrange = new DevExpress.XtraReports.UI.FormattingRule();
            ruleAccentRed = new DevExpress.XtraReports.UI.FormattingRule();
            ruleAccentViolet = new DevExpress.XtraReports.UI.FormattingRule();
            ruleAccentYellow = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            vendorLogo = new DevExpress.XtraReports.UI.XRPictureBox();
            xrLabel23 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel24 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel25 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel43 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel44 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel26 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel27 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel45 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel46 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel47 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel48 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel49 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel50 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            baseControlStyle = new DevExpress.XtraReports.UI.XRControlStyle();
            InvoiceRows = new DevExpress.XtraReports.UI.DetailReportBand();
            InvoiceRow = new DevExpress.XtraReports.UI.DetailBand();
            xrPanel1 = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel33 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel34 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel35 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel36 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel37 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel38 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel39 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel41 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel51 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel9 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel52 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel19 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel20 = new DevExpress.XtraReports.UI.XRLabel();
            RuleTaxDiscount = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel13 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel14 = new DevExpress.XtraReports.UI.XRLabel();
            RuleTax1 = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel15 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel16 = new DevExpress.XtraReports.UI.XRLabel();
            RuleTax2 = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel55 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel56 = new DevExpress.XtraReports.UI.XRLabel();
            RuleTax3 = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel17 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel18 = new DevExpress.XtraReports.UI.XRLabel();
            RuleDiscount = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel57 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel58 = new DevExpress.XtraReports.UI.XRLabel();
            RuleChargedExpenses = new DevExpress.XtraReports.UI.FormattingRule();
            xrLabel10 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel8 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel12 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel11 = new DevExpress.XtraReports.UI.XRLabel();
            RuleNotes = new DevExpress.XtraReports.UI.FormattingRule();
            GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            SubBand2 = new DevExpress.XtraReports.UI.SubBand();
            xrLabel40 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel53 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel54 = new DevExpress.XtraReports.UI.XRLabel();
            ruleTaskNotes = new DevExpress.XtraReports.UI.FormattingRule();
            SubBand1 = new DevExpress.XtraReports.UI.SubBand();
            xrPanel2 = new DevExpress.XtraReports.UI.XRPanel();
            xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            Invoice = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            RuleEmptyJob = new DevExpress.XtraReports.UI.FormattingRule();
            CurSymbol = new DevExpress.XtraReports.UI.CalculatedField();
            PaymentMethods = new DevExpress.XtraReports.UI.DetailReportBand();
            PaymentMethod = new DevExpress.XtraReports.UI.DetailBand();
            xrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel29 = new DevExpress.XtraReports.UI.XRLabel();
            ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            xrLabel31 = new DevExpress.XtraReports.UI.XRLabel();
            RuleNoPaymentMethods = new DevExpress.XtraReports.UI.FormattingRule();
            accent = new DevExpress.XtraReports.Parameters.Parameter();
            GroupFooter2 = new DevExpress.XtraReports.UI.GroupFooterBand();
            SubBandTax1 = new DevExpress.XtraReports.UI.SubBand();
            SubBandTax2 = new DevExpress.XtraReports.UI.SubBand();
            SubBandTax3 = new DevExpress.XtraReports.UI.SubBand();
            SubBandDiscount = new DevExpress.XtraReports.UI.SubBand();
            SubBandChargedExpenses = new DevExpress.XtraReports.UI.SubBand();
            SubBandTotalDue = new DevExpress.XtraReports.UI.SubBand();
            SubBandNotes = new DevExpress.XtraReports.UI.SubBand();
            ((System.ComponentModel.ISupportInitialize)(Invoice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel42,
            xrLabel32,
            xrLabel28,
            xrLabel22,
            xrLabel21,
            xrLabel6,
            xrLabel1,
            xrLabel4,
            xrLabel5,
            vendorLogo,
            xrLabel23,
            xrLabel24,
            xrLabel25,
            xrLabel43,
            xrLabel44,
            xrLabel26,
            xrLabel27,
            xrLabel45,
            xrLabel46,
            xrLabel47,
            xrLabel48,
            xrLabel49,
            xrLabel50,
            xrLabel2,
            xrLabel3});
            Detail.HeightF = 364.0486F;
            Detail.KeepTogether = true;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            Detail.PageBreak = DevExpress.XtraReports.UI.PageBreak.AfterBand;
            Detail.StyleName = "baseControlStyle";
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel42
            // 
            xrLabel42.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel42.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel42.Multiline = true;
            xrLabel42.Name = "xrLabel42";
            xrLabel42.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel42.SizeF = new System.Drawing.SizeF(429.4436F, 20.41664F);
            xrLabel42.StylePriority.UseBackColor = false;
            // 
            // xrLabel32
            // 
            xrLabel32.CanGrow = false;
            xrLabel32.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "User.VAT")});
            xrLabel32.EditOptions.Enabled = true;
            xrLabel32.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel32.LocationFloat = new DevExpress.Utils.PointFloat(39.54153F, 264.6528F);
            xrLabel32.Name = "xrLabel32";
            xrLabel32.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel32.SizeF = new System.Drawing.SizeF(315.0439F, 23F);
            xrLabel32.StylePriority.UseFont = false;
            xrLabel32.StylePriority.UseTextAlignment = false;
            xrLabel32.Text = "xrLabel32";
            xrLabel32.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            xrLabel32.TextFormatString = "VAT: {0}";
            // 
            // xrLabel28
            // 
            xrLabel28.CanGrow = false;
            xrLabel28.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            xrLabel28.EditOptions.Enabled = true;
            xrLabel28.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            xrLabel28.LocationFloat = new DevExpress.Utils.PointFloat(518.7011F, 287.6527F);
            xrLabel28.Name = "xrLabel28";
            xrLabel28.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel28.SizeF = new System.Drawing.SizeF(285.8345F, 23F);
            xrLabel28.StylePriority.UseFont = false;
            xrLabel28.StylePriority.UseTextAlignment = false;
            xrLabel28.Text = "xrLabel28";
            xrLabel28.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            xrLabel28.TextFormatString = "Invoice currency: {0}";
            // 
            // xrLabel22
            // 
            xrLabel22.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Customer.VAT")});
            xrLabel22.EditOptions.Enabled = true;
            xrLabel22.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(39.54337F, 180.7083F);
            xrLabel22.Name = "xrLabel22";
            xrLabel22.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel22.SizeF = new System.Drawing.SizeF(315.0421F, 23F);
            xrLabel22.StylePriority.UseFont = false;
            xrLabel22.Text = "xrLabel22";
            xrLabel22.TextFormatString = "VAT: {0}";
            // 
            // xrLabel21
            // 
            xrLabel21.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Customer.Address")});
            xrLabel21.EditOptions.Enabled = true;
            xrLabel21.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel21.LocationFloat = new DevExpress.Utils.PointFloat(39.54153F, 157.7083F);
            xrLabel21.Multiline = true;
            xrLabel21.Name = "xrLabel21";
            xrLabel21.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel21.SizeF = new System.Drawing.SizeF(315.0439F, 23.00001F);
            xrLabel21.StylePriority.UseFont = false;
            xrLabel21.Text = "xrLabel21";
            // 
            // xrLabel6
            // 
            xrLabel6.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel6.CanGrow = false;
            xrLabel6.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "User.Email")});
            xrLabel6.EditOptions.Enabled = true;
            xrLabel6.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel6.LocationFloat = new DevExpress.Utils.PointFloat(39.54153F, 287.6528F);
            xrLabel6.Name = "xrLabel6";
            xrLabel6.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel6.SizeF = new System.Drawing.SizeF(315.0439F, 25F);
            xrLabel6.StylePriority.UseBorders = false;
            xrLabel6.StylePriority.UseFont = false;
            xrLabel6.StylePriority.UsePadding = false;
            xrLabel6.StylePriority.UseTextAlignment = false;
            xrLabel6.Text = "VendorCity";
            xrLabel6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel1
            // 
            xrLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(98)))), ((int)(((byte)(98)))));
            xrLabel1.Font = new System.Drawing.Font("Segoe UI", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel1.ForeColor = System.Drawing.Color.White;
            xrLabel1.FormattingRules.Add(this.ruleAccentBlue);
            xrLabel1.FormattingRules.Add(this.ruleAccentGreen);
            xrLabel1.FormattingRules.Add(this.ruleAccentGrey);
            xrLabel1.FormattingRules.Add(this.ruleAccentOrange);
            xrLabel1.FormattingRules.Add(this.ruleAccentRed);
            xrLabel1.FormattingRules.Add(this.ruleAccentViolet);
            xrLabel1.FormattingRules.Add(this.ruleAccentYellow);
            xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(429.4436F, 0F);
            xrLabel1.Name = "xrLabel1";
            xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel1.SizeF = new System.Drawing.SizeF(420.5564F, 120.8333F);
            xrLabel1.StylePriority.UseBackColor = false;
            xrLabel1.StylePriority.UseFont = false;
            xrLabel1.StylePriority.UseForeColor = false;
            xrLabel1.StylePriority.UseTextAlignment = false;
            xrLabel1.Text = "INVOICE";
            xrLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // ruleAccentBlue
            // 
            this.ruleAccentBlue.Condition = "[Parameters.accent] = \'blue\'";
            this.ruleAccentBlue.Formatting.BackColor = System.Drawing.Color.DodgerBlue;
            this.ruleAccentBlue.Name = "ruleAccentBlue";
            // 
            // ruleAccentGreen
            // 
            this.ruleAccentGreen.Condition = "[Parameters.accent] = \'green\'";
            this.ruleAccentGreen.Formatting.BackColor = System.Drawing.Color.SeaGreen;
            this.ruleAccentGreen.Name = "ruleAccentGreen";
            // 
            // ruleAccentGrey
            // 
            this.ruleAccentGrey.Condition = "[Parameters.accent] = \'lightgrey\'";
            this.ruleAccentGrey.Formatting.BackColor = System.Drawing.Color.SlateGray;
            this.ruleAccentGrey.Name = "ruleAccentGrey";
            // 
            // ruleAccentOrange
            // 
            this.ruleAccentOrange.Condition = "[Parameters.accent] = \'orange\'";
            this.ruleAccentOrange.Formatting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(117)))), ((int)(((byte)(51)))));
            this.ruleAccentOrange.Name = "ruleAccentOrange";
            // 
            // ruleAccentRed
            // 
            this.ruleAccentRed.Condition = "[Parameters.accent] = \'red\'";
            this.ruleAccentRed.Formatting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(89)))), ((int)(((byte)(89)))));
            this.ruleAccentRed.Name = "ruleAccentRed";
            // 
            // ruleAccentViolet
            // 
            this.ruleAccentViolet.Condition = "[Parameters.accent] = \'violet\'";
            this.ruleAccentViolet.Formatting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(57)))), ((int)(((byte)(156)))));
            this.ruleAccentViolet.Name = "ruleAccentViolet";
            // 
            // ruleAccentYellow
            // 
            this.ruleAccentYellow.Condition = "[Parameters.accent] = \'yellow\'";
            this.ruleAccentYellow.Formatting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(129)))), ((int)(((byte)(0)))));
            this.ruleAccentYellow.Name = "ruleAccentYellow";
            // 
            // xrLabel4
            // 
            xrLabel4.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel4.CanGrow = false;
            xrLabel4.CanShrink = true;
            xrLabel4.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "User.FullName")});
            xrLabel4.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(39.54153F, 214.6528F);
            xrLabel4.Name = "xrLabel4";
            xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel4.SizeF = new System.Drawing.SizeF(315.0439F, 25.00002F);
            xrLabel4.StylePriority.UseBorders = false;
            xrLabel4.StylePriority.UseFont = false;
            xrLabel4.StylePriority.UsePadding = false;
            xrLabel4.StylePriority.UseTextAlignment = false;
            xrLabel4.Text = "VendorName";
            xrLabel4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            xrLabel4.TextFormatString = "From: {0}";
            // 
            // xrLabel5
            // 
            xrLabel5.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel5.CanShrink = true;
            xrLabel5.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "User.FullAddress")});
            xrLabel5.EditOptions.Enabled = true;
            xrLabel5.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(39.54153F, 239.6528F);
            xrLabel5.Multiline = true;
            xrLabel5.Name = "xrLabel5";
            xrLabel5.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel5.SizeF = new System.Drawing.SizeF(315.0439F, 25.00002F);
            xrLabel5.StylePriority.UseBorders = false;
            xrLabel5.StylePriority.UseFont = false;
            xrLabel5.StylePriority.UsePadding = false;
            xrLabel5.StylePriority.UseTextAlignment = false;
            xrLabel5.Text = "VendorAddress";
            xrLabel5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // vendorLogo
            // 
            vendorLogo.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("ImageSource", null, "User.LogoEmbed")});
            vendorLogo.ImageAlignment = DevExpress.XtraPrinting.ImageAlignment.MiddleCenter;
            vendorLogo.ImageSource = new DevExpress.XtraPrinting.Drawing.ImageSource("img", resources.GetString("vendorLogo.ImageSource"));
            vendorLogo.LocationFloat = new DevExpress.Utils.PointFloat(39.54338F, 20.41665F);
            vendorLogo.Name = "vendorLogo";
            vendorLogo.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 3, 3, 100F);
            vendorLogo.SizeF = new System.Drawing.SizeF(328.9392F, 100.4167F);
            vendorLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;
            vendorLogo.StylePriority.UseBorders = false;
            vendorLogo.StylePriority.UsePadding = false;
            // 
            // xrLabel23
            // 
            xrLabel23.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel23.CanShrink = true;
            xrLabel23.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Customer.Name")});
            xrLabel23.EditOptions.Enabled = true;
            xrLabel23.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(39.5429F, 132.7084F);
            xrLabel23.Name = "xrLabel23";
            xrLabel23.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel23.SizeF = new System.Drawing.SizeF(315.0426F, 25.00001F);
            xrLabel23.StylePriority.UseBorders = false;
            xrLabel23.StylePriority.UseFont = false;
            xrLabel23.StylePriority.UsePadding = false;
            xrLabel23.StylePriority.UseTextAlignment = false;
            xrLabel23.Text = "CustomerName";
            xrLabel23.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            xrLabel23.TextFormatString = "To: {0}";
            // 
            // xrLabel24
            // 
            xrLabel24.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel24.CanShrink = true;
            xrLabel24.Font = new System.Drawing.Font("Segoe UI", 12F);
            xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(429.4436F, 157.7083F);
            xrLabel24.Name = "xrLabel24";
            xrLabel24.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel24.SizeF = new System.Drawing.SizeF(119.6893F, 25F);
            xrLabel24.StylePriority.UseBorders = false;
            xrLabel24.StylePriority.UseFont = false;
            xrLabel24.StylePriority.UsePadding = false;
            xrLabel24.StylePriority.UseTextAlignment = false;
            xrLabel24.Text = "Date:";
            xrLabel24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel25
            // 
            xrLabel25.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel25.CanShrink = true;
            xrLabel25.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            xrLabel25.EditOptions.Enabled = true;
            xrLabel25.Font = new System.Drawing.Font("Segoe UI", 12F);
            xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(549.1329F, 157.7084F);
            xrLabel25.Name = "xrLabel25";
            xrLabel25.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel25.SizeF = new System.Drawing.SizeF(166.1431F, 25F);
            xrLabel25.StylePriority.UseBorders = false;
            xrLabel25.StylePriority.UseFont = false;
            xrLabel25.StylePriority.UsePadding = false;
            xrLabel25.StylePriority.UseTextAlignment = false;
            xrLabel25.Text = "InvoiceDate";
            xrLabel25.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            xrLabel25.TextFormatString = "{0:d}";
            // 
            // xrLabel43
            // 
            xrLabel43.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel43.CanShrink = true;
            xrLabel43.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            xrLabel43.LocationFloat = new DevExpress.Utils.PointFloat(429.4436F, 132.7084F);
            xrLabel43.Name = "xrLabel43";
            xrLabel43.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel43.SizeF = new System.Drawing.SizeF(119.6893F, 25F);
            xrLabel43.StylePriority.UseBorders = false;
            xrLabel43.StylePriority.UseFont = false;
            xrLabel43.StylePriority.UsePadding = false;
            xrLabel43.StylePriority.UseTextAlignment = false;
            xrLabel43.Text = "Invoice #";
            xrLabel43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel44
            // 
            xrLabel44.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel44.CanShrink = true;
            xrLabel44.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Number")});
            xrLabel44.EditOptions.Enabled = true;
            xrLabel44.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            xrLabel44.LocationFloat = new DevExpress.Utils.PointFloat(549.1329F, 132.7084F);
            xrLabel44.Name = "xrLabel44";
            xrLabel44.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel44.SizeF = new System.Drawing.SizeF(166.1432F, 24.99998F);
            xrLabel44.StylePriority.UseBorders = false;
            xrLabel44.StylePriority.UseFont = false;
            xrLabel44.StylePriority.UsePadding = false;
            xrLabel44.StylePriority.UseTextAlignment = false;
            xrLabel44.Text = "000001";
            xrLabel44.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel26
            // 
            xrLabel26.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel26.CanShrink = true;
            xrLabel26.Font = new System.Drawing.Font("Segoe UI", 12F);
            xrLabel26.LocationFloat = new DevExpress.Utils.PointFloat(429.4416F, 182.7083F);
            xrLabel26.Name = "xrLabel26";
            xrLabel26.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel26.SizeF = new System.Drawing.SizeF(119.6893F, 25F);
            xrLabel26.StylePriority.UseBorders = false;
            xrLabel26.StylePriority.UseFont = false;
            xrLabel26.StylePriority.UsePadding = false;
            xrLabel26.StylePriority.UseTextAlignment = false;
            xrLabel26.Text = "Payment term:";
            xrLabel26.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel27
            // 
            xrLabel27.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel27.CanShrink = true;
            xrLabel27.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Term")});
            xrLabel27.EditOptions.Enabled = true;
            xrLabel27.Font = new System.Drawing.Font("Segoe UI", 12F);
            xrLabel27.LocationFloat = new DevExpress.Utils.PointFloat(549.1309F, 182.7084F);
            xrLabel27.Name = "xrLabel27";
            xrLabel27.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel27.SizeF = new System.Drawing.SizeF(166.1431F, 25F);
            xrLabel27.StylePriority.UseBorders = false;
            xrLabel27.StylePriority.UseFont = false;
            xrLabel27.StylePriority.UsePadding = false;
            xrLabel27.StylePriority.UseTextAlignment = false;
            xrLabel27.Text = "InvoiceDate";
            xrLabel27.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            xrLabel27.TextFormatString = "{0:d}";
            // 
            // xrLabel45
            // 
            xrLabel45.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel45.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel45.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel45.CanGrow = false;
            xrLabel45.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel45.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel45.LocationFloat = new DevExpress.Utils.PointFloat(79.08677F, 323.7152F);
            xrLabel45.Multiline = true;
            xrLabel45.Name = "xrLabel45";
            xrLabel45.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel45.SizeF = new System.Drawing.SizeF(328.9388F, 40.33331F);
            xrLabel45.StylePriority.UseBackColor = false;
            xrLabel45.StylePriority.UseBorderColor = false;
            xrLabel45.StylePriority.UseBorders = false;
            xrLabel45.StylePriority.UseFont = false;
            xrLabel45.StylePriority.UseForeColor = false;
            xrLabel45.StylePriority.UsePadding = false;
            xrLabel45.StylePriority.UseTextAlignment = false;
            xrLabel45.Text = "ITEM DESCRIPTION\r\nPO";
            xrLabel45.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel46
            // 
            xrLabel46.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel46.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel46.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel46.CanGrow = false;
            xrLabel46.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel46.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel46.LocationFloat = new DevExpress.Utils.PointFloat(408.0255F, 323.7152F);
            xrLabel46.Multiline = true;
            xrLabel46.Name = "xrLabel46";
            xrLabel46.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel46.SizeF = new System.Drawing.SizeF(138.7252F, 40.3333F);
            xrLabel46.StylePriority.UseBackColor = false;
            xrLabel46.StylePriority.UseBorderColor = false;
            xrLabel46.StylePriority.UseBorders = false;
            xrLabel46.StylePriority.UseFont = false;
            xrLabel46.StylePriority.UseForeColor = false;
            xrLabel46.StylePriority.UsePadding = false;
            xrLabel46.StylePriority.UseTextAlignment = false;
            xrLabel46.Text = "SERVICE\r\nFUZZY TYPE";
            xrLabel46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel47
            // 
            xrLabel47.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel47.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel47.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel47.CanGrow = false;
            xrLabel47.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel47.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel47.LocationFloat = new DevExpress.Utils.PointFloat(0.001881918F, 323.7152F);
            xrLabel47.Multiline = true;
            xrLabel47.Name = "xrLabel47";
            xrLabel47.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel47.SizeF = new System.Drawing.SizeF(39.53963F, 40.33331F);
            xrLabel47.StylePriority.UseBackColor = false;
            xrLabel47.StylePriority.UseBorderColor = false;
            xrLabel47.StylePriority.UseBorders = false;
            xrLabel47.StylePriority.UseFont = false;
            xrLabel47.StylePriority.UseForeColor = false;
            xrLabel47.StylePriority.UsePadding = false;
            xrLabel47.StylePriority.UseTextAlignment = false;
            xrLabel47.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel48
            // 
            xrLabel48.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel48.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel48.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel48.CanGrow = false;
            xrLabel48.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel48.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel48.LocationFloat = new DevExpress.Utils.PointFloat(633.7093F, 323.7152F);
            xrLabel48.Multiline = true;
            xrLabel48.Name = "xrLabel48";
            xrLabel48.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel48.SizeF = new System.Drawing.SizeF(78.55315F, 40.3333F);
            xrLabel48.StylePriority.UseBackColor = false;
            xrLabel48.StylePriority.UseBorderColor = false;
            xrLabel48.StylePriority.UseBorders = false;
            xrLabel48.StylePriority.UseFont = false;
            xrLabel48.StylePriority.UseForeColor = false;
            xrLabel48.StylePriority.UsePadding = false;
            xrLabel48.StylePriority.UseTextAlignment = false;
            xrLabel48.Text = "PRICE\r\nUNIT";
            xrLabel48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel49
            // 
            xrLabel49.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel49.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel49.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel49.CanGrow = false;
            xrLabel49.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel49.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel49.LocationFloat = new DevExpress.Utils.PointFloat(712.2624F, 323.7152F);
            xrLabel49.Multiline = true;
            xrLabel49.Name = "xrLabel49";
            xrLabel49.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel49.SizeF = new System.Drawing.SizeF(92.28119F, 40.3333F);
            xrLabel49.StylePriority.UseBackColor = false;
            xrLabel49.StylePriority.UseBorderColor = false;
            xrLabel49.StylePriority.UseBorders = false;
            xrLabel49.StylePriority.UseFont = false;
            xrLabel49.StylePriority.UseForeColor = false;
            xrLabel49.StylePriority.UsePadding = false;
            xrLabel49.StylePriority.UseTextAlignment = false;
            xrLabel49.Text = "TOTAL";
            xrLabel49.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel50
            // 
            xrLabel50.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel50.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel50.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel50.CanGrow = false;
            xrLabel50.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel50.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel50.LocationFloat = new DevExpress.Utils.PointFloat(546.7507F, 323.7152F);
            xrLabel50.Multiline = true;
            xrLabel50.Name = "xrLabel50";
            xrLabel50.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel50.SizeF = new System.Drawing.SizeF(86.95642F, 40.33331F);
            xrLabel50.StylePriority.UseBackColor = false;
            xrLabel50.StylePriority.UseBorderColor = false;
            xrLabel50.StylePriority.UseBorders = false;
            xrLabel50.StylePriority.UseFont = false;
            xrLabel50.StylePriority.UseForeColor = false;
            xrLabel50.StylePriority.UsePadding = false;
            xrLabel50.StylePriority.UseTextAlignment = false;
            xrLabel50.Text = "QTY";
            xrLabel50.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel2
            // 
            xrLabel2.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel2.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel2.CanGrow = false;
            xrLabel2.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(39.54391F, 323.7152F);
            xrLabel2.Multiline = true;
            xrLabel2.Name = "xrLabel2";
            xrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel2.SizeF = new System.Drawing.SizeF(39.54286F, 40.33331F);
            xrLabel2.StylePriority.UseBackColor = false;
            xrLabel2.StylePriority.UseBorderColor = false;
            xrLabel2.StylePriority.UseBorders = false;
            xrLabel2.StylePriority.UseFont = false;
            xrLabel2.StylePriority.UseForeColor = false;
            xrLabel2.StylePriority.UsePadding = false;
            xrLabel2.StylePriority.UseTextAlignment = false;
            xrLabel2.Text = "#";
            xrLabel2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel3
            // 
            xrLabel3.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel3.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrLabel3.CanGrow = false;
            xrLabel3.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(804.5436F, 323.7152F);
            xrLabel3.Multiline = true;
            xrLabel3.Name = "xrLabel3";
            xrLabel3.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel3.SizeF = new System.Drawing.SizeF(45.45636F, 40.33331F);
            xrLabel3.StylePriority.UseBackColor = false;
            xrLabel3.StylePriority.UseBorderColor = false;
            xrLabel3.StylePriority.UseBorders = false;
            xrLabel3.StylePriority.UseFont = false;
            xrLabel3.StylePriority.UseForeColor = false;
            xrLabel3.StylePriority.UsePadding = false;
            xrLabel3.StylePriority.UseTextAlignment = false;
            xrLabel3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // TopMargin
            // 
            TopMargin.HeightF = 0F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            TopMargin.StylePriority.UseBackColor = false;
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLine3});
            BottomMargin.HeightF = 24F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLine3
            // 
            xrLine3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            xrLine3.ForeColor = System.Drawing.Color.Empty;
            xrLine3.FormattingRules.Add(this.ruleAccentBlue);
            xrLine3.FormattingRules.Add(this.ruleAccentGreen);
            xrLine3.FormattingRules.Add(this.ruleAccentGrey);
            xrLine3.FormattingRules.Add(this.ruleAccentOrange);
            xrLine3.FormattingRules.Add(this.ruleAccentRed);
            xrLine3.FormattingRules.Add(this.ruleAccentViolet);
            xrLine3.FormattingRules.Add(this.ruleAccentYellow);
            xrLine3.LineWidth = 10;
            xrLine3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 13.72353F);
            xrLine3.Name = "xrLine3";
            xrLine3.SizeF = new System.Drawing.SizeF(849.9999F, 10F);
            xrLine3.StylePriority.UseBackColor = false;
            xrLine3.StylePriority.UseForeColor = false;
            // 
            // baseControlStyle
            // 
            baseControlStyle.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            baseControlStyle.Name = "baseControlStyle";
            baseControlStyle.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // InvoiceRows
            // 
            InvoiceRows.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            InvoiceRow,
            GroupHeader1,
            GroupFooter1,
            GroupFooter2});
            InvoiceRows.DataMember = "RowsToPrint";
            InvoiceRows.DataSource = this.Invoice;
            InvoiceRows.Level = 0;
            InvoiceRows.Name = "InvoiceRows";
            // 
            // InvoiceRow
            // 
            InvoiceRow.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrPanel1});
            InvoiceRow.HeightF = 43.96F;
            InvoiceRow.Name = "InvoiceRow";
            // 
            // xrPanel1
            // 
            xrPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            xrPanel1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel33,
            xrLabel34,
            xrLabel35,
            xrLabel36,
            xrLabel37,
            xrLabel38,
            xrLabel39,
            xrLabel41,
            xrLabel51,
            xrLabel9,
            xrLabel52});
            xrPanel1.LocationFloat = new DevExpress.Utils.PointFloat(0.001881918F, 0F);
            xrPanel1.Name = "xrPanel1";
            xrPanel1.SizeF = new System.Drawing.SizeF(849.998F, 43.96F);
            xrPanel1.StylePriority.UseBackColor = false;
            // 
            // xrLabel33
            // 
            xrLabel33.BackColor = System.Drawing.Color.Transparent;
            xrLabel33.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel33.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Description"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "RowsToPrint.Sort")});
            xrLabel33.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel33.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel33.LocationFloat = new DevExpress.Utils.PointFloat(79.08115F, 0F);
            xrLabel33.Name = "xrLabel33";
            xrLabel33.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel33.ProcessDuplicatesMode = DevExpress.XtraReports.UI.ProcessDuplicatesMode.Suppress;
            xrLabel33.ProcessDuplicatesTarget = DevExpress.XtraReports.UI.ProcessDuplicatesTarget.Tag;
            xrLabel33.SizeF = new System.Drawing.SizeF(328.9385F, 21.97918F);
            xrLabel33.StylePriority.UseBackColor = false;
            xrLabel33.StylePriority.UseBorders = false;
            xrLabel33.StylePriority.UseFont = false;
            xrLabel33.StylePriority.UseForeColor = false;
            xrLabel33.StylePriority.UsePadding = false;
            xrLabel33.Text = "xrLabel33";
            // 
            // xrLabel34
            // 
            xrLabel34.BackColor = System.Drawing.Color.Transparent;
            xrLabel34.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel34.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.WorkType.Name"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "RowsToPrint.Sort")});
            xrLabel34.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel34.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel34.LocationFloat = new DevExpress.Utils.PointFloat(408.0197F, 0.04165649F);
            xrLabel34.Name = "xrLabel34";
            xrLabel34.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel34.SizeF = new System.Drawing.SizeF(138.7252F, 21.97918F);
            xrLabel34.StylePriority.UseBackColor = false;
            xrLabel34.StylePriority.UseBorders = false;
            xrLabel34.StylePriority.UseFont = false;
            xrLabel34.StylePriority.UseForeColor = false;
            xrLabel34.StylePriority.UsePadding = false;
            xrLabel34.StylePriority.UseTextAlignment = false;
            xrLabel34.Text = "xrLabel34";
            xrLabel34.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel35
            // 
            xrLabel35.BackColor = System.Drawing.Color.Transparent;
            xrLabel35.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel35.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel35.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel35.LocationFloat = new DevExpress.Utils.PointFloat(804.5435F, 0F);
            xrLabel35.Name = "xrLabel35";
            xrLabel35.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel35.SizeF = new System.Drawing.SizeF(45.45636F, 43.95835F);
            xrLabel35.StylePriority.UseBackColor = false;
            xrLabel35.StylePriority.UseBorders = false;
            xrLabel35.StylePriority.UseFont = false;
            xrLabel35.StylePriority.UseForeColor = false;
            xrLabel35.StylePriority.UsePadding = false;
            xrLabel35.StylePriority.UseTextAlignment = false;
            xrLabel35.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel36
            // 
            xrLabel36.BackColor = System.Drawing.Color.Transparent;
            xrLabel36.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel36.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Price")});
            xrLabel36.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel36.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel36.LocationFloat = new DevExpress.Utils.PointFloat(633.7034F, 0F);
            xrLabel36.Name = "xrLabel36";
            xrLabel36.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel36.SizeF = new System.Drawing.SizeF(78.55316F, 21.97918F);
            xrLabel36.StylePriority.UseBackColor = false;
            xrLabel36.StylePriority.UseBorders = false;
            xrLabel36.StylePriority.UseFont = false;
            xrLabel36.StylePriority.UseForeColor = false;
            xrLabel36.StylePriority.UsePadding = false;
            xrLabel36.StylePriority.UseTextAlignment = false;
            xrLabel36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            xrLabel36.TextFormatString = "{0:###,###,###,###,##0.00###}";
            // 
            // xrLabel37
            // 
            xrLabel37.BackColor = System.Drawing.Color.Transparent;
            xrLabel37.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel37.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Amount")});
            xrLabel37.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            xrLabel37.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel37.LocationFloat = new DevExpress.Utils.PointFloat(712.2565F, 0F);
            xrLabel37.Name = "xrLabel37";
            xrLabel37.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel37.SizeF = new System.Drawing.SizeF(92.28119F, 43.95835F);
            xrLabel37.StylePriority.UseBackColor = false;
            xrLabel37.StylePriority.UseBorders = false;
            xrLabel37.StylePriority.UseFont = false;
            xrLabel37.StylePriority.UseForeColor = false;
            xrLabel37.StylePriority.UsePadding = false;
            xrLabel37.StylePriority.UseTextAlignment = false;
            xrLabel37.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            xrLabel37.TextFormatString = "{0:###,###,###,###,##0.00###}";
            // 
            // xrLabel38
            // 
            xrLabel38.BackColor = System.Drawing.Color.Transparent;
            xrLabel38.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel38.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.POAndDate"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "RowsToPrint.Sort")});
            xrLabel38.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel38.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel38.LocationFloat = new DevExpress.Utils.PointFloat(79.08115F, 21.97917F);
            xrLabel38.Name = "xrLabel38";
            xrLabel38.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel38.ProcessDuplicatesMode = DevExpress.XtraReports.UI.ProcessDuplicatesMode.Suppress;
            xrLabel38.ProcessDuplicatesTarget = DevExpress.XtraReports.UI.ProcessDuplicatesTarget.Tag;
            xrLabel38.SizeF = new System.Drawing.SizeF(328.9385F, 21.97918F);
            xrLabel38.StylePriority.UseBackColor = false;
            xrLabel38.StylePriority.UseBorders = false;
            xrLabel38.StylePriority.UseFont = false;
            xrLabel38.StylePriority.UseForeColor = false;
            xrLabel38.StylePriority.UsePadding = false;
            xrLabel38.Text = "xrLabel38";
            // 
            // xrLabel39
            // 
            xrLabel39.BackColor = System.Drawing.Color.Transparent;
            xrLabel39.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel39.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.FuzzyType.Name"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "RowsToPrint.Sort")});
            xrLabel39.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel39.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel39.LocationFloat = new DevExpress.Utils.PointFloat(408.0236F, 22.02085F);
            xrLabel39.Name = "xrLabel39";
            xrLabel39.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel39.SizeF = new System.Drawing.SizeF(138.7213F, 21.97914F);
            xrLabel39.StylePriority.UseBackColor = false;
            xrLabel39.StylePriority.UseBorders = false;
            xrLabel39.StylePriority.UseFont = false;
            xrLabel39.StylePriority.UseForeColor = false;
            xrLabel39.StylePriority.UsePadding = false;
            xrLabel39.StylePriority.UseTextAlignment = false;
            xrLabel39.Text = "xrLabel39";
            xrLabel39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel41
            // 
            xrLabel41.BackColor = System.Drawing.Color.Transparent;
            xrLabel41.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel41.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Unit.Name")});
            xrLabel41.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel41.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel41.LocationFloat = new DevExpress.Utils.PointFloat(633.7034F, 21.97917F);
            xrLabel41.Name = "xrLabel41";
            xrLabel41.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel41.SizeF = new System.Drawing.SizeF(78.55316F, 21.97918F);
            xrLabel41.StylePriority.UseBackColor = false;
            xrLabel41.StylePriority.UseBorders = false;
            xrLabel41.StylePriority.UseFont = false;
            xrLabel41.StylePriority.UseForeColor = false;
            xrLabel41.StylePriority.UsePadding = false;
            xrLabel41.StylePriority.UseTextAlignment = false;
            xrLabel41.Text = "xrTableCell4";
            xrLabel41.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel51
            // 
            xrLabel51.BackColor = System.Drawing.Color.Transparent;
            xrLabel51.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel51.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Quantity")});
            xrLabel51.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel51.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel51.LocationFloat = new DevExpress.Utils.PointFloat(546.7449F, 0.0415802F);
            xrLabel51.Name = "xrLabel51";
            xrLabel51.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel51.SizeF = new System.Drawing.SizeF(86.95844F, 43.95835F);
            xrLabel51.StylePriority.UseBackColor = false;
            xrLabel51.StylePriority.UseBorders = false;
            xrLabel51.StylePriority.UseFont = false;
            xrLabel51.StylePriority.UseForeColor = false;
            xrLabel51.StylePriority.UsePadding = false;
            xrLabel51.StylePriority.UseTextAlignment = false;
            xrLabel51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            xrLabel51.TextFormatString = "{0:###,###,###,###,##0.00###}";
            // 
            // xrLabel9
            // 
            xrLabel9.BackColor = System.Drawing.Color.Transparent;
            xrLabel9.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel9.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Sort"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "RowsToPrint.Sort")});
            xrLabel9.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel9.LocationFloat = new DevExpress.Utils.PointFloat(39.53963F, 0F);
            xrLabel9.Name = "xrLabel9";
            xrLabel9.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel9.ProcessDuplicatesMode = DevExpress.XtraReports.UI.ProcessDuplicatesMode.Suppress;
            xrLabel9.ProcessDuplicatesTarget = DevExpress.XtraReports.UI.ProcessDuplicatesTarget.Tag;
            xrLabel9.SizeF = new System.Drawing.SizeF(39.53963F, 43.95835F);
            xrLabel9.StylePriority.UseBackColor = false;
            xrLabel9.StylePriority.UseBorders = false;
            xrLabel9.StylePriority.UseFont = false;
            xrLabel9.StylePriority.UseForeColor = false;
            xrLabel9.StylePriority.UsePadding = false;
            xrLabel9.StylePriority.UseTextAlignment = false;
            xrLabel9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel52
            // 
            xrLabel52.BackColor = System.Drawing.Color.Transparent;
            xrLabel52.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel52.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel52.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel52.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel52.Name = "xrLabel52";
            xrLabel52.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel52.SizeF = new System.Drawing.SizeF(39.53963F, 43.95835F);
            xrLabel52.StylePriority.UseBackColor = false;
            xrLabel52.StylePriority.UseBorders = false;
            xrLabel52.StylePriority.UseFont = false;
            xrLabel52.StylePriority.UseForeColor = false;
            xrLabel52.StylePriority.UsePadding = false;
            xrLabel52.StylePriority.UseTextAlignment = false;
            xrLabel52.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel19
            // 
            xrLabel19.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel19.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel19.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel19.LocationFloat = new DevExpress.Utils.PointFloat(596.6425F, 0F);
            xrLabel19.Name = "xrLabel19";
            xrLabel19.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel19.SizeF = new System.Drawing.SizeF(115.6199F, 18F);
            xrLabel19.StylePriority.UseBorderColor = false;
            xrLabel19.StylePriority.UseBorders = false;
            xrLabel19.StylePriority.UseFont = false;
            xrLabel19.StylePriority.UseForeColor = false;
            xrLabel19.StylePriority.UsePadding = false;
            xrLabel19.StylePriority.UseTextAlignment = false;
            xrLabel19.Text = "Sub Total:";
            xrLabel19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel20
            // 
            xrLabel20.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel20.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel20.EditOptions.Enabled = true;
            xrLabel20.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel20.LocationFloat = new DevExpress.Utils.PointFloat(712.2625F, 0F);
            xrLabel20.Name = "xrLabel20";
            xrLabel20.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel20.SizeF = new System.Drawing.SizeF(92.28125F, 18F);
            xrLabel20.StylePriority.UseBorderColor = false;
            xrLabel20.StylePriority.UseBorders = false;
            xrLabel20.StylePriority.UseFont = false;
            xrLabel20.StylePriority.UseForeColor = false;
            xrLabel20.StylePriority.UsePadding = false;
            xrLabel20.StylePriority.UseTextAlignment = false;
            xrLabel20.Text = "[CurSymbol][Invoice.AmountDetails!n2]";
            xrLabel20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // RuleTaxDiscount
            // 
            this.RuleTaxDiscount.Condition = "!IsNull([Tax1]) Or !IsNull([Tax2]) Or [AmountDiscount]>0 Or [AmountDiscount]<0 Or" +
    " [ChargedExpenses]<0 Or [ChargedExpenses]>0";
            this.RuleTaxDiscount.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleTaxDiscount.Name = "RuleTaxDiscount";
            // 
            // xrLabel13
            // 
            xrLabel13.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel13.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel13.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Tax1.Name")});
            xrLabel13.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel13.LocationFloat = new DevExpress.Utils.PointFloat(596.6428F, 0F);
            xrLabel13.Name = "xrLabel13";
            xrLabel13.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel13.SizeF = new System.Drawing.SizeF(115.62F, 18F);
            xrLabel13.StylePriority.UseBorderColor = false;
            xrLabel13.StylePriority.UseBorders = false;
            xrLabel13.StylePriority.UseFont = false;
            xrLabel13.StylePriority.UseForeColor = false;
            xrLabel13.StylePriority.UsePadding = false;
            xrLabel13.StylePriority.UseTextAlignment = false;
            xrLabel13.Text = "TOTAL";
            xrLabel13.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            xrLabel13.TextFormatString = "{0}:";
            // 
            // xrLabel14
            // 
            xrLabel14.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel14.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel14.EditOptions.Enabled = true;
            xrLabel14.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel14.LocationFloat = new DevExpress.Utils.PointFloat(712.2626F, 0F);
            xrLabel14.Name = "xrLabel14";
            xrLabel14.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel14.SizeF = new System.Drawing.SizeF(92.28125F, 18F);
            xrLabel14.StylePriority.UseBorderColor = false;
            xrLabel14.StylePriority.UseBorders = false;
            xrLabel14.StylePriority.UseFont = false;
            xrLabel14.StylePriority.UseForeColor = false;
            xrLabel14.StylePriority.UsePadding = false;
            xrLabel14.StylePriority.UseTextAlignment = false;
            xrLabel14.Text = "[CurSymbol][Invoice.AmountTax1!n2]";
            xrLabel14.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // RuleTax1
            // 
            this.RuleTax1.Condition = "!IsNull([Tax1])";
            this.RuleTax1.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleTax1.Name = "RuleTax1";
            // 
            // xrLabel15
            // 
            xrLabel15.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel15.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel15.EditOptions.Enabled = true;
            xrLabel15.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel15.LocationFloat = new DevExpress.Utils.PointFloat(712.2625F, 0F);
            xrLabel15.Name = "xrLabel15";
            xrLabel15.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel15.SizeF = new System.Drawing.SizeF(92.28137F, 18F);
            xrLabel15.StylePriority.UseBorderColor = false;
            xrLabel15.StylePriority.UseBorders = false;
            xrLabel15.StylePriority.UseFont = false;
            xrLabel15.StylePriority.UseForeColor = false;
            xrLabel15.StylePriority.UsePadding = false;
            xrLabel15.StylePriority.UseTextAlignment = false;
            xrLabel15.Text = "[CurSymbol][Invoice.AmountTax2!n2]";
            xrLabel15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel16
            // 
            xrLabel16.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel16.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel16.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Tax2.Name")});
            xrLabel16.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel16.LocationFloat = new DevExpress.Utils.PointFloat(596.6418F, 0F);
            xrLabel16.Name = "xrLabel16";
            xrLabel16.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel16.SizeF = new System.Drawing.SizeF(115.6201F, 18F);
            xrLabel16.StylePriority.UseBorderColor = false;
            xrLabel16.StylePriority.UseBorders = false;
            xrLabel16.StylePriority.UseFont = false;
            xrLabel16.StylePriority.UseForeColor = false;
            xrLabel16.StylePriority.UsePadding = false;
            xrLabel16.StylePriority.UseTextAlignment = false;
            xrLabel16.Text = "TOTAL";
            xrLabel16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            xrLabel16.TextFormatString = "{0}:";
            // 
            // RuleTax2
            // 
            this.RuleTax2.Condition = "!IsNull([Tax2])";
            this.RuleTax2.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleTax2.Name = "RuleTax2";
            // 
            // xrLabel55
            // 
            xrLabel55.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel55.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel55.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Tax3.Name")});
            xrLabel55.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel55.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel55.LocationFloat = new DevExpress.Utils.PointFloat(596.6278F, 0F);
            xrLabel55.Name = "xrLabel55";
            xrLabel55.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel55.SizeF = new System.Drawing.SizeF(115.6201F, 18F);
            xrLabel55.StylePriority.UseBorderColor = false;
            xrLabel55.StylePriority.UseBorders = false;
            xrLabel55.StylePriority.UseFont = false;
            xrLabel55.StylePriority.UseForeColor = false;
            xrLabel55.StylePriority.UsePadding = false;
            xrLabel55.StylePriority.UseTextAlignment = false;
            xrLabel55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            xrLabel55.TextFormatString = "{0}:";
            // 
            // xrLabel56
            // 
            xrLabel56.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel56.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel56.EditOptions.Enabled = true;
            xrLabel56.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel56.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel56.LocationFloat = new DevExpress.Utils.PointFloat(712.2485F, 0F);
            xrLabel56.Name = "xrLabel56";
            xrLabel56.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel56.SizeF = new System.Drawing.SizeF(92.28137F, 18F);
            xrLabel56.StylePriority.UseBorderColor = false;
            xrLabel56.StylePriority.UseBorders = false;
            xrLabel56.StylePriority.UseFont = false;
            xrLabel56.StylePriority.UseForeColor = false;
            xrLabel56.StylePriority.UsePadding = false;
            xrLabel56.StylePriority.UseTextAlignment = false;
            xrLabel56.Text = "[CurSymbol][Invoice.AmountTax3!n2]";
            xrLabel56.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // RuleTax3
            // 
            this.RuleTax3.Condition = "!IsNull([Tax3])";
            this.RuleTax3.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleTax3.Name = "RuleTax3";
            // 
            // xrLabel17
            // 
            xrLabel17.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel17.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel17.EditOptions.Enabled = true;
            xrLabel17.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel17.LocationFloat = new DevExpress.Utils.PointFloat(712.2485F, 0F);
            xrLabel17.Name = "xrLabel17";
            xrLabel17.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel17.SizeF = new System.Drawing.SizeF(92.28137F, 18F);
            xrLabel17.StylePriority.UseBorderColor = false;
            xrLabel17.StylePriority.UseBorders = false;
            xrLabel17.StylePriority.UseFont = false;
            xrLabel17.StylePriority.UseForeColor = false;
            xrLabel17.StylePriority.UsePadding = false;
            xrLabel17.StylePriority.UseTextAlignment = false;
            xrLabel17.Text = "[CurSymbol][Invoice.AmountDiscount!n2]";
            xrLabel17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel18
            // 
            xrLabel18.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel18.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel18.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(596.6279F, 0F);
            xrLabel18.Name = "xrLabel18";
            xrLabel18.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel18.SizeF = new System.Drawing.SizeF(115.6201F, 18F);
            xrLabel18.StylePriority.UseBorderColor = false;
            xrLabel18.StylePriority.UseBorders = false;
            xrLabel18.StylePriority.UseFont = false;
            xrLabel18.StylePriority.UseForeColor = false;
            xrLabel18.StylePriority.UsePadding = false;
            xrLabel18.StylePriority.UseTextAlignment = false;
            xrLabel18.Text = "Discount/Markup:";
            xrLabel18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // RuleDiscount
            // 
            this.RuleDiscount.Condition = "[AmountDiscount]>0 Or [AmountDiscount]<0";
            this.RuleDiscount.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleDiscount.Name = "RuleDiscount";
            // 
            // xrLabel57
            // 
            xrLabel57.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel57.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel57.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel57.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel57.LocationFloat = new DevExpress.Utils.PointFloat(596.6279F, 0F);
            xrLabel57.Name = "xrLabel57";
            xrLabel57.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel57.SizeF = new System.Drawing.SizeF(115.6201F, 18F);
            xrLabel57.StylePriority.UseBorderColor = false;
            xrLabel57.StylePriority.UseBorders = false;
            xrLabel57.StylePriority.UseFont = false;
            xrLabel57.StylePriority.UseForeColor = false;
            xrLabel57.StylePriority.UsePadding = false;
            xrLabel57.StylePriority.UseTextAlignment = false;
            xrLabel57.Text = "Charged expenses:";
            xrLabel57.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel58
            // 
            xrLabel58.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel58.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel58.EditOptions.Enabled = true;
            xrLabel58.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel58.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel58.LocationFloat = new DevExpress.Utils.PointFloat(712.2485F, 0F);
            xrLabel58.Name = "xrLabel58";
            xrLabel58.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel58.SizeF = new System.Drawing.SizeF(92.28137F, 18F);
            xrLabel58.StylePriority.UseBorderColor = false;
            xrLabel58.StylePriority.UseBorders = false;
            xrLabel58.StylePriority.UseFont = false;
            xrLabel58.StylePriority.UseForeColor = false;
            xrLabel58.StylePriority.UsePadding = false;
            xrLabel58.StylePriority.UseTextAlignment = false;
            xrLabel58.Text = "[CurSymbol][Invoice.ChargedExpenses!n2]";
            xrLabel58.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // RuleChargedExpenses
            // 
            this.RuleChargedExpenses.Condition = "[ChargedExpenses]>0";
            this.RuleChargedExpenses.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleChargedExpenses.Name = "RuleChargedExpenses";
            // 
            // xrLabel10
            // 
            xrLabel10.BackColor = System.Drawing.Color.Transparent;
            xrLabel10.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel10.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            xrLabel10.EditOptions.Enabled = true;
            xrLabel10.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            xrLabel10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel10.LocationFloat = new DevExpress.Utils.PointFloat(712.2543F, 10.00001F);
            xrLabel10.Name = "xrLabel10";
            xrLabel10.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 5, 2, 100F);
            xrLabel10.SizeF = new System.Drawing.SizeF(92.27551F, 28.59263F);
            xrLabel10.StylePriority.UseBackColor = false;
            xrLabel10.StylePriority.UseBorderColor = false;
            xrLabel10.StylePriority.UseBorders = false;
            xrLabel10.StylePriority.UseFont = false;
            xrLabel10.StylePriority.UseForeColor = false;
            xrLabel10.StylePriority.UsePadding = false;
            xrLabel10.StylePriority.UseTextAlignment = false;
            xrLabel10.Text = "[CurSymbol][Invoice.Amount!n2]";
            xrLabel10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrLabel8
            // 
            xrLabel8.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel8.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel8.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            xrLabel8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel8.LocationFloat = new DevExpress.Utils.PointFloat(39.52751F, 10.00001F);
            xrLabel8.Name = "xrLabel8";
            xrLabel8.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel8.SizeF = new System.Drawing.SizeF(217.7995F, 25.17731F);
            xrLabel8.StylePriority.UseBorderColor = false;
            xrLabel8.StylePriority.UseBorders = false;
            xrLabel8.StylePriority.UseFont = false;
            xrLabel8.StylePriority.UseForeColor = false;
            xrLabel8.StylePriority.UsePadding = false;
            xrLabel8.StylePriority.UseTextAlignment = false;
            xrLabel8.Text = "Thank you for your business";
            xrLabel8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel7
            // 
            xrLabel7.BackColor = System.Drawing.Color.Transparent;
            xrLabel7.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel7.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            xrLabel7.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            xrLabel7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            xrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(596.6376F, 10.00001F);
            xrLabel7.Name = "xrLabel7";
            xrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 5, 2, 100F);
            xrLabel7.SizeF = new System.Drawing.SizeF(115.6169F, 28.59262F);
            xrLabel7.StylePriority.UseBackColor = false;
            xrLabel7.StylePriority.UseBorderColor = false;
            xrLabel7.StylePriority.UseBorders = false;
            xrLabel7.StylePriority.UseFont = false;
            xrLabel7.StylePriority.UseForeColor = false;
            xrLabel7.StylePriority.UsePadding = false;
            xrLabel7.StylePriority.UseTextAlignment = false;
            xrLabel7.Text = "Total:";
            xrLabel7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrLabel12
            // 
            xrLabel12.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            xrLabel12.EditOptions.Enabled = true;
            xrLabel12.Font = new System.Drawing.Font("Segoe UI", 8F);
            xrLabel12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel12.LocationFloat = new DevExpress.Utils.PointFloat(39.54576F, 35.00001F);
            xrLabel12.Multiline = true;
            xrLabel12.Name = "xrLabel12";
            xrLabel12.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel12.SizeF = new System.Drawing.SizeF(633.1727F, 23F);
            xrLabel12.StylePriority.UseFont = false;
            xrLabel12.StylePriority.UseForeColor = false;
            xrLabel12.Text = "xrLabel12";
            // 
            // xrLabel11
            // 
            xrLabel11.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel11.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel11.Font = new System.Drawing.Font("Segoe UI", 8F);
            xrLabel11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel11.LocationFloat = new DevExpress.Utils.PointFloat(39.54391F, 10.00001F);
            xrLabel11.Name = "xrLabel11";
            xrLabel11.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel11.SizeF = new System.Drawing.SizeF(242.6894F, 25F);
            xrLabel11.StylePriority.UseBorderColor = false;
            xrLabel11.StylePriority.UseBorders = false;
            xrLabel11.StylePriority.UseFont = false;
            xrLabel11.StylePriority.UseForeColor = false;
            xrLabel11.StylePriority.UsePadding = false;
            xrLabel11.StylePriority.UseTextAlignment = false;
            xrLabel11.Text = "NOTES:";
            xrLabel11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // RuleNotes
            // 
            this.RuleNotes.Condition = "!IsNullOrEmpty([Notes])";
            this.RuleNotes.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.RuleNotes.Name = "RuleNotes";
            // 
            // GroupHeader1
            // 
            GroupHeader1.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Sort", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            GroupHeader1.HeightF = 0F;
            GroupHeader1.Name = "GroupHeader1";
            // 
            // GroupFooter1
            // 
            GroupFooter1.HeightF = 0F;
            GroupFooter1.Name = "GroupFooter1";
            GroupFooter1.SubBands.AddRange(new DevExpress.XtraReports.UI.SubBand[] {
            SubBand2,
            SubBand1});
            // 
            // SubBand2
            // 
            SubBand2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel40,
            xrLabel53,
            xrLabel54});
            SubBand2.FormattingRules.Add(this.ruleTaskNotes);
            SubBand2.HeightF = 20.91671F;
            SubBand2.Name = "SubBand2";
            // 
            // xrLabel40
            // 
            xrLabel40.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel40.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "RowsToPrint.Notes")});
            xrLabel40.Font = new System.Drawing.Font("Segoe UI", 8F);
            xrLabel40.ForeColor = System.Drawing.Color.DimGray;
            xrLabel40.LocationFloat = new DevExpress.Utils.PointFloat(39.53963F, 0F);
            xrLabel40.Multiline = true;
            xrLabel40.Name = "xrLabel40";
            xrLabel40.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel40.SizeF = new System.Drawing.SizeF(764.9961F, 20.91669F);
            xrLabel40.StylePriority.UseBackColor = false;
            xrLabel40.StylePriority.UseFont = false;
            xrLabel40.StylePriority.UseForeColor = false;
            xrLabel40.Text = "xrLabel3";
            xrLabel40.TextFormatString = "Notes: {0}";
            // 
            // xrLabel53
            // 
            xrLabel53.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel53.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel53.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel53.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel53.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel53.Name = "xrLabel53";
            xrLabel53.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel53.SizeF = new System.Drawing.SizeF(39.53963F, 20.91671F);
            xrLabel53.StylePriority.UseBackColor = false;
            xrLabel53.StylePriority.UseBorders = false;
            xrLabel53.StylePriority.UseFont = false;
            xrLabel53.StylePriority.UseForeColor = false;
            xrLabel53.StylePriority.UsePadding = false;
            xrLabel53.StylePriority.UseTextAlignment = false;
            xrLabel53.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel54
            // 
            xrLabel54.BackColor = System.Drawing.Color.WhiteSmoke;
            xrLabel54.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel54.Font = new System.Drawing.Font("Segoe UI", 9F);
            xrLabel54.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel54.LocationFloat = new DevExpress.Utils.PointFloat(804.5436F, 0F);
            xrLabel54.Name = "xrLabel54";
            xrLabel54.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel54.SizeF = new System.Drawing.SizeF(45.45636F, 20.91671F);
            xrLabel54.StylePriority.UseBackColor = false;
            xrLabel54.StylePriority.UseBorders = false;
            xrLabel54.StylePriority.UseFont = false;
            xrLabel54.StylePriority.UseForeColor = false;
            xrLabel54.StylePriority.UsePadding = false;
            xrLabel54.StylePriority.UseTextAlignment = false;
            xrLabel54.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // ruleTaskNotes
            // 
            this.ruleTaskNotes.Condition = "IsNullOrEmpty([Notes])";
            this.ruleTaskNotes.DataMember = "RowsToPrint";
            this.ruleTaskNotes.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.ruleTaskNotes.Name = "ruleTaskNotes";
            // 
            // SubBand1
            // 
            SubBand1.BackColor = System.Drawing.Color.Transparent;
            SubBand1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrPanel2});
            SubBand1.HeightF = 6F;
            SubBand1.Name = "SubBand1";
            SubBand1.StylePriority.UseBackColor = false;
            // 
            // xrPanel2
            // 
            xrPanel2.BackColor = System.Drawing.Color.WhiteSmoke;
            xrPanel2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLine1});
            xrPanel2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrPanel2.Name = "xrPanel2";
            xrPanel2.SizeF = new System.Drawing.SizeF(850.0018F, 5.999993F);
            xrPanel2.StylePriority.UseBackColor = false;
            // 
            // xrLine1
            // 
            xrLine1.ForeColor = System.Drawing.Color.Silver;
            xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(39.53771F, 0F);
            xrLine1.Name = "xrLine1";
            xrLine1.SizeF = new System.Drawing.SizeF(764.9979F, 2F);
            xrLine1.StylePriority.UseForeColor = false;
            // 
            // Invoice
            // 
            this.Invoice.Name = "Invoice";
            this.Invoice.ObjectTypeName = "NorneVio.Module.BusinessObjects.Doc.Invoice";
            this.Invoice.TopReturnedRecords = 0;
            // 
            // RuleEmptyJob
            // 
            this.RuleEmptyJob.Condition = "!IsNull([TranslationJob])";
            this.RuleEmptyJob.DataMember = "InvoiceDetailCollection";
            this.RuleEmptyJob.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.RuleEmptyJob.Name = "RuleEmptyJob";
            // 
            // CurSymbol
            // 
            this.CurSymbol.DisplayName = "CurSymbol";
            this.CurSymbol.Expression = "Iif(IsNullOrEmpty([Currency].[Symbol]), [Currency].[Name]+\' \', [Currency].[Symbo" +
    "l])";
            this.CurSymbol.Name = "CurSymbol";
            // 
            // PaymentMethods
            // 
            this.PaymentMethods.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PaymentMethod,
            this.ReportHeader});
            this.PaymentMethods.DataMember = "PaymentMethodsList";
            this.PaymentMethods.DataSource = this.Invoice;
            this.PaymentMethods.Level = 1;
            this.PaymentMethods.Name = "PaymentMethods";
            this.PaymentMethods.ReportPrintOptions.DetailCountOnEmptyDataSource = 0;
            // 
            // PaymentMethod
            // 
            this.PaymentMethod.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel30,
            xrLabel29});
            this.PaymentMethod.HeightF = 46F;
            this.PaymentMethod.MultiColumn.ColumnCount = 2;
            this.PaymentMethod.MultiColumn.Layout = DevExpress.XtraPrinting.ColumnLayout.AcrossThenDown;
            this.PaymentMethod.MultiColumn.Mode = DevExpress.XtraReports.UI.MultiColumnMode.UseColumnCount;
            this.PaymentMethod.Name = "PaymentMethod";
            // 
            // xrLabel30
            // 
            xrLabel30.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "PaymentMethodsList.Details")});
            xrLabel30.EditOptions.Enabled = true;
            xrLabel30.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            xrLabel30.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(39.54152F, 23F);
            xrLabel30.Multiline = true;
            xrLabel30.Name = "xrLabel30";
            xrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel30.SizeF = new System.Drawing.SizeF(342.9585F, 22.99999F);
            xrLabel30.StylePriority.UseFont = false;
            xrLabel30.StylePriority.UseForeColor = false;
            xrLabel30.Text = "xrLabel30";
            // 
            // xrLabel29
            // 
            xrLabel29.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "PaymentMethodsList.Name")});
            xrLabel29.EditOptions.Enabled = true;
            xrLabel29.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            xrLabel29.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel29.LocationFloat = new DevExpress.Utils.PointFloat(39.54338F, 0F);
            xrLabel29.Name = "xrLabel29";
            xrLabel29.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel29.SizeF = new System.Drawing.SizeF(342.9566F, 23F);
            xrLabel29.StylePriority.UseFont = false;
            xrLabel29.StylePriority.UseForeColor = false;
            xrLabel29.Text = "xrLabel29";
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel31});
            this.ReportHeader.FormattingRules.Add(this.RuleNoPaymentMethods);
            this.ReportHeader.HeightF = 35.00002F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // xrLabel31
            // 
            xrLabel31.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(201)))), ((int)(((byte)(194)))));
            xrLabel31.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel31.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Bold);
            xrLabel31.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(86)))), ((int)(((byte)(85)))));
            xrLabel31.LocationFloat = new DevExpress.Utils.PointFloat(39.54152F, 9.999991F);
            xrLabel31.Name = "xrLabel31";
            xrLabel31.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            xrLabel31.SizeF = new System.Drawing.SizeF(242.6894F, 25F);
            xrLabel31.StylePriority.UseBorderColor = false;
            xrLabel31.StylePriority.UseBorders = false;
            xrLabel31.StylePriority.UseFont = false;
            xrLabel31.StylePriority.UseForeColor = false;
            xrLabel31.StylePriority.UsePadding = false;
            xrLabel31.StylePriority.UseTextAlignment = false;
            xrLabel31.Text = "Payment info:";
            xrLabel31.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // RuleNoPaymentMethods
            // 
            this.RuleNoPaymentMethods.Condition = "[PaymentMethodsList].Count()<1";
            this.RuleNoPaymentMethods.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.RuleNoPaymentMethods.Name = "RuleNoPaymentMethods";
            // 
            // accent
            // 
            this.accent.Description = "Accent color";
            staticListLookUpSettings1.LookUpValues.AddRange(new DevExpress.XtraReports.Parameters.LookUpValue[] {
            new DevExpress.XtraReports.Parameters.LookUpValue("lightgrey", "Grey"),
            new DevExpress.XtraReports.Parameters.LookUpValue("red", "Red"),
            new DevExpress.XtraReports.Parameters.LookUpValue("green", "Green"),
            new DevExpress.XtraReports.Parameters.LookUpValue("yellow", "Yellow"),
            new DevExpress.XtraReports.Parameters.LookUpValue("orange", "Orange"),
            new DevExpress.XtraReports.Parameters.LookUpValue("violet", "Violet"),
            new DevExpress.XtraReports.Parameters.LookUpValue("blue", "Blue")});
            this.accent.LookUpSettings = staticListLookUpSettings1;
            this.accent.Name = "accent";
            // 
            // GroupFooter2
            // 
            GroupFooter2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel19,
            xrLabel20});
            GroupFooter2.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            GroupFooter2.HeightF = 18F;
            GroupFooter2.KeepTogether = true;
            GroupFooter2.Level = 1;
            GroupFooter2.Name = "GroupFooter2";
            GroupFooter2.SubBands.AddRange(new DevExpress.XtraReports.UI.SubBand[] {
            SubBandTax1,
            SubBandTax2,
            SubBandTax3,
            SubBandDiscount,
            SubBandChargedExpenses,
            SubBandTotalDue,
            SubBandNotes});
            // 
            // SubBandTax1
            // 
            SubBandTax1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel13,
            xrLabel14});
            SubBandTax1.FormattingRules.Add(this.RuleTax1);
            SubBandTax1.HeightF = 18F;
            SubBandTax1.Name = "SubBandTax1";
            SubBandTax1.Visible = false;
            // 
            // SubBandTax2
            // 
            SubBandTax2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel16,
            xrLabel15});
            SubBandTax2.FormattingRules.Add(this.RuleTax2);
            SubBandTax2.HeightF = 18F;
            SubBandTax2.Name = "SubBandTax2";
            SubBandTax2.Visible = false;
            // 
            // SubBandTax3
            // 
            SubBandTax3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel55,
            xrLabel56});
            SubBandTax3.FormattingRules.Add(this.RuleTax3);
            SubBandTax3.HeightF = 18F;
            SubBandTax3.Name = "SubBandTax3";
            SubBandTax3.Visible = false;
            // 
            // SubBandDiscount
            // 
            SubBandDiscount.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel18,
            xrLabel17});
            SubBandDiscount.FormattingRules.Add(this.RuleDiscount);
            SubBandDiscount.HeightF = 18F;
            SubBandDiscount.Name = "SubBandDiscount";
            SubBandDiscount.Visible = false;
            // 
            // SubBandChargedExpenses
            // 
            SubBandChargedExpenses.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel57,
            xrLabel58});
            SubBandChargedExpenses.FormattingRules.Add(this.RuleChargedExpenses);
            SubBandChargedExpenses.HeightF = 18F;
            SubBandChargedExpenses.Name = "SubBandChargedExpenses";
            SubBandChargedExpenses.Visible = false;
            // 
            // SubBandTotalDue
            // 
            SubBandTotalDue.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel7,
            xrLabel8,
            xrLabel10});
            SubBandTotalDue.HeightF = 38.59264F;
            SubBandTotalDue.Name = "SubBandTotalDue";
            // 
            // SubBandNotes
            // 
            SubBandNotes.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            xrLabel12,
            xrLabel11});
            SubBandNotes.FormattingRules.Add(this.RuleNotes);
            SubBandNotes.HeightF = 58.00001F;
            SubBandNotes.Name = "SubBandNotes";
            SubBandNotes.Visible = false;
            // 
            // Invoice_v8
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            Detail,
            TopMargin,
            BottomMargin,
            InvoiceRows,
            this.PaymentMethods});
            this.CalculatedFields.AddRange(new DevExpress.XtraReports.UI.CalculatedField[] {
            this.CurSymbol});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.Invoice});
            this.DataSource = this.Invoice;
            this.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormattingRuleSheet.AddRange(new DevExpress.XtraReports.UI.FormattingRule[] {
            this.RuleTax1,
            this.RuleTax2,
            this.RuleDiscount,
            this.RuleTaxDiscount,
            this.RuleEmptyJob,
            this.RuleNotes,
            this.RuleNoPaymentMethods,
            this.ruleTaskNotes,
            this.ruleAccentRed,
            this.ruleAccentBlue,
            this.ruleAccentGrey,
            this.ruleAccentOrange,
            this.ruleAccentGreen,
            this.ruleAccentViolet,
            this.ruleAccentYellow,
            this.RuleTax3,
            this.RuleChargedExpenses});
            this.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 24);
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.accent});
            this.ReportPrintOptions.DetailCountAtDesignTime = 5;
            this.RequestParameters = false;
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.baseControlStyle});
            this.Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)(Invoice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
    #endregion
}
