// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): hands a data item a value edited in one column.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Columns;

    public class VirtualTreeSetCellValueInfo
    {
        public VirtualTreeSetCellValueInfo(object oldCellData, object newCellData, object node, TreeListColumn column)
        {
            OldCellData = oldCellData;
            NewCellData = newCellData;
            Node = node;
            Column = column;
        }

        public object OldCellData { get; }
        public object NewCellData { get; }
        public object Node { get; }
        public TreeListColumn Column { get; }
        public bool Cancel { get; set; }
    }
}
