// Where a ribbon item that the customize dialog lists came from.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public enum InvFlowRibbonItemHostType
    {
        NONE,
        BUILDIN_APPLICATION_MENU,
        PANEL
    }
}
