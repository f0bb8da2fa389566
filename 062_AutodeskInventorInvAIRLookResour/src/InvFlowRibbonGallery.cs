// The host's gallery on the ribbon.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonGallery : RibbonGallery
    {
    }
}
