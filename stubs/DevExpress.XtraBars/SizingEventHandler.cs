// Stand-in for DevExpress WinForms (DevExpress.XtraBars): the handler of a dock panel being resized.
namespace DevExpress.XtraBars.Docking
{
    public delegate void SizingEventHandler(object sender, SizingEventArgs e);
}
