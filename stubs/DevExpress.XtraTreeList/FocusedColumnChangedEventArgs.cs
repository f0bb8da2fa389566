// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the old and new focused column.
namespace DevExpress.XtraTreeList
{
    using System;
    using DevExpress.XtraTreeList.Columns;

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(TreeListColumn column, TreeListColumn oldColumn)
        {
            Column = column;
            OldColumn = oldColumn;
        }

        public TreeListColumn Column { get; }
        public TreeListColumn OldColumn { get; }
    }
}
