// Stand-in for the ribbon control library: the library's tooltip window (nothing is drawn here).
namespace Autodesk.Internal.Windows
{
    public class ToolTip : System.Windows.Controls.ToolTip
    {
        /// <summary>What the tooltip shows: an item's tooltip or a resolver of it.</summary>
        public object ContentSource { get; set; }

        public bool IsHelpEnabled { get; set; }
    }
}
