// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): how the tree lines are drawn (the tree view draws its own dotted lines).
namespace DevExpress.XtraTreeList
{
    public enum LineStyle
    {
        None,
        Percent50,
        Solid,
        Percent,
    }
}
