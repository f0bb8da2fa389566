// Stand-in for the flow-ribbon library: a tab of a flow ribbon.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonTab : Autodesk.Windows.RibbonTab
    {
        /// <summary>Whether any of the tab's panels has something to show (set when the ribbon is updated).</summary>
        public bool HasAvailablePanels { get; set; } = true;
    }
}
