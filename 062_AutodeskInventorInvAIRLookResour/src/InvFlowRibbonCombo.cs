// A combo box of the host's that shows images (line styles, colours, layers).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonCombo : InvFlowRibbonComboBox
    {
    }
}
