// Stand-in for DevExpress WinForms (DevExpress.Utils): a tooltip of several items (title, text, separators), shown as their lines.
namespace DevExpress.Utils
{
    using System.Linq;

    public class SuperToolTip
    {
        public int MaxWidth { get; set; } = 210;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString() => string.Join("\n", Items.Select(item => item.Text));
    }
}
