// Stand-in for the flow-ribbon library: a panel of a flow ribbon.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonPanel : RibbonPanel
    {
        public static RibbonItemEnumerator GetFlowItemEnumerator(RibbonPanel panel)
        {
            return new RibbonItemEnumerator(PanelItems(panel));
        }

        public static RibbonItemCollection PanelItems(RibbonPanel panel)
        {
            return panel.Source == null ? new RibbonItemCollection() : panel.Source.Items;
        }
    }
}
