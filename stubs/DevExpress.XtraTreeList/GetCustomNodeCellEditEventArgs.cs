// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the editor of one cell (the column's unless a handler sets another).
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column)
            : base(node)
        {
            Column = column;
            RepositoryItem = column.ColumnEdit;
        }

        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
}
