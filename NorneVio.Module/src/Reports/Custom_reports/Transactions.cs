/*
 * Declares the fields and lifetime code of an XtraReport that prints eight optional sections:
 * invoices, invoices in, payments out, income other, expense other, jobs, assignments and payments
 * in. Each section is a DetailReportBand with its own CollectionDataSource, a DetailBand for rows,
 * two group header and two group footer bands, and a FormattingRule. The report-level parameters
 * DateStart, DateEnd and eight Show flags are held alongside, and the constructor must run
 * InitializeComponent before any of these fields are used. Disposal releases the components
 * container together with the report.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.XtraReports.UI;
using System.ComponentModel;

namespace NorneVio.Module.Reports.Custom_reports
{
    public partial class Transactions : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Container for non-visual components; it stays null unless InitializeComponent creates
        /// it, which is why Dispose checks it before use.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The page margin bands and the top-level DetailBand frame every page. The section rows
        /// live in the nested DetailReportBands, not in detailBand1.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private XRPageInfo pageInfo1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        /// <summary>
        /// Prints once at the start of the whole report, before any of the eight sections.
        /// </summary>
        private ReportHeaderBand ReportHeader;
        private XRLabel label2;
        private XRLabel label1;
        /// <summary>
        /// Nested report band for the invoices section; a DetailReportBand repeats its own
        /// DetailBand once per record of the data source it is bound to.
        /// </summary>
        private DetailReportBand DetailReportInvoices;
        private DetailBand Detail;
        private XRLabel label33;
        private XRLabel label31;
        private XRLabel label32;
        private XRLabel label34;
        private XRLabel label35;
        private XRLabel label36;
        /// <summary>
        /// Group headers print before each group and group footers after it, so any label placed in
        /// a footer appears once per group rather than once per row.
        /// </summary>
        private GroupHeaderBand GroupHeader4;
        private XRLabel label30;
        private GroupFooterBand GroupFooter5;
        private XRLabel label3;
        private XRLabel label37;
        private XRLabel label38;
        private XRLabel label39;
        private GroupFooterBand GroupFooter1;
        private XRLabel label4;
        private XRLabel label5;
        private GroupHeaderBand GroupHeader6;
        private XRLabel label29;
        private XRLabel label11;
        private XRLabel label8;
        private XRLabel label16;
        private XRLabel label15;
        private XRLabel label12;
        private XRLabel label10;
        /// <summary>
        /// Supplies the invoice records to its DetailReportBand; each of the eight sections has its
        /// own CollectionDataSource, so sections are filled independently of one another.
        /// </summary>
        private CollectionDataSource Invoices;
        /// <summary>
        /// A FormattingRule applies formatting only when its condition holds; each section declares
        /// its own rule.
        /// </summary>
        private FormattingRule ruleInvoices;
        /// <summary>
        /// Second section, structured like the invoices section with the same band and label
        /// layout.
        /// </summary>
        private DetailReportBand DetailReportInvoicesIn;
        private DetailBand Detail1;
        private XRLabel label26;
        private XRLabel label27;
        private XRLabel label28;
        private XRLabel label40;
        private XRLabel label41;
        private XRLabel label42;
        private GroupHeaderBand GroupHeader1;
        private XRLabel label19;
        private GroupFooterBand GroupFooter2;
        private XRLabel label20;
        private XRLabel label21;
        private XRLabel label22;
        private XRLabel label23;
        private GroupHeaderBand GroupHeader7;
        private XRLabel label6;
        private XRLabel label9;
        private XRLabel label13;
        private XRLabel label14;
        private XRLabel label17;
        private XRLabel label18;
        private XRLabel label7;
        private GroupFooterBand GroupFooter14;
        private XRLabel label24;
        private XRLabel label25;
        /// <summary>
        /// Source for the invoices-in section, paired with ruleInvoicesIn on the next line.
        /// </summary>
        private CollectionDataSource InvoicesIn;
        private FormattingRule ruleInvoicesIn;
        /// <summary>
        /// Payments-out section; note that the matching parameter is ShowPaymentsOut while the
        /// payments-in section below uses ShowPayments.
        /// </summary>
        private DetailReportBand DetailReportPaymentsOut;
        private DetailBand Detail2;
        private XRLabel label49;
        private XRLabel label50;
        private XRLabel label51;
        private XRLabel label52;
        private XRLabel label53;
        private XRLabel label54;
        private GroupHeaderBand GroupHeader2;
        private XRLabel label43;
        private GroupFooterBand GroupFooter3;
        private XRLabel label45;
        private XRLabel label46;
        private XRLabel label47;
        private XRLabel label44;
        private GroupHeaderBand GroupHeader8;
        private XRLabel label56;
        private XRLabel label57;
        private XRLabel label58;
        private XRLabel label59;
        private XRLabel label60;
        private XRLabel label61;
        private XRLabel label55;
        private GroupFooterBand GroupFooter15;
        private XRLabel label48;
        private XRLabel label62;
        /// <summary>
        /// Source and rule for the payments-out section; every section follows this data source
        /// then rule order.
        /// </summary>
        private CollectionDataSource PaymentsOut;
        private FormattingRule rulePaymentsOut;
        /// <summary>
        /// Income-other section; its row band declares five labels where most other sections
        /// declare six.
        /// </summary>
        private DetailReportBand DetailReportIncomeOther;
        private DetailBand Detail3;
        private XRLabel label72;
        private XRLabel label73;
        private XRLabel label74;
        private XRLabel label75;
        private XRLabel label76;
        private GroupHeaderBand GroupHeader3;
        private XRLabel label70;
        private GroupFooterBand GroupFooter4;
        private XRLabel label68;
        private XRLabel label71;
        private XRLabel label77;
        private GroupHeaderBand GroupHeader9;
        private XRLabel label63;
        private XRLabel label64;
        private XRLabel label65;
        private XRLabel label66;
        private XRLabel label67;
        private XRLabel label69;
        private GroupFooterBand GroupFooter12;
        private XRLabel label78;
        private XRLabel label79;
        /// <summary>
        /// The rule for this section is named ruleIncome, not ruleIncomeOther.
        /// </summary>
        private CollectionDataSource IncomeOther;
        private FormattingRule ruleIncome;
        /// <summary>
        /// Expense-other section, the mirror of income other, with its own ruleExpense.
        /// </summary>
        private DetailReportBand DetailReportExpenseOther;
        private DetailBand Detail4;
        private XRLabel label93;
        private XRLabel label87;
        private XRLabel label88;
        private XRLabel label89;
        private XRLabel label90;
        private XRLabel label91;
        private GroupHeaderBand GroupHeader5;
        private XRLabel label86;
        private GroupFooterBand GroupFooter6;
        private XRLabel label94;
        private XRLabel label96;
        private XRLabel label97;
        private XRLabel label95;
        private GroupHeaderBand GroupHeader10;
        private XRLabel label81;
        private XRLabel label82;
        private XRLabel label83;
        private XRLabel label84;
        private XRLabel label85;
        private XRLabel label92;
        private XRLabel label80;
        private GroupFooterBand GroupFooter16;
        private XRLabel label99;
        private XRLabel label98;
        private CollectionDataSource ExpenseOther;
        private FormattingRule ruleExpense;
        /// <summary>
        /// Jobs section, with its own data source Jobs and rule ruleJobs.
        /// </summary>
        private DetailReportBand DetailReportJobs;
        private DetailBand Detail5;
        private XRLabel label113;
        private XRLabel label108;
        private XRLabel label109;
        private XRLabel label110;
        private XRLabel label111;
        private XRLabel label112;
        private GroupHeaderBand GroupHeader11;
        private XRLabel label107;
        private GroupFooterBand GroupFooter7;
        private XRLabel label114;
        private XRLabel label116;
        private XRLabel label117;
        private GroupHeaderBand GroupHeader14;
        private XRLabel label101;
        private XRLabel label102;
        private XRLabel label103;
        private XRLabel label104;
        private XRLabel label105;
        private XRLabel label106;
        private XRLabel label100;
        private GroupFooterBand GroupFooter11;
        private XRLabel label118;
        private XRLabel label115;
        private CollectionDataSource Jobs;
        private FormattingRule ruleJobs;
        /// <summary>
        /// Assignments section; like income other, its row band declares five labels.
        /// </summary>
        private DetailReportBand DetailReportAssignments;
        private DetailBand Detail6;
        private XRLabel label126;
        private XRLabel label127;
        private XRLabel label128;
        private XRLabel label129;
        private XRLabel label130;
        private GroupHeaderBand GroupHeader12;
        private XRLabel label125;
        private GroupFooterBand GroupFooter8;
        private XRLabel label131;
        private XRLabel label132;
        private XRLabel label133;
        private GroupHeaderBand GroupHeader13;
        private XRLabel label120;
        private XRLabel label121;
        private XRLabel label122;
        private XRLabel label123;
        private XRLabel label124;
        private XRLabel label119;
        private GroupFooterBand GroupFooter13;
        private XRLabel label135;
        private XRLabel label134;
        private CollectionDataSource Assignments;
        private FormattingRule ruleAssignments;
        /// <summary>
        /// Payments-in section, the last of the eight, bound to PaymentsIn and paired with
        /// rulePayments.
        /// </summary>
        private DetailReportBand DetailReportPaymentsIn;
        private DetailBand Detail7;
        private XRLabel label144;
        private XRLabel label145;
        private XRLabel label146;
        private XRLabel label147;
        private XRLabel label148;
        private GroupHeaderBand GroupHeader15;
        private XRLabel label143;
        private GroupFooterBand GroupFooter9;
        private XRLabel label137;
        private XRLabel label150;
        private XRLabel label151;
        private GroupHeaderBand GroupHeader16;
        private XRLabel label136;
        private XRLabel label138;
        private XRLabel label139;
        private XRLabel label140;
        private XRLabel label141;
        private XRLabel label142;
        private GroupFooterBand GroupFooter10;
        private XRLabel label149;
        private XRLabel label152;
        private CollectionDataSource PaymentsIn;
        private FormattingRule rulePayments;
        /// <summary>
        /// A FormattingRule not tied to a single section by its name; it stands apart from the
        /// eight per-section rules.
        /// </summary>
        private FormattingRule expenseCatNull;
        /// <summary>
        /// Report parameters: DateStart and DateEnd bound the date range, and each Show parameter
        /// corresponds to one of the eight sections by name.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter DateStart;
        private DevExpress.XtraReports.Parameters.Parameter DateEnd;
        private DevExpress.XtraReports.Parameters.Parameter ShowJobs;
        private DevExpress.XtraReports.Parameters.Parameter ShowInvoices;
        private DevExpress.XtraReports.Parameters.Parameter ShowPayments;
        private DevExpress.XtraReports.Parameters.Parameter ShowIncomeOther;
        private DevExpress.XtraReports.Parameters.Parameter ShowAssignments;
        private DevExpress.XtraReports.Parameters.Parameter ShowInvoicesIn;
        private DevExpress.XtraReports.Parameters.Parameter ShowPaymentsOut;
        private DevExpress.XtraReports.Parameters.Parameter ShowExpenseOther;
        /// <summary>
        /// Parameterless constructor; the designer and the reporting runtime can create the report
        /// through it.
        /// </summary>
        public Transactions()
        {
            // Creates the bands, labels, data sources, rules and parameters and assigns them to
            // the fields above; until this runs they are all null.
            InitializeComponent();
        }
        /// <summary>
        /// Standard dispose pattern: managed components are released only on an explicit Dispose,
        /// never from finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from a finalizer, so managed objects such as
            // the container must not be touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always reached, so the base report releases its own resources whether or not
            // components existed.
            base.Dispose(disposing);
        }
    }
}
