// The host's button that opens a menu.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonMenuButton : Autodesk.Windows.RibbonMenuButton
    {
    }
}
