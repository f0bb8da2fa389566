// The host's split button: its face runs the current item.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonSplitButton : RibbonSplitButton
    {
        /// <summary>A split button with one item shows as a plain button.</summary>
        public bool AutoCollapseToButton { get; set; } = true;
    }
}
