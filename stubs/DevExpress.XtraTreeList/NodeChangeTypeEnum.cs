// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): what changed in a node.
namespace DevExpress.XtraTreeList
{
    public enum NodeChangeTypeEnum
    {
        Expand,
        Collapse,
    }
}
