// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor's context menu about to open (emptied, it does not open).
namespace DevExpress.XtraEditors.Controls
{
    using System;
    using System.Windows.Forms;

    public class BeforeShowMenuEventArgs : EventArgs
    {
        public BeforeShowMenuEventArgs(ContextMenuStrip menu)
        {
            Menu = menu;
        }

        public ContextMenuStrip Menu { get; }
    }
}
