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

        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value, bool changedByUser)
            : this(node, column, value)
        {
            ChangedByUser = changedByUser;
        }

        /// <summary>The user edited the cell (not the code).</summary>
        public bool ChangedByUser { get; }

        public TreeListColumn Column { get; }
        public object Value { get; }
    }
}
