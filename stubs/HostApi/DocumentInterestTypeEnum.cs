// Stand-in for the CAD host's API: the kind of an add-in's interest in a document.
namespace Inventor
{
    public enum DocumentInterestTypeEnum
    {
        kAddInDataPackageInterest,
    }
}
