// A ribbon customization read back from a file, for one ribbon.
namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public class CacheBase
    {
    }
}
