// Stand-in for DevExpress WinForms (DevExpress.Utils): the menu item that an event is about.
namespace DevExpress.Utils.Menu
{
    using System;

    public class DXMenuItemEventArgs : EventArgs
    {
        public DXMenuItemEventArgs(DXMenuItem item)
        {
            Item = item;
        }

        public DXMenuItem Item { get; }
    }
}
