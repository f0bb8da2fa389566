// Stand-in for the ribbon control library: a button with a drop-down list of items.
namespace Autodesk.Windows
{
    public class RibbonListButton : RibbonCommandItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }
}
