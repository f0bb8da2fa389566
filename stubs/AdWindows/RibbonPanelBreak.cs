// Stand-in for the ribbon control library: where a panel's slide-out part begins.
namespace Autodesk.Windows
{
    public class RibbonPanelBreak : RibbonItem
    {
    }
}
