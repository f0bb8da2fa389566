// Saves and reads the user's ribbon customization.
namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvRibbonPersistMgr
    {
    }
}
