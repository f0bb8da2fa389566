// The host's separator on the ribbon.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonSeparator : RibbonSeparator
    {
    }
}
