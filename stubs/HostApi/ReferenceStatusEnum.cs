// Stand-in for the CAD host's API: the reference status values that the callers name.
namespace Inventor
{
    public enum ReferenceStatusEnum
    {
        kUnknownReferenceStatus,
        kUpToDateReferenceStatus,
        kMissingReferencedFileStatus = 49668,
    }
}
