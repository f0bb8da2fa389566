// Stand-in for the ribbon control library: how a gallery shows its items.
namespace Autodesk.Windows
{
    public enum GalleryDisplayMode
    {
        Window,
        ComboBox
    }
}
