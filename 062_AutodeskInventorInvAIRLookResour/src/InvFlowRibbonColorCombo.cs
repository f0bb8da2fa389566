// The host's combo box of colours.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonColorCombo : InvFlowRibbonCombo
    {
    }
}
