// Stand-in for the ribbon control library: an item that runs a command when clicked.
namespace Autodesk.Windows
{
    public class RibbonCommandItem : RibbonItem
    {
    }
}
