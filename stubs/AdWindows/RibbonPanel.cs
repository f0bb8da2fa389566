// Stand-in for the ribbon control library: a panel of a tab, showing its source.
namespace Autodesk.Windows
{
    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }
}
