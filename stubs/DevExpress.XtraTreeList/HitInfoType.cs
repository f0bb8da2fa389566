// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): what is at a point of a tree list.
namespace DevExpress.XtraTreeList
{
    public enum HitInfoType
    {
        None,
        Cell,
        Button,
        SelectImage,
        StateImage,
        Row,
        Empty,
        Column,
        ColumnEdge,
        RowIndicator,
        RowIndent,
        ColumnButton,
    }
}
