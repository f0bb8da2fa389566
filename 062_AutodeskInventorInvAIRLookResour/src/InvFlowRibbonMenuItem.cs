// The host's menu item on the ribbon.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonMenuItem : Autodesk.Ribbon.FlowRibbon.FlowRibbonMenuItem
    {
        /// <summary>Whether the user may customize the item.</summary>
        public bool AllowCustomized { get; set; } = true;
    }
}
