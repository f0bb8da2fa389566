// The host's menu item on the ribbon.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonMenuItem : RibbonMenuItem
    {
    }
}
