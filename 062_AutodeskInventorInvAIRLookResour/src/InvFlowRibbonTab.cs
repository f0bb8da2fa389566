// The host's ribbon tab.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonTab : RibbonTab
    {
    }
}
