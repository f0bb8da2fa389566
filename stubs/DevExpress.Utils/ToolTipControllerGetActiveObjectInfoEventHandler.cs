// Stand-in for DevExpress WinForms (DevExpress.Utils): the handler that says what tooltip a position shows.
namespace DevExpress.Utils
{
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);
}
