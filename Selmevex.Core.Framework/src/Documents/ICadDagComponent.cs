namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// A component of a CAD document's graph; held by the plug-ins, no member is called yet.
    /// </summary>
    public interface ICadDagComponent
    {
    }
}
