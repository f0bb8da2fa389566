// Stand-in for the ribbon control library: when the ribbon hides itself.
namespace Autodesk.Internal.Windows
{
    public enum RibbonAutoHideMode
    {
        AlwaysShowRibbon,
        MinimizeToTabs,
        MinimizeToPanelTitles,
        MinimizeToPanelButtons
    }
}
