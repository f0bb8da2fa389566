// The host's button with a list of checkable items.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonChecklistButton : Autodesk.Ribbon.FlowRibbon.FlowRibbonChecklistButton
    {
    }
}
