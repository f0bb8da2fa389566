// The host's gallery of iFeatures.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibboniFeatureGallery : InvFlowRibbonGallery
    {
    }
}
