// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the type of an unbound column's values.
namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object,
    }
}
