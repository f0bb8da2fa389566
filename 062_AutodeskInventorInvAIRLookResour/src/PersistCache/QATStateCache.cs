// A quick access toolbar's items, read back from a customization file.
namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public class QATStateCache : CacheBase
    {
    }
}
