// The host's ribbon panel.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonPanel : RibbonPanel
    {
    }
}
