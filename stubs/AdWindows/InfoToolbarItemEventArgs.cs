// Stand-in for the ribbon control library: an InfoCenter toolbar control was clicked.
using System;

namespace Autodesk.Internal.InfoCenter
{
    public class InfoToolbarItemEventArgs : EventArgs
    {
        public InfoToolbarItemEventArgs(InfoToolbarControls toolbarItem, string queryText)
        {
            ToolbarItem = toolbarItem;
            QueryText = queryText;
        }

        public InfoToolbarControls ToolbarItem { get; }

        public string QueryText { get; }
    }
}
