// Stand-in for the CAD host's API: the iomechanism values that the callers name.
namespace Inventor
{
    public enum IOMechanismEnum
    {
        kFileBrowseIOMechanism,
    }
}
