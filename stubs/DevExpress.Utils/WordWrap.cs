// Stand-in for DevExpress WinForms (DevExpress.Utils): whether text wraps.
namespace DevExpress.Utils
{
    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap,
    }
}
