/*
 * Lays out eight report sections, each grouped by currency with subtotals.
 */
namespace NorneVio.Module.Reports.Custom_reports {
    partial class Transactions {
        /// <summary>
        /// Each section's Level sets print order: Jobs first, ExpenseOther last.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary2 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary3 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary4 = new DevExpress.XtraReports.UI.XRSummary();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.detailBand1 = new DevExpress.XtraReports.UI.DetailBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.DetailReportInvoices = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportInvoicesIn = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportPaymentsOut = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportIncomeOther = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportExpenseOther = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportJobs = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportAssignments = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailReportPaymentsIn = new DevExpress.XtraReports.UI.DetailReportBand();
            this.pageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.label2 = new DevExpress.XtraReports.UI.XRLabel();
            this.label1 = new DevExpress.XtraReports.UI.XRLabel();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader4 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter5 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader6 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.label33 = new DevExpress.XtraReports.UI.XRLabel();
            this.label31 = new DevExpress.XtraReports.UI.XRLabel();
            this.label32 = new DevExpress.XtraReports.UI.XRLabel();
            this.label34 = new DevExpress.XtraReports.UI.XRLabel();
            this.label35 = new DevExpress.XtraReports.UI.XRLabel();
            this.label36 = new DevExpress.XtraReports.UI.XRLabel();
            this.label30 = new DevExpress.XtraReports.UI.XRLabel();
            this.label3 = new DevExpress.XtraReports.UI.XRLabel();
            this.label37 = new DevExpress.XtraReports.UI.XRLabel();
            this.label38 = new DevExpress.XtraReports.UI.XRLabel();
            this.label39 = new DevExpress.XtraReports.UI.XRLabel();
            this.label4 = new DevExpress.XtraReports.UI.XRLabel();
            this.label5 = new DevExpress.XtraReports.UI.XRLabel();
            this.label29 = new DevExpress.XtraReports.UI.XRLabel();
            this.label11 = new DevExpress.XtraReports.UI.XRLabel();
            this.label8 = new DevExpress.XtraReports.UI.XRLabel();
            this.label16 = new DevExpress.XtraReports.UI.XRLabel();
            this.label15 = new DevExpress.XtraReports.UI.XRLabel();
            this.label12 = new DevExpress.XtraReports.UI.XRLabel();
            this.label10 = new DevExpress.XtraReports.UI.XRLabel();
            this.Invoices = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter2 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader7 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter14 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label26 = new DevExpress.XtraReports.UI.XRLabel();
            this.label27 = new DevExpress.XtraReports.UI.XRLabel();
            this.label28 = new DevExpress.XtraReports.UI.XRLabel();
            this.label40 = new DevExpress.XtraReports.UI.XRLabel();
            this.label41 = new DevExpress.XtraReports.UI.XRLabel();
            this.label42 = new DevExpress.XtraReports.UI.XRLabel();
            this.label19 = new DevExpress.XtraReports.UI.XRLabel();
            this.label20 = new DevExpress.XtraReports.UI.XRLabel();
            this.label21 = new DevExpress.XtraReports.UI.XRLabel();
            this.label22 = new DevExpress.XtraReports.UI.XRLabel();
            this.label23 = new DevExpress.XtraReports.UI.XRLabel();
            this.label6 = new DevExpress.XtraReports.UI.XRLabel();
            this.label9 = new DevExpress.XtraReports.UI.XRLabel();
            this.label13 = new DevExpress.XtraReports.UI.XRLabel();
            this.label14 = new DevExpress.XtraReports.UI.XRLabel();
            this.label17 = new DevExpress.XtraReports.UI.XRLabel();
            this.label18 = new DevExpress.XtraReports.UI.XRLabel();
            this.label7 = new DevExpress.XtraReports.UI.XRLabel();
            this.label24 = new DevExpress.XtraReports.UI.XRLabel();
            this.label25 = new DevExpress.XtraReports.UI.XRLabel();
            this.InvoicesIn = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter3 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader8 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter15 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label49 = new DevExpress.XtraReports.UI.XRLabel();
            this.label50 = new DevExpress.XtraReports.UI.XRLabel();
            this.label51 = new DevExpress.XtraReports.UI.XRLabel();
            this.label52 = new DevExpress.XtraReports.UI.XRLabel();
            this.label53 = new DevExpress.XtraReports.UI.XRLabel();
            this.label54 = new DevExpress.XtraReports.UI.XRLabel();
            this.label43 = new DevExpress.XtraReports.UI.XRLabel();
            this.label45 = new DevExpress.XtraReports.UI.XRLabel();
            this.label46 = new DevExpress.XtraReports.UI.XRLabel();
            this.label47 = new DevExpress.XtraReports.UI.XRLabel();
            this.label44 = new DevExpress.XtraReports.UI.XRLabel();
            this.label56 = new DevExpress.XtraReports.UI.XRLabel();
            this.label57 = new DevExpress.XtraReports.UI.XRLabel();
            this.label58 = new DevExpress.XtraReports.UI.XRLabel();
            this.label59 = new DevExpress.XtraReports.UI.XRLabel();
            this.label60 = new DevExpress.XtraReports.UI.XRLabel();
            this.label61 = new DevExpress.XtraReports.UI.XRLabel();
            this.label55 = new DevExpress.XtraReports.UI.XRLabel();
            this.label48 = new DevExpress.XtraReports.UI.XRLabel();
            this.label62 = new DevExpress.XtraReports.UI.XRLabel();
            this.PaymentsOut = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail3 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader3 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter4 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader9 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter12 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label72 = new DevExpress.XtraReports.UI.XRLabel();
            this.label73 = new DevExpress.XtraReports.UI.XRLabel();
            this.label74 = new DevExpress.XtraReports.UI.XRLabel();
            this.label75 = new DevExpress.XtraReports.UI.XRLabel();
            this.label76 = new DevExpress.XtraReports.UI.XRLabel();
            this.label70 = new DevExpress.XtraReports.UI.XRLabel();
            this.label68 = new DevExpress.XtraReports.UI.XRLabel();
            this.label71 = new DevExpress.XtraReports.UI.XRLabel();
            this.label77 = new DevExpress.XtraReports.UI.XRLabel();
            this.label63 = new DevExpress.XtraReports.UI.XRLabel();
            this.label64 = new DevExpress.XtraReports.UI.XRLabel();
            this.label65 = new DevExpress.XtraReports.UI.XRLabel();
            this.label66 = new DevExpress.XtraReports.UI.XRLabel();
            this.label67 = new DevExpress.XtraReports.UI.XRLabel();
            this.label69 = new DevExpress.XtraReports.UI.XRLabel();
            this.label78 = new DevExpress.XtraReports.UI.XRLabel();
            this.label79 = new DevExpress.XtraReports.UI.XRLabel();
            this.IncomeOther = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail4 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader5 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter6 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader10 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter16 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label93 = new DevExpress.XtraReports.UI.XRLabel();
            this.label87 = new DevExpress.XtraReports.UI.XRLabel();
            this.label88 = new DevExpress.XtraReports.UI.XRLabel();
            this.label89 = new DevExpress.XtraReports.UI.XRLabel();
            this.label90 = new DevExpress.XtraReports.UI.XRLabel();
            this.label91 = new DevExpress.XtraReports.UI.XRLabel();
            this.label86 = new DevExpress.XtraReports.UI.XRLabel();
            this.label94 = new DevExpress.XtraReports.UI.XRLabel();
            this.label96 = new DevExpress.XtraReports.UI.XRLabel();
            this.label97 = new DevExpress.XtraReports.UI.XRLabel();
            this.label95 = new DevExpress.XtraReports.UI.XRLabel();
            this.label81 = new DevExpress.XtraReports.UI.XRLabel();
            this.label82 = new DevExpress.XtraReports.UI.XRLabel();
            this.label83 = new DevExpress.XtraReports.UI.XRLabel();
            this.label84 = new DevExpress.XtraReports.UI.XRLabel();
            this.label85 = new DevExpress.XtraReports.UI.XRLabel();
            this.label92 = new DevExpress.XtraReports.UI.XRLabel();
            this.label80 = new DevExpress.XtraReports.UI.XRLabel();
            this.label99 = new DevExpress.XtraReports.UI.XRLabel();
            this.label98 = new DevExpress.XtraReports.UI.XRLabel();
            this.ExpenseOther = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail5 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader11 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter7 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader14 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter11 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label113 = new DevExpress.XtraReports.UI.XRLabel();
            this.label108 = new DevExpress.XtraReports.UI.XRLabel();
            this.label109 = new DevExpress.XtraReports.UI.XRLabel();
            this.label110 = new DevExpress.XtraReports.UI.XRLabel();
            this.label111 = new DevExpress.XtraReports.UI.XRLabel();
            this.label112 = new DevExpress.XtraReports.UI.XRLabel();
            this.label107 = new DevExpress.XtraReports.UI.XRLabel();
            this.label114 = new DevExpress.XtraReports.UI.XRLabel();
            this.label116 = new DevExpress.XtraReports.UI.XRLabel();
            this.label117 = new DevExpress.XtraReports.UI.XRLabel();
            this.label101 = new DevExpress.XtraReports.UI.XRLabel();
            this.label102 = new DevExpress.XtraReports.UI.XRLabel();
            this.label103 = new DevExpress.XtraReports.UI.XRLabel();
            this.label104 = new DevExpress.XtraReports.UI.XRLabel();
            this.label105 = new DevExpress.XtraReports.UI.XRLabel();
            this.label106 = new DevExpress.XtraReports.UI.XRLabel();
            this.label100 = new DevExpress.XtraReports.UI.XRLabel();
            this.label118 = new DevExpress.XtraReports.UI.XRLabel();
            this.label115 = new DevExpress.XtraReports.UI.XRLabel();
            this.Jobs = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail6 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader12 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter8 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader13 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter13 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label126 = new DevExpress.XtraReports.UI.XRLabel();
            this.label127 = new DevExpress.XtraReports.UI.XRLabel();
            this.label128 = new DevExpress.XtraReports.UI.XRLabel();
            this.label129 = new DevExpress.XtraReports.UI.XRLabel();
            this.label130 = new DevExpress.XtraReports.UI.XRLabel();
            this.label125 = new DevExpress.XtraReports.UI.XRLabel();
            this.label131 = new DevExpress.XtraReports.UI.XRLabel();
            this.label132 = new DevExpress.XtraReports.UI.XRLabel();
            this.label133 = new DevExpress.XtraReports.UI.XRLabel();
            this.label120 = new DevExpress.XtraReports.UI.XRLabel();
            this.label121 = new DevExpress.XtraReports.UI.XRLabel();
            this.label122 = new DevExpress.XtraReports.UI.XRLabel();
            this.label123 = new DevExpress.XtraReports.UI.XRLabel();
            this.label124 = new DevExpress.XtraReports.UI.XRLabel();
            this.label119 = new DevExpress.XtraReports.UI.XRLabel();
            this.label135 = new DevExpress.XtraReports.UI.XRLabel();
            this.label134 = new DevExpress.XtraReports.UI.XRLabel();
            this.Assignments = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.Detail7 = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupHeader15 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter9 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader16 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter10 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.label144 = new DevExpress.XtraReports.UI.XRLabel();
            this.label145 = new DevExpress.XtraReports.UI.XRLabel();
            this.label146 = new DevExpress.XtraReports.UI.XRLabel();
            this.label147 = new DevExpress.XtraReports.UI.XRLabel();
            this.label148 = new DevExpress.XtraReports.UI.XRLabel();
            this.label143 = new DevExpress.XtraReports.UI.XRLabel();
            this.label137 = new DevExpress.XtraReports.UI.XRLabel();
            this.label150 = new DevExpress.XtraReports.UI.XRLabel();
            this.label151 = new DevExpress.XtraReports.UI.XRLabel();
            this.label136 = new DevExpress.XtraReports.UI.XRLabel();
            this.label138 = new DevExpress.XtraReports.UI.XRLabel();
            this.label139 = new DevExpress.XtraReports.UI.XRLabel();
            this.label140 = new DevExpress.XtraReports.UI.XRLabel();
            this.label141 = new DevExpress.XtraReports.UI.XRLabel();
            this.label142 = new DevExpress.XtraReports.UI.XRLabel();
            this.label149 = new DevExpress.XtraReports.UI.XRLabel();
            this.label152 = new DevExpress.XtraReports.UI.XRLabel();
            this.PaymentsIn = new DevExpress.Persistent.Base.ReportsV2.CollectionDataSource();
            this.expenseCatNull = new DevExpress.XtraReports.UI.FormattingRule();
            this.ruleAssignments = new DevExpress.XtraReports.UI.FormattingRule();
            this.ruleJobs = new DevExpress.XtraReports.UI.FormattingRule();
            this.ruleExpense = new DevExpress.XtraReports.UI.FormattingRule();
            this.ruleIncome = new DevExpress.XtraReports.UI.FormattingRule();
            this.ruleInvoices = new DevExpress.XtraReports.UI.FormattingRule();
            this.ruleInvoicesIn = new DevExpress.XtraReports.UI.FormattingRule();
            this.rulePayments = new DevExpress.XtraReports.UI.FormattingRule();
            this.rulePaymentsOut = new DevExpress.XtraReports.UI.FormattingRule();
            this.DateStart = new DevExpress.XtraReports.Parameters.Parameter();
            this.DateEnd = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowJobs = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowInvoices = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowPayments = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowIncomeOther = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowAssignments = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowInvoicesIn = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowPaymentsOut = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowExpenseOther = new DevExpress.XtraReports.Parameters.Parameter();
            ((System.ComponentModel.ISupportInitialize)(this.Invoices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InvoicesIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PaymentsOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IncomeOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpenseOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Jobs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Assignments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PaymentsIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageInfo1});
            this.topMarginBand1.Dpi = 254F;
            this.topMarginBand1.HeightF = 116F;
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // detailBand1
            // 
            this.detailBand1.Dpi = 254F;
            this.detailBand1.HeightF = 0F;
            this.detailBand1.Name = "detailBand1";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Dpi = 254F;
            this.bottomMarginBand1.HeightF = 254F;
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label2,
            this.label1});
            this.ReportHeader.Dpi = 254F;
            this.ReportHeader.HeightF = 185.2083F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // DetailReportInvoices
            // 
            this.DetailReportInvoices.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.GroupHeader4,
            this.GroupFooter5,
            this.GroupFooter1,
            this.GroupHeader6});
            this.DetailReportInvoices.DataSource = this.Invoices;
            this.DetailReportInvoices.Dpi = 254F;
            this.DetailReportInvoices.Expanded = false;
            this.DetailReportInvoices.FormattingRules.Add(this.ruleInvoices);
            this.DetailReportInvoices.Level = 1;
            this.DetailReportInvoices.Name = "DetailReportInvoices";
            this.DetailReportInvoices.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // DetailReportInvoicesIn
            // 
            this.DetailReportInvoicesIn.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.GroupHeader1,
            this.GroupFooter2,
            this.GroupHeader7,
            this.GroupFooter14});
            this.DetailReportInvoicesIn.DataSource = this.InvoicesIn;
            this.DetailReportInvoicesIn.Dpi = 254F;
            this.DetailReportInvoicesIn.Expanded = false;
            this.DetailReportInvoicesIn.FormattingRules.Add(this.ruleInvoicesIn);
            this.DetailReportInvoicesIn.Level = 5;
            this.DetailReportInvoicesIn.Name = "DetailReportInvoicesIn";
            this.DetailReportInvoicesIn.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // DetailReportPaymentsOut
            // 
            this.DetailReportPaymentsOut.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2,
            this.GroupHeader2,
            this.GroupFooter3,
            this.GroupHeader8,
            this.GroupFooter15});
            this.DetailReportPaymentsOut.DataSource = this.PaymentsOut;
            this.DetailReportPaymentsOut.Dpi = 254F;
            this.DetailReportPaymentsOut.Expanded = false;
            this.DetailReportPaymentsOut.FormattingRules.Add(this.rulePaymentsOut);
            this.DetailReportPaymentsOut.Level = 6;
            this.DetailReportPaymentsOut.Name = "DetailReportPaymentsOut";
            this.DetailReportPaymentsOut.ReportPrintOptions.DetailCountOnEmptyDataSource = 0;
            this.DetailReportPaymentsOut.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // DetailReportIncomeOther
            // 
            this.DetailReportIncomeOther.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail3,
            this.GroupHeader3,
            this.GroupFooter4,
            this.GroupHeader9,
            this.GroupFooter12});
            this.DetailReportIncomeOther.DataSource = this.IncomeOther;
            this.DetailReportIncomeOther.Dpi = 254F;
            this.DetailReportIncomeOther.Expanded = false;
            this.DetailReportIncomeOther.FormattingRules.Add(this.ruleIncome);
            this.DetailReportIncomeOther.Level = 3;
            this.DetailReportIncomeOther.Name = "DetailReportIncomeOther";
            this.DetailReportIncomeOther.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // DetailReportExpenseOther
            // 
            this.DetailReportExpenseOther.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail4,
            this.GroupHeader5,
            this.GroupFooter6,
            this.GroupHeader10,
            this.GroupFooter16});
            this.DetailReportExpenseOther.DataSource = this.ExpenseOther;
            this.DetailReportExpenseOther.Dpi = 254F;
            this.DetailReportExpenseOther.FormattingRules.Add(this.ruleExpense);
            this.DetailReportExpenseOther.Level = 7;
            this.DetailReportExpenseOther.Name = "DetailReportExpenseOther";
            this.DetailReportExpenseOther.ReportPrintOptions.PrintOnEmptyDataSource = false;
            // 
            // DetailReportJobs
            // 
            this.DetailReportJobs.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail5,
            this.GroupHeader11,
            this.GroupFooter7,
            this.GroupHeader14,
            this.GroupFooter11});
            this.DetailReportJobs.DataSource = this.Jobs;
            this.DetailReportJobs.Dpi = 254F;
            this.DetailReportJobs.Expanded = false;
            this.DetailReportJobs.FormattingRules.Add(this.ruleJobs);
            this.DetailReportJobs.Level = 0;
            this.DetailReportJobs.Name = "DetailReportJobs";
            // 
            // DetailReportAssignments
            // 
            this.DetailReportAssignments.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail6,
            this.GroupHeader12,
            this.GroupFooter8,
            this.GroupHeader13,
            this.GroupFooter13});
            this.DetailReportAssignments.DataSource = this.Assignments;
            this.DetailReportAssignments.Dpi = 254F;
            this.DetailReportAssignments.Expanded = false;
            this.DetailReportAssignments.FormattingRules.Add(this.ruleAssignments);
            this.DetailReportAssignments.Level = 4;
            this.DetailReportAssignments.Name = "DetailReportAssignments";
            // 
            // DetailReportPaymentsIn
            // 
            this.DetailReportPaymentsIn.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail7,
            this.GroupHeader15,
            this.GroupFooter9,
            this.GroupHeader16,
            this.GroupFooter10});
            this.DetailReportPaymentsIn.DataSource = this.PaymentsIn;
            this.DetailReportPaymentsIn.Dpi = 254F;
            this.DetailReportPaymentsIn.Expanded = false;
            this.DetailReportPaymentsIn.FormattingRules.Add(this.rulePayments);
            this.DetailReportPaymentsIn.Level = 2;
            this.DetailReportPaymentsIn.Name = "DetailReportPaymentsIn";
            // 
            // pageInfo1
            // 
            this.pageInfo1.Dpi = 254F;
            this.pageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(2032.001F, 57.99666F);
            this.pageInfo1.Name = "pageInfo1";
            this.pageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.pageInfo1.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.pageInfo1.StylePriority.UseTextAlignment = false;
            this.pageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.pageInfo1.TextFormatString = "Page {0} of {1}";
            // 
            // label2
            // 
            this.label2.Dpi = 254F;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Italic);
            this.label2.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 98.88568F);
            this.label2.Name = "label2";
            this.label2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label2.SizeF = new System.Drawing.SizeF(2286F, 58.41999F);
            this.label2.StylePriority.UseFont = false;
            this.label2.Text = "From [Parameters.DateStart!d] to [Parameters.DateEnd!d]";
            // 
            // label1
            // 
            this.label1.Dpi = 254F;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold);
            this.label1.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label1.Name = "label1";
            this.label1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label1.SizeF = new System.Drawing.SizeF(2286F, 98.8857F);
            this.label1.StylePriority.UseFont = false;
            this.label1.StylePriority.UseTextAlignment = false;
            this.label1.Text = "TRANSACTIONS";
            this.label1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label33,
            this.label31,
            this.label32,
            this.label34,
            this.label35,
            this.label36});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 58.42F;
            this.Detail.Name = "Detail";
            this.Detail.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Date", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            // 
            // GroupHeader4
            // 
            this.GroupHeader4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label30});
            this.GroupHeader4.Dpi = 254F;
            this.GroupHeader4.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Currency.Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader4.HeightF = 68.8477F;
            this.GroupHeader4.Name = "GroupHeader4";
            // 
            // GroupFooter5
            // 
            this.GroupFooter5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label3,
            this.label37,
            this.label38,
            this.label39});
            this.GroupFooter5.Dpi = 254F;
            this.GroupFooter5.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter5.HeightF = 63.55604F;
            this.GroupFooter5.Name = "GroupFooter5";
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label4,
            this.label5});
            this.GroupFooter1.Dpi = 254F;
            this.GroupFooter1.GroupUnion = DevExpress.XtraReports.UI.GroupFooterUnion.WithLastDetail;
            this.GroupFooter1.HeightF = 175.2689F;
            this.GroupFooter1.Level = 1;
            this.GroupFooter1.Name = "GroupFooter1";
            // 
            // GroupHeader6
            // 
            this.GroupHeader6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.label29,
            this.label11,
            this.label8,
            this.label16,
            this.label15,
            this.label12,
            this.label10});
            this.GroupHeader6.Dpi = 254F;
            this.GroupHeader6.GroupUnion = DevExpress.XtraReports.UI.GroupUnion.WithFirstDetail;
            this.GroupHeader6.HeightF = 234.2901F;
            this.GroupHeader6.Level = 1;
            this.GroupHeader6.Name = "GroupHeader6";
            this.GroupHeader6.RepeatEveryPage = true;
            // 
            // label33
            // 
            this.label33.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label33.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label33.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountTax1")});
            this.label33.Dpi = 254F;
            this.label33.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label33.Name = "label33";
            this.label33.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label33.SizeF = new System.Drawing.SizeF(207.6204F, 58.42F);
            this.label33.StylePriority.UseBorderColor = false;
            this.label33.StylePriority.UseBorders = false;
            this.label33.StylePriority.UseTextAlignment = false;
            this.label33.Text = "label6";
            this.label33.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label33.TextFormatString = "{0:n2}";
            // 
            // label31
            // 
            this.label31.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label31.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label31.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Date")});
            this.label31.Dpi = 254F;
            this.label31.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label31.Name = "label31";
            this.label31.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label31.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            this.label31.StylePriority.UseBorderColor = false;
            this.label31.StylePriority.UseBorders = false;
            this.label31.Text = "label3";
            this.label31.TextFormatString = "{0:d}";
            // 
            // label32
            // 
            this.label32.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label32.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label32.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Customer.Name")});
            this.label32.Dpi = 254F;
            this.label32.LocationFloat = new DevExpress.Utils.PointFloat(254F, 0F);
            this.label32.Name = "label32";
            this.label32.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label32.SizeF = new System.Drawing.SizeF(766.0464F, 58.42F);
            this.label32.StylePriority.UseBorderColor = false;
            this.label32.StylePriority.UseBorders = false;
            this.label32.Text = "label4";
            // 
            // label34
            // 
            this.label34.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label34.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label34.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label34.Dpi = 254F;
            this.label34.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label34.Name = "label34";
            this.label34.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label34.SizeF = new System.Drawing.SizeF(244.8159F, 58.42F);
            this.label34.StylePriority.UseBorderColor = false;
            this.label34.StylePriority.UseBorders = false;
            this.label34.StylePriority.UseTextAlignment = false;
            this.label34.Text = "label6";
            this.label34.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label34.TextFormatString = "{0:n2}";
            // 
            // label35
            // 
            this.label35.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label35.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label35.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label35.Dpi = 254F;
            this.label35.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label35.Name = "label35";
            this.label35.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label35.SizeF = new System.Drawing.SizeF(230.1875F, 58.42F);
            this.label35.StylePriority.UseBorderColor = false;
            this.label35.StylePriority.UseBorders = false;
            this.label35.StylePriority.UseTextAlignment = false;
            this.label35.Text = "label9";
            this.label35.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label35.TextFormatString = "{0:n2}";
            // 
            // label36
            // 
            this.label36.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label36.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.label36.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Notes")});
            this.label36.Dpi = 254F;
            this.label36.LocationFloat = new DevExpress.Utils.PointFloat(1020.046F, 0F);
            this.label36.Name = "label36";
            this.label36.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label36.SizeF = new System.Drawing.SizeF(583.3297F, 58.42F);
            this.label36.StylePriority.UseBorderColor = false;
            this.label36.StylePriority.UseBorders = false;
            this.label36.Text = "label13";
            // 
            // label30
            // 
            this.label30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label30.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(220)))));
            this.label30.Borders = ((DevExpress.XtraPrinting.BorderSide)((((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Top) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.label30.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label30.Dpi = 254F;
            this.label30.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            this.label30.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label30.Name = "label30";
            this.label30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label30.SizeF = new System.Drawing.SizeF(2286F, 68.8477F);
            this.label30.StylePriority.UseBackColor = false;
            this.label30.StylePriority.UseBorderColor = false;
            this.label30.StylePriority.UseBorders = false;
            this.label30.StylePriority.UseFont = false;
            this.label30.StylePriority.UseTextAlignment = false;
            this.label30.Text = "label17";
            this.label30.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.label30.TextFormatString = "Currency: {0}";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label3.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountTax1")});
            this.label3.Dpi = 254F;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label3.LocationFloat = new DevExpress.Utils.PointFloat(1848.192F, 0F);
            this.label3.Name = "label3";
            this.label3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label3.SizeF = new System.Drawing.SizeF(207.6204F, 63.55604F);
            this.label3.StylePriority.UseBackColor = false;
            this.label3.StylePriority.UseFont = false;
            this.label3.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label3.Summary = xrSummary1;
            this.label3.Text = "label17";
            this.label3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label3.TextFormatString = "{0:n2}";
            // 
            // label37
            // 
            this.label37.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label37.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Currency.Name")});
            this.label37.Dpi = 254F;
            this.label37.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label37.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label37.Name = "label37";
            this.label37.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label37.SizeF = new System.Drawing.SizeF(1603.375F, 63.55604F);
            this.label37.StylePriority.UseBackColor = false;
            this.label37.StylePriority.UseFont = false;
            this.label37.StylePriority.UseTextAlignment = false;
            this.label37.Text = "label17";
            this.label37.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label37.TextFormatString = "Total by {0}:";
            // 
            // label38
            // 
            this.label38.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label38.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Amount")});
            this.label38.Dpi = 254F;
            this.label38.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label38.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 0F);
            this.label38.Name = "label38";
            this.label38.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label38.SizeF = new System.Drawing.SizeF(244.8162F, 63.55604F);
            this.label38.StylePriority.UseBackColor = false;
            this.label38.StylePriority.UseFont = false;
            this.label38.StylePriority.UseTextAlignment = false;
            xrSummary2.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label38.Summary = xrSummary2;
            this.label38.Text = "label17";
            this.label38.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label38.TextFormatString = "{0:n2}";
            // 
            // label39
            // 
            this.label39.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(254)))), ((int)(((byte)(221)))));
            this.label39.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label39.Dpi = 254F;
            this.label39.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label39.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label39.Name = "label39";
            this.label39.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label39.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label39.StylePriority.UseBackColor = false;
            this.label39.StylePriority.UseFont = false;
            this.label39.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label39.Summary = xrSummary3;
            this.label39.Text = "label17";
            this.label39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label39.TextFormatString = "{0:n2}";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label4.Dpi = 254F;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label4.LocationFloat = new DevExpress.Utils.PointFloat(0.0006459554F, 0F);
            this.label4.Name = "label4";
            this.label4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label4.SizeF = new System.Drawing.SizeF(2055.812F, 63.55604F);
            this.label4.StylePriority.UseBackColor = false;
            this.label4.StylePriority.UseFont = false;
            this.label4.StylePriority.UseTextAlignment = false;
            this.label4.Text = "Total:";
            this.label4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label4.TextFormatString = "Total by {0}:";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(228)))), ((int)(((byte)(225)))));
            this.label5.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "AmountBase")});
            this.label5.Dpi = 254F;
            this.label5.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.label5.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 0F);
            this.label5.Name = "label5";
            this.label5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label5.SizeF = new System.Drawing.SizeF(230.1873F, 63.55604F);
            this.label5.StylePriority.UseBackColor = false;
            this.label5.StylePriority.UseFont = false;
            this.label5.StylePriority.UseTextAlignment = false;
            xrSummary4.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.label5.Summary = xrSummary4;
            this.label5.Text = "label17";
            this.label5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.label5.TextFormatString = "{0:n2}";
            // 
            // label29
            // 
            this.label29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label29.Dpi = 254F;
            this.label29.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.label29.ForeColor = System.Drawing.Color.DimGray;
            this.label29.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label29.Multiline = true;
            this.label29.Name = "label29";
            this.label29.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label29.SizeF = new System.Drawing.SizeF(2286.001F, 106.045F);
            this.label29.StylePriority.UseBackColor = false;
            this.label29.StylePriority.UseFont = false;
            this.label29.StylePriority.UseForeColor = false;
            this.label29.StylePriority.UseTextAlignment = false;
            this.label29.Text = "Invoices";
            this.label29.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label11.Dpi = 254F;
            this.label11.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label11.LocationFloat = new DevExpress.Utils.PointFloat(1848.193F, 132.2917F);
            this.label11.Multiline = true;
            this.label11.Name = "label11";
            this.label11.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label11.SizeF = new System.Drawing.SizeF(207.6204F, 101.9985F);
            this.label11.StylePriority.UseBackColor = false;
            this.label11.StylePriority.UseFont = false;
            this.label11.StylePriority.UseTextAlignment = false;
            this.label11.Text = "Tax";
            this.label11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label8.Dpi = 254F;
            this.label8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label8.LocationFloat = new DevExpress.Utils.PointFloat(1020.047F, 132.2917F);
            this.label8.Multiline = true;
            this.label8.Name = "label8";
            this.label8.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label8.SizeF = new System.Drawing.SizeF(583.3292F, 101.9985F);
            this.label8.StylePriority.UseBackColor = false;
            this.label8.StylePriority.UseFont = false;
            this.label8.StylePriority.UseTextAlignment = false;
            this.label8.Text = "Notes";
            this.label8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label16
            // 
            this.label16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label16.Dpi = 254F;
            this.label16.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label16.LocationFloat = new DevExpress.Utils.PointFloat(2055.813F, 132.2917F);
            this.label16.Multiline = true;
            this.label16.Name = "label16";
            this.label16.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label16.SizeF = new System.Drawing.SizeF(230.1875F, 101.9985F);
            this.label16.StylePriority.UseBackColor = false;
            this.label16.StylePriority.UseFont = false;
            this.label16.StylePriority.UseTextAlignment = false;
            this.label16.Text = "Amount (base cur.)";
            this.label16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label15.Dpi = 254F;
            this.label15.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label15.LocationFloat = new DevExpress.Utils.PointFloat(1603.376F, 132.2917F);
            this.label15.Multiline = true;
            this.label15.Name = "label15";
            this.label15.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label15.SizeF = new System.Drawing.SizeF(244.8162F, 101.9985F);
            this.label15.StylePriority.UseBackColor = false;
            this.label15.StylePriority.UseFont = false;
            this.label15.StylePriority.UseTextAlignment = false;
            this.label15.Text = "Amount";
            this.label15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.label12.Dpi = 254F;
            this.label12.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.label12.LocationFloat = new DevExpress.Utils.PointFloat(254.0005F, 132.2917F);
            this.label12.Multiline = true;
            this.label12.Name = "label12";
            this.label12.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label12.SizeF = new System.Drawing.SizeF(766.0464F, 101.9985F);
            this.label12.StylePriority.UseBackColor = false;
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
        }
    }
}
