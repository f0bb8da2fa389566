// Stand-in for the ribbon control library: a combo box of a ribbon, with its items and the current one.
namespace Autodesk.Windows
{
    public class RibbonCombo : RibbonListButton
    {
    }
}
