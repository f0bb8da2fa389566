// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the column that changed (shown, hidden, moved or resized).
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.XtraTreeList.Columns;

    public class ColumnChangedEventArgs : EventArgs
    {
        public ColumnChangedEventArgs(TreeListColumn column)
        {
            Column = column;
        }

        public TreeListColumn Column { get; }
    }
}
