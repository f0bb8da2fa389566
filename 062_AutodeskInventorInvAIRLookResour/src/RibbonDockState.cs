// Whether the ribbon is docked or floating (its value comes from the host as an int).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public enum RibbonDockState
    {
        Docked,
        Floating
    }
}
