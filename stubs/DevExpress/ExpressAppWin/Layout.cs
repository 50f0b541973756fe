// Stand-in for DevExpress.ExpressApp.Win.Layout (detail and dashboard view layout on a layout control): only what NorneVio calls.
using System;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Win.Layout
{
    /// <summary>The layout control of detail and dashboard views.</summary>
    public class XafLayoutControl : DevExpress.XtraLayout.LayoutControl
    {
        public XafLayoutControl()
        {
        }
    }

    /// <summary>Layout group node with the Windows Forms settings.</summary>
    public interface IModelWinLayoutGroup : IModelLayoutGroup
    {
    }

    public class ItemCreatedEventArgs : EventArgs
    {
        public ItemCreatedEventArgs(IModelViewLayoutElement modelLayoutElement, DevExpress.XtraLayout.BaseLayoutItem item)
        {
            ModelLayoutElement = modelLayoutElement;
            Item = item;
        }

        public IModelViewLayoutElement ModelLayoutElement { get; private set; }
        public DevExpress.XtraLayout.BaseLayoutItem Item { get; private set; }
    }

    /// <summary>Builds the layout control of a composite view from its model layout.</summary>
    public class WinLayoutManager : DevExpress.ExpressApp.Layout.LayoutManager
    {
        private XafLayoutControl container;

        public WinLayoutManager()
        {
        }

        /// <summary>The layout control this manager fills.</summary>
        public new XafLayoutControl Container
        {
            get
            {
                if (container == null)
                {
                    container = new XafLayoutControl();
                }
                return container;
            }
        }

        public event EventHandler<ItemCreatedEventArgs> ItemCreated;

        protected virtual void OnItemCreated(ItemCreatedEventArgs args)
        {
            EventHandler<ItemCreatedEventArgs> handler = ItemCreated;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
