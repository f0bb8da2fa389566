// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the headers of the shown columns, by column (null for a column not shown).
namespace DevExpress.XtraTreeList.ViewInfo
{
    using DevExpress.XtraTreeList.Columns;

    public class ColumnsInfo
    {
        public ColumnInfo this[TreeListColumn column] => column?.TreeList?.ColumnInfoOf(column);
    }
}
