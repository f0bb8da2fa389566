// The custom panels of a ribbon, read back from a customization file.
namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public class CustomPanelCache : CacheBase
    {
    }
}
