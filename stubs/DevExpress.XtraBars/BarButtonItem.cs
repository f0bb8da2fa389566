// Stand-in for DevExpress WinForms (DevExpress.XtraBars): a button of a bar.
namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
    }
}
