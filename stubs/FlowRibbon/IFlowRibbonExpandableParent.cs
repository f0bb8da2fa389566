// Stand-in for the flow-ribbon library: a group item whose items can be expanded into the panel.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public interface IFlowRibbonExpandableParent
    {
        RibbonItemCollection ExpandableItems { get; }

        FlowItem FlowItem { get; }

        bool FlyoutCanExpand { get; }

        bool FlyoutIsExpaned { get; set; }
    }
}
