// Stand-in for the ribbon control library: the ribbon's context menu opened or closed over an item of a panel.
using System;
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Internal.Windows
{
    public class RibbonContextMenuEventArgs : EventArgs
    {
        public RibbonContextMenuEventArgs(ContextMenu contextMenu, RibbonItem item, RibbonPanel panel)
        {
            ContextMenu = contextMenu;
            Item = item;
            Panel = panel;
        }

        public ContextMenu ContextMenu { get; }

        public RibbonItem Item { get; }

        public RibbonPanel Panel { get; }
    }
}
