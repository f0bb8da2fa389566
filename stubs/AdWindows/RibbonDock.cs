// Stand-in for the ribbon control library: the side a vertical ribbon is docked to.
namespace Autodesk.Internal.Windows
{
    public enum RibbonDock
    {
        Top,
        Left,
        Right
    }
}
