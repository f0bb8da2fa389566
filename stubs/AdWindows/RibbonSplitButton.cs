// Stand-in for the ribbon control library: a list button whose face runs one of its items.
namespace Autodesk.Windows
{
    public class RibbonSplitButton : RibbonListButton
    {
    }
}
