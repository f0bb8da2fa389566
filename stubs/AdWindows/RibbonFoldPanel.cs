// Stand-in for the ribbon control library: items folded into one column of a panel.
namespace Autodesk.Windows
{
    public class RibbonFoldPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }
}
