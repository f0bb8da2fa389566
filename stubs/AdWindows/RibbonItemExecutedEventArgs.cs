// Stand-in for the ribbon control library: an item that was executed, with where it sits.
using System;

namespace Autodesk.Windows
{
    public class RibbonItemExecutedEventArgs : EventArgs
    {
        public RibbonItemExecutedEventArgs(RibbonItem item, RibbonItemHost itemHost, RibbonTab tab, RibbonPanel panel)
        {
            Item = item;
            ItemHost = itemHost;
            Tab = tab;
            Panel = panel;
        }

        public RibbonItem Item { get; }

        public RibbonItemHost ItemHost { get; }

        public RibbonTab Tab { get; }

        public RibbonPanel Panel { get; }
    }
}
