// Stand-in for the flow-ribbon library: a ribbon button, also the expanded button of a collapsed group's item.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonButton : RibbonButton, IFlowRibbonExpandedCommandItem
    {
        public RibbonItem ExpandedItem { get; set; }

        public RibbonItem ParentItem { get; set; }

        public bool IsExpandedItem => ParentItem != null;
    }
}
