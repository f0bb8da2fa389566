// Stand-in for DevExpress WinForms (DevExpress.Utils): the state a painted element is drawn in.
namespace DevExpress.Utils.Drawing
{
    public enum ObjectState
    {
        Normal = 0,
        Hot = 1,
        Pressed = 2,
        Disabled = 4,
        Selected = 8,
    }
}
