// Stand-in for the CAD host's API: a ribbon and its tabs.
namespace Inventor
{
    public interface Ribbon
    {
        RibbonTabs RibbonTabs { get; }
        string InternalName { get; }
    }
}
