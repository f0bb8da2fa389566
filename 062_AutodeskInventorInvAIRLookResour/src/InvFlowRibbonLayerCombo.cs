// The host's combo box of layers.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonLayerCombo : InvFlowRibbonCombo
    {
    }
}
