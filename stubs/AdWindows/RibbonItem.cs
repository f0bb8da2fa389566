// Stand-in for the ribbon control library: an item of a ribbon, toolbar or menu, with its id, texts and state; images and tooltips are kept as given, not drawn.
namespace Autodesk.Windows
{
    public class RibbonItem
    {
        public string Id { get; set; }

        public string Text { get; set; }

        /// <summary>The item's own persistence cookie, when it was given one.</summary>
        public string Cookie { get; set; }

        public object Image { get; set; }

        public object LargeImage { get; set; }

        public object ToolTip { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        public bool ShowImage { get; set; } = true;

        public bool ShowText { get; set; } = true;

        public RibbonItemSize Size { get; set; }

        public bool Highlight { get; set; }
    }
}
