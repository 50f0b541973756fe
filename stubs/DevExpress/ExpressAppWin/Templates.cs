// Stand-in for DevExpress.ExpressApp.Win.Templates (+ .Ribbon, .Bars) (the forms that show XAF windows): only what NorneVio calls.
using System;
using System.Windows.Forms;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>The control shown in a lookup popup: a search box above the list.</summary>
    public class LookupControlTemplate : UserControl
    {
        private readonly DevExpress.XtraEditors.ButtonEdit findEditor;

        public LookupControlTemplate()
        {
            findEditor = new DevExpress.XtraEditors.ButtonEdit();
            findEditor.Dock = DockStyle.Top;
            Controls.Add(findEditor);
        }

        public DevExpress.XtraEditors.ButtonEdit FindEditor
        {
            get { return findEditor; }
        }
    }

    /// <summary>The popup form of lookup editors.</summary>
    public class LookupForm : DevExpress.XtraEditors.XtraForm
    {
        public LookupForm()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Win.Templates.Ribbon
{
    /// <summary>The main form with a ribbon.</summary>
    public class MainRibbonFormV2 : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        public MainRibbonFormV2()
        {
        }
    }

    /// <summary>The detail form with a ribbon.</summary>
    public class DetailRibbonFormV2 : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        public DetailRibbonFormV2()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Win.Templates.Bars
{
    /// <summary>The detail form with bars.</summary>
    public class DetailFormV2 : DevExpress.XtraEditors.XtraForm
    {
        public DetailFormV2()
        {
        }
    }
}
