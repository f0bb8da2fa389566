namespace Selmevex.Core.Framework.Utility
{
    /// <summary>
    /// What an import takes from an assembly: data of the top level component only, of all
    /// components, or none.
    /// </summary>
    public enum EScope
    {
        TopLevel,
        All,
        None,
    }
}
