// Stand-in for the ribbon control library: the quick access toolbar's undo button with its history.
namespace Autodesk.Windows.ToolBars
{
    public class QuickAccessUndoButton : ToolBarHistoryButton
    {
    }
}
