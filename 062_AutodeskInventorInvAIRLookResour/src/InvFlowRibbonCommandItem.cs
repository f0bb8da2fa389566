// The host's command item on the ribbon.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonCommandItem : Autodesk.Windows.RibbonCommandItem
    {
        /// <summary>The item is shown in a fly-out.</summary>
        public bool FlyoutItem { get; set; }
    }
}
