// Stand-in for the ribbon control library: a list of items on a ribbon.
namespace Autodesk.Windows
{
    public class RibbonList : RibbonListButton
    {
    }
}
