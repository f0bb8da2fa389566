// The host's combo box on the ribbon.
using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonComboBox : FlowRibbonCombo
    {
    }
}
