// Stand-in for the ribbon control library: the library's shared events.
using System;
using Autodesk.Internal.Windows;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>Raised when the user adds a ribbon item to a quick access toolbar.</summary>
        public static event EventHandler<RibbonItemAddedToQuickAccessToolBarEventArgs> ItemAddedToQuickAccessToolBar;

        internal static void OnItemAddedToQuickAccessToolBar(object sender, RibbonItemAddedToQuickAccessToolBarEventArgs args)
        {
            ItemAddedToQuickAccessToolBar?.Invoke(sender, args);
        }
    }
}
