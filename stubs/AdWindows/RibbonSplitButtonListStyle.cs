// Stand-in for the ribbon control library: how a split button shows its list.
namespace Autodesk.Windows
{
    public enum RibbonSplitButtonListStyle
    {
        Icon,
        List,
        Descriptive
    }
}
