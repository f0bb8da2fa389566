// Stand-in for DevExpress WinForms (DevExpress.Utils): a tooltip for an object under the mouse: plain text or a super tooltip (the same object keeps the tooltip shown).
namespace DevExpress.Utils
{
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo()
        {
        }

        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        public object Object { get; set; }
        public string Text { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public SuperToolTip SuperTip { get; set; }
    }
}
