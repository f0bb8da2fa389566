// Stand-in for the CAD host's API: a tab's panels, by internal name (an unknown name throws ArgumentException).
namespace Inventor
{
    public interface RibbonPanels : System.Collections.IEnumerable
    {
        int Count { get; }
        RibbonPanel this[object Index] { get; }
        RibbonPanel Add(string DisplayName, string InternalName, string ClientId, string TargetPanelInternalName = "", bool InsertBeforeTargetPanel = false);
    }
}
