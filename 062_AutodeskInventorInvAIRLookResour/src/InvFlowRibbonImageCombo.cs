// The host's combo box of images.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonImageCombo : InvFlowRibbonCombo
    {
    }
}
