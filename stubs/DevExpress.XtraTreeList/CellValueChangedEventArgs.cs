// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): a cell whose value the user edited: the node, column and new value.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value)
            : base(node)
        {
            Column = column;
            Value = value;
        }

        public TreeListColumn Column { get; }
        public object Value { get; }
    }
}
