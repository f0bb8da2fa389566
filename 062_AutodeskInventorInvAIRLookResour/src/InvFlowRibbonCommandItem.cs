// The host's command item on the ribbon.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonCommandItem : RibbonCommandItem
    {
    }
}
