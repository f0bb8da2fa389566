// Stand-in for the ribbon control library: the WPF control that shows a ribbon item (nothing is drawn here).
namespace Autodesk.Windows
{
    public class RibbonItemControl : System.Windows.Controls.Control
    {
    }
}
