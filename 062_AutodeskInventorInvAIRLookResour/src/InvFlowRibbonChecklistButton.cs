// The host's button with a list of checkable items.
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonChecklistButton : RibbonListButton
    {
    }
}
