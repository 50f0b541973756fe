// Stand-in for DevExpress.XtraScheduler and DevExpress.XtraCharts: NorneVio imports these namespaces but calls nothing in them.

namespace DevExpress.XtraScheduler
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraScheduler.Drawing
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.XtraCharts
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}
