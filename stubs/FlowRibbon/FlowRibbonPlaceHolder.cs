// Stand-in for the flow-ribbon library: where a flowed item stands in a panel, with the item and the size it takes there.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonPlaceHolder : RibbonSeparator
    {
        public FlowItem ActualFlowItem { get; set; }

        public RibbonItemSize ActualRibbonItemSize { get; set; }
    }
}
