// The host's toggle button.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonToggleButton : InvFlowRibbonButton
    {
    }
}
