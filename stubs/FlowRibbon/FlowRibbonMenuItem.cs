// Stand-in for the flow-ribbon library: a menu item of a flow ribbon.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonMenuItem : Autodesk.Windows.RibbonMenuItem
    {
    }
}
