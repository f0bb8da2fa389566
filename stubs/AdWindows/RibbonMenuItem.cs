// Stand-in for the ribbon control library: a menu item, with its sub items.
namespace Autodesk.Windows
{
    public class RibbonMenuItem : RibbonCommandItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public bool HasItems => Items.Count > 0;
    }
}
