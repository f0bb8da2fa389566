// Stand-in for the flow-ribbon library: an item that the flow lays out.
namespace Autodesk.Ribbon.FlowRibbon
{
    public interface IFlowRibbonItem
    {
        FlowItem FlowItem { get; }
    }
}
