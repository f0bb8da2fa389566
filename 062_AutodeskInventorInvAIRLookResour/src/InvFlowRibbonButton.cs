// The host's ribbon button.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonButton : Autodesk.Ribbon.FlowRibbon.FlowRibbonButton
    {
    }
}
