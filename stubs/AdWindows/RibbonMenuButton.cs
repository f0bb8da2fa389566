// Stand-in for the ribbon control library: a button that opens a menu of its items.
namespace Autodesk.Windows
{
    public class RibbonMenuButton : RibbonListButton
    {
    }
}
