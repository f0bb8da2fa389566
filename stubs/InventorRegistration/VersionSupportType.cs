// Stand-in for the host's add-in registration utility: how a version rule compares with the host's version.
namespace InventorRegistration
{
    public enum VersionSupportType
    {
        incNewerVers,
    }
}
