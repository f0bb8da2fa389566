// Stand-in for the ribbon control library: which item was added to a quick access toolbar, from which tab and panel.
using System;
using Autodesk.Windows;

namespace Autodesk.Internal.Windows
{
    public class RibbonItemAddedToQuickAccessToolBarEventArgs : EventArgs
    {
        public RibbonItemAddedToQuickAccessToolBarEventArgs(RibbonItem item, RibbonPanel panel, RibbonTab tab)
        {
            Item = item;
            Panel = panel;
            Tab = tab;
        }

        public RibbonItem Item { get; }

        public RibbonPanel Panel { get; }

        public RibbonTab Tab { get; }
    }
}
