// Stand-in for the flow-ribbon library: a separator of a flow ribbon.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonSeparator : Autodesk.Windows.RibbonSeparator
    {
    }
}
