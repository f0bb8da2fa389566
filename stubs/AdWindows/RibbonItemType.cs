// Stand-in for the ribbon control library: the kinds of ribbon elements (their values go to the host as ints).
namespace Autodesk.Windows
{
    public enum RibbonItemType
    {
        RibbonTab,
        RibbonPanel,
        RibbonSeparator,
        RibbonPlaceHolder
    }
}
