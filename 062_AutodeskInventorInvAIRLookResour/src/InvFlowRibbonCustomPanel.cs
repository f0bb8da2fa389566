// The user's own panel of a tab, filled from the customization.
using System.Linq;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonCustomPanel : InvFlowRibbonPanel
    {
        /// <summary>Shows the panel when it has items (and hides it otherwise, when asked to).</summary>
        public void UpdateItems(bool hideIfEmpty)
        {
            PanelHasVisibleItems = Source.Items.Any(item => item.IsVisible && !item.IsSeparator());
            if (hideIfEmpty || PanelHasVisibleItems)
            {
                IsVisible = PanelHasVisibleItems;
            }
        }
    }
}
