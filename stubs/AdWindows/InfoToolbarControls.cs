// Stand-in for the ribbon control library: the InfoCenter toolbar's controls.
namespace Autodesk.Internal.InfoCenter
{
    public enum InfoToolbarControls
    {
        Search,
        Help
    }
}
