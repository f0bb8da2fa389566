// Stand-in for DevExpress WinForms (DevExpress.Utils): the items of a super tooltip.
namespace DevExpress.Utils
{
    using System.Collections.Generic;

    public class ToolTipItemCollection : List<ToolTipItem>
    {
        public ToolTipItem Add(string text)
        {
            var item = new ToolTipItem { Text = text };
            Add(item);
            return item;
        }

        public void AddSeparator() => Add(new ToolTipItem { Text = "" });
    }
}
