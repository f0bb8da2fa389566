// Stand-in for the flow-ribbon library: an item as the flow lays it out: the ribbon item it hosts and its place holder.
namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowItem
    {
        public Autodesk.Windows.RibbonItem HostedRibbonItem { get; set; }

        public FlowRibbonPlaceHolder PlaceHolder { get; set; }
    }
}
