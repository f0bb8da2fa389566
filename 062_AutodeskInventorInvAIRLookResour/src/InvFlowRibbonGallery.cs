// The host's gallery on the ribbon.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonGallery : Autodesk.Ribbon.FlowRibbon.FlowRibbonGallery
    {
        public int FlowWidth { get; set; }

        public int FlowWindowWidth { get; set; }
    }
}
