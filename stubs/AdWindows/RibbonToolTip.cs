// Stand-in for the ribbon control library: an item's tooltip, its parts kept as given.
namespace Autodesk.Windows
{
    public class RibbonToolTip
    {
        public string Title { get; set; }

        public object Content { get; set; }

        public string Command { get; set; }

        public string Shortcut { get; set; }

        public object ExpandedContent { get; set; }

        public object ExpandedImage { get; set; }

        public System.Uri ExpandedVideo { get; set; }

        public bool IsProgressive { get; set; }
    }
}
