// Stand-in for the ribbon control library: the size an item is shown in.
namespace Autodesk.Windows
{
    public enum RibbonItemSize
    {
        Standard,
        Large
    }
}
