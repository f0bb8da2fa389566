using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>An item of the host's application menu.</summary>
    public class InvApplicationMenuItem : RibbonCommandItem
    {
    }
}
