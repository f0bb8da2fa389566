// Stand-in for the ribbon control library: items laid out in one row of a panel.
namespace Autodesk.Windows
{
    public class RibbonRowPanel : RibbonItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }
}
