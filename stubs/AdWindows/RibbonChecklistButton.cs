// Stand-in for the ribbon control library: a button with a list of checkable items.
namespace Autodesk.Windows
{
    public class RibbonChecklistButton : RibbonListButton
    {
    }
}
