// Stand-in for the ribbon control library: a toolbar's id and items.
namespace Autodesk.Windows.ToolBars
{
    public class ToolBarSource
    {
        public string Id { get; set; }

        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        /// <summary>The size the toolbar takes (nothing is laid out here: as set).</summary>
        public double CurrentWidth { get; set; }

        public double Height { get; set; }
    }
}
