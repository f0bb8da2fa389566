// Stand-in for the ribbon control library: a split button whose list is a history (undo, redo).
namespace Autodesk.Windows.ToolBars
{
    public class ToolBarHistoryButton : Autodesk.Windows.RibbonSplitButton
    {
    }
}
