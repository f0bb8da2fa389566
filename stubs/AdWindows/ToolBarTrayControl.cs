// Stand-in for the ribbon control library: the WPF control that shows a toolbar tray (nothing is drawn here).
using Autodesk.Windows.ToolBars;

namespace Autodesk.Private.Windows.ToolBars
{
    public class ToolBarTrayControl : System.Windows.Controls.Control
    {
        public ToolBarTraySource Source { get; set; }
    }
}
