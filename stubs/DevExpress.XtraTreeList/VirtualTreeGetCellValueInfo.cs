// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): asks a data item for the value of one column.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Columns;

    public class VirtualTreeGetCellValueInfo
    {
        public VirtualTreeGetCellValueInfo(object node, TreeListColumn column)
        {
            Node = node;
            Column = column;
        }

        public object Node { get; }
        public TreeListColumn Column { get; }
        public object CellData { get; set; }
    }
}
