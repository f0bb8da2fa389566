// The host's ribbon panel: hidden when it has no visible item, when asked to.
using System.Linq;
using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonPanel : FlowRibbonPanel, IInvFlowRibbonItemContainer
    {
        /// <summary>Whether the panel has a visible item (set when the ribbon is updated).</summary>
        public bool PanelHasVisibleItems { get; set; } = true;
    }
}
