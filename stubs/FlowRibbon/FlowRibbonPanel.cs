// Stand-in for the flow-ribbon library: a panel of a flow ribbon.
using Autodesk.Windows;

namespace Autodesk.Ribbon.FlowRibbon
{
    public class FlowRibbonPanel : RibbonPanel
    {
        /// <summary>The panel hides itself when its last visible item is hidden.</summary>
        public bool HideIfLastVisible { get; set; }

        /// <summary>Where the panel floats when it is first torn off.</summary>
        public System.Windows.Point InitialFloatingLocation { get; set; }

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
