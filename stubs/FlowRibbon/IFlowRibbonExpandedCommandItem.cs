// Stand-in for the flow-ribbon library: an item of a collapsed group that can stand alone as its expanded button.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public interface IFlowRibbonExpandedCommandItem
    {
        RibbonItem ExpandedItem { get; set; }

        RibbonItem ParentItem { get; set; }

        bool IsExpandedItem { get; }
    }
}
