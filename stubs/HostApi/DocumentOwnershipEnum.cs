// Stand-in for the CAD host's API: how a document is held: read-only when its file is (0: it may be changed).
namespace Inventor
{
    public enum DocumentOwnershipEnum
    {
        kReadOnlyDocumentOwnership = 1,
    }
}
