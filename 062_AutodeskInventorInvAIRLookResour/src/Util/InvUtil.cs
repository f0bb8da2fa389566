// Helpers of the host's ribbon resources.
namespace Autodesk.Inventor.InvAIRLookResources.Util
{
    public static class InvUtil
    {
    }
}
