// Stand-in for the CAD host's API: how far a document is loaded.
namespace Inventor
{
    public enum DocumentLoadStateEnum
    {
        kFullyResolvedDocumentLoadState,
    }
}
