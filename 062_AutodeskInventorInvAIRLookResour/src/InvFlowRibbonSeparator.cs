// The host's separator on the ribbon.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonSeparator : Autodesk.Ribbon.FlowRibbon.FlowRibbonSeparator
    {
    }
}
