// Stand-in for the flow-ribbon library: an item of a collapsed group that can stand alone as its expanded button.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public interface IFlowRibbonExpandedCommandItem
    {
        /// <summary>The stand-alone button shown for this item, null until one is made.</summary>
        RibbonItem ExpandedItem { get; set; }

        /// <summary>The group item that holds this item.</summary>
        RibbonItem ParentItem { get; set; }
    }
}
