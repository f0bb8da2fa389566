// Stand-in for the ribbon control library: a gallery of items.
namespace Autodesk.Windows
{
    public class RibbonGallery : RibbonCombo
    {
        public GalleryDisplayMode DisplayMode { get; set; }
    }
}
