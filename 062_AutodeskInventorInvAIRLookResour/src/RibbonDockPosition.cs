// Where the ribbon is docked (its value comes from the host as an int).
namespace Autodesk.Inventor.InvAIRLookResources
{
    public enum RibbonDockPosition
    {
        Auto_Detect,
        Left,
        Right
    }
}
