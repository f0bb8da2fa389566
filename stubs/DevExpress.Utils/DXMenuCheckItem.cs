// Stand-in for DevExpress WinForms (DevExpress.Utils): a menu item with a check mark.
namespace DevExpress.Utils.Menu
{
    using System;

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem(string caption, bool check, EventHandler click)
            : base(caption, click)
        {
            Checked = check;
        }

        public bool Checked { get; set; }
    }
}
