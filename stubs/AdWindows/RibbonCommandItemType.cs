// Stand-in for the ribbon control library: the kinds of command items (their values go to the host as ints).
namespace Autodesk.Windows
{
    public enum RibbonCommandItemType
    {
        Button,
        Checklist,
        Gallery
    }
}
