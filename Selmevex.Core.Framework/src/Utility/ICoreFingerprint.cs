namespace Selmevex.Core.Framework.Utility
{
    /// <summary>
    /// Identifies an entity of a document; held by the plug-ins, no member is called yet.
    /// </summary>
    public interface ICoreFingerprint
    {
    }
}
