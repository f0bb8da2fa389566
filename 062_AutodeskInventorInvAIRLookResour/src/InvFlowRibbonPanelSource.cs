// The content of one of the host's panels.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonPanelSource : Autodesk.Ribbon.FlowRibbon.FlowRibbonPanelSource
    {
    }
}
