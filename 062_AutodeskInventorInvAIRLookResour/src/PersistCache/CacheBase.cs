// A ribbon customization of one ribbon, read from a file or made in the customize dialog, to be applied.
namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public abstract class CacheBase
    {
        protected CacheBase(string ribbonId)
        {
            RibbonId = ribbonId;
        }

        public string RibbonId { get; }

        /// <summary>Applies the customization to the ribbon.</summary>
        public abstract void ApplyChanges();
    }
}
