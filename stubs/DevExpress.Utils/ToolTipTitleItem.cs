// Stand-in for DevExpress WinForms (DevExpress.Utils): the title item of a super tooltip.
namespace DevExpress.Utils
{
    public class ToolTipTitleItem : ToolTipItem
    {
    }
}
