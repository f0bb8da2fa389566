// Stand-in for DevExpress WinForms (DevExpress.Utils): draws a tooltip.
namespace DevExpress.Utils
{
    public delegate void ToolTipControllerCustomDrawEventHandler(object sender, ToolTipControllerCustomDrawEventArgs e);
}
