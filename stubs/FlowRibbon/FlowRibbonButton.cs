// Stand-in for the flow-ribbon library: a ribbon button, also the expanded button of a collapsed group's item.
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonButton : RibbonCommandItem, IFlowRibbonExpandedCommandItem
    {
        // Kept as a number, so that the item model holds no WPF type and loads under mono.
        private int m_orientation;

        public Orientation Orientation
        {
            get { return (Orientation)m_orientation; }
            set { m_orientation = (int)value; }
        }

        public RibbonItem ExpandedItem { get; set; }

        public RibbonItem ParentItem { get; set; }
    }
}
