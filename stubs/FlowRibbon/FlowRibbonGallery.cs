// Stand-in for the flow-ribbon library: a gallery of a flow ribbon.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonGallery : Autodesk.Windows.RibbonGallery, IFlowRibbonItem
    {
        public FlowItem FlowItem { get; } = new FlowItem();
    }
}
