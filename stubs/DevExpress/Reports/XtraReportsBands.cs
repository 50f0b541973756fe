// Stand-in for DevExpress.XtraReports.UI bands (detail, margins, headers, groups, sub-bands, detail reports): only what NorneVio calls.
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum PageBreak
    {
        None,
        BeforeBand,
        AfterBand,
        BeforeBandExceptFirstEntry,
        AfterBandExceptLastEntry
    }

    /// <summary>Horizontal strip of a report page; prints its controls once per occasion of its kind.</summary>
    public class Band : XRControl
    {
        public Band()
        {
            SubBands = new SubBandCollection(this);
        }

        public PageBreak PageBreak { get; set; }
        public bool Expanded { get; set; } = true;
        public SubBandCollection SubBands { get; private set; }
    }

    public class BandCollection : OwnedCollection<Band>
    {
        public BandCollection(XRControl owner)
            : base(b => b.Parent = owner)
        {
        }
    }

    /// <summary>Band printed right after its parent band, and hidden with it.</summary>
    public class SubBand : Band
    {
    }

    public class SubBandCollection : OwnedCollection<SubBand>
    {
        public SubBandCollection(Band owner)
            : base(b => b.Parent = owner)
        {
        }
    }

    public enum MultiColumnMode
    {
        None,
        UseColumnCount,
        UseColumnWidth
    }

    /// <summary>Prints a detail band in several columns.</summary>
    public class MultiColumn
    {
        public MultiColumnMode Mode { get; set; }
        public ColumnLayout Layout { get; set; }
        public int ColumnCount { get; set; } = 1;
    }

    /// <summary>Printed once per data row.</summary>
    public class DetailBand : Band
    {
        public GroupFieldCollection SortFields { get; } = new GroupFieldCollection();
        public MultiColumn MultiColumn { get; } = new MultiColumn();
    }

    public class TopMarginBand : Band
    {
    }

    public class BottomMarginBand : Band
    {
    }

    public class ReportHeaderBand : Band
    {
    }

    public class ReportFooterBand : Band
    {
    }

    public class PageHeaderBand : Band
    {
    }

    public class PageFooterBand : Band
    {
    }

    public enum GroupUnion
    {
        None,
        WholePage,
        WithFirstDetail
    }

    public enum GroupFooterUnion
    {
        None,
        WithLastDetail
    }

    /// <summary>Group header or footer; Level orders nested groups (0 = innermost).</summary>
    public class GroupBand : Band
    {
        public int Level { get; set; }
        public bool RepeatEveryPage { get; set; }
    }

    public class GroupHeaderBand : GroupBand
    {
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
        public GroupUnion GroupUnion { get; set; }
    }

    public class GroupFooterBand : GroupBand
    {
        public GroupFooterUnion GroupUnion { get; set; }
    }

    /// <summary>How a report or detail report prints when its data source has no rows.</summary>
    public class ReportPrintOptions
    {
        public bool PrintOnEmptyDataSource { get; set; } = true;
        public int DetailCountOnEmptyDataSource { get; set; } = 1;
        public int DetailCountAtDesignTime { get; set; }
    }

    /// <summary>Band that holds bands of its own, printed for the rows of its data source (or of a member of the parent row).</summary>
    public class XtraReportBase : Band
    {
        public XtraReportBase()
        {
            Bands = new BandCollection(this);
        }

        public BandCollection Bands { get; private set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; } = string.Empty;
        public ReportPrintOptions ReportPrintOptions { get; } = new ReportPrintOptions();
    }

    /// <summary>Nested report printed inside its parent's detail, for a collection (DataMember) of the parent row.</summary>
    public class DetailReportBand : XtraReportBase
    {
        public int Level { get; set; }
    }
}
