// Stand-in for the ribbon control library: an item of the application menu.
namespace Autodesk.Windows
{
    public class ApplicationMenuItem : RibbonMenuItem
    {
        /// <summary>The face runs the item, the arrow opens its sub items.</summary>
        public bool IsSplit { get; set; }

        public string Shortcut { get; set; }
    }
}
