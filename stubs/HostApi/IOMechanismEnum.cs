// Stand-in for the CAD host's API: how a translator reads or writes its data.
namespace Inventor
{
    public enum IOMechanismEnum
    {
        kFileBrowseIOMechanism,
    }
}
