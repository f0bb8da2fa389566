// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the bar item clicked.
namespace DevExpress.XtraBars
{
    using System;

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }
}
