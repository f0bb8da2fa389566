// Stand-in for the ribbon control library: a panel of a tab, showing its source.
namespace Autodesk.Windows
{
    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }

        public bool IsVisible { get; set; } = true;

        /// <summary>A panel without a title bar of its own.</summary>
        public bool IsAnonymous { get; set; }

        public bool IsFloating { get; set; }

        public bool IsPinned { get; set; }

        public RibbonTab Tab { get; set; }

        public RibbonControl RibbonControl => Tab?.RibbonControl;
    }
}
