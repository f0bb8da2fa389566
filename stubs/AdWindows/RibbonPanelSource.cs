// Stand-in for the ribbon control library: the content of a panel, with the panel's id.
namespace Autodesk.Windows
{
    public class RibbonPanelSource
    {
        public string Id { get; set; }

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }
}
