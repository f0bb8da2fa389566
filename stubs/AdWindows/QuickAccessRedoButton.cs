// Stand-in for the ribbon control library: the quick access toolbar's redo button with its history.
namespace Autodesk.Windows.ToolBars
{
    public class QuickAccessRedoButton : ToolBarHistoryButton
    {
    }
}
