// Stand-in for the ribbon control library: a quick access toolbar entry read from a cookie whose command is not on a ribbon (yet): where it was.
namespace Autodesk.Windows.ToolBars
{
    public class QAT_UnloadedCommand : Autodesk.Windows.RibbonCommandItem
    {
        public string TabId { get; set; }

        public string PanelId { get; set; }
    }
}
