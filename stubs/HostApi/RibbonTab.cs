// Stand-in for the CAD host's API: a ribbon tab and its panels.
namespace Inventor
{
    public interface RibbonTab
    {
        string InternalName { get; }
        RibbonPanels RibbonPanels { get; }
    }
}
