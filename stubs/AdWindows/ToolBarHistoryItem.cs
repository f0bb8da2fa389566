// Stand-in for the ribbon control library: an entry of an undo or redo history list, with the entry it shows.
namespace Autodesk.Windows.ToolBars
{
    public class ToolBarHistoryItem : RibbonItem
    {
        public object TargetItem { get; set; }
    }
}
