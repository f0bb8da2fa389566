// Stand-in for DevExpress WinForms (DevExpress.Utils): a text item of a super tooltip.
namespace DevExpress.Utils
{
    using System.Drawing;

    public class ToolTipItem
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = System.Windows.Forms.Control.DefaultFont;
    }
}
