// Stand-in for the flow-ribbon library: a tab of a flow ribbon.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonTab : Autodesk.Windows.RibbonTab
    {
    }
}
