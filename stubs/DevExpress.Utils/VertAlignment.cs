// Stand-in for DevExpress WinForms (DevExpress.Utils): vertical text alignment.
namespace DevExpress.Utils
{
    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom,
    }
}
