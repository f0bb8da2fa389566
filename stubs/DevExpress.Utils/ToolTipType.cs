// Stand-in for DevExpress WinForms (DevExpress.Utils): the kind of tooltip.
namespace DevExpress.Utils
{
    public enum ToolTipType
    {
        Default,
        Standard,
        SuperTip,
    }
}
