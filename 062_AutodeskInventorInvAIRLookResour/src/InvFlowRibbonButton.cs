// The host's ribbon button.
using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonButton : FlowRibbonButton
    {
    }
}
