// Stand-in for the ribbon control library: where the quick access toolbar sits.
namespace Autodesk.Windows
{
    public enum QuickAccessToolBarLocation
    {
        AboveRibbon,
        BelowRibbon,
        Left
    }
}
