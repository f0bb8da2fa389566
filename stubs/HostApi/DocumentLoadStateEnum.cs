// Stand-in for the CAD host's API: how far an assembly is loaded.
namespace Inventor
{
    public enum DocumentLoadStateEnum
    {
        kFullyLoadedDocumentLoadState,
        kFullyResolvedDocumentLoadState,
    }
}
