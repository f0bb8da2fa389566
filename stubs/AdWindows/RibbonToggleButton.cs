// Stand-in for the ribbon control library: a button that stays checked.
namespace Autodesk.Windows
{
    public class RibbonToggleButton : RibbonButton
    {
    }
}
