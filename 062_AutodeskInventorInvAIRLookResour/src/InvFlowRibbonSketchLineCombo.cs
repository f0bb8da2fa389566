// The host's combo box of sketch line styles.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonSketchLineCombo : InvFlowRibbonCombo
    {
    }
}
