// The host's split button: its face runs the current item.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonSplitButton : RibbonSplitButton
    {
    }
}
