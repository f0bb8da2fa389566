// Stand-in for the ribbon control library: a separator between items.
namespace Autodesk.Windows
{
    public class RibbonSeparator : RibbonItem
    {
    }
}
