// Stand-in for the host's add-in registration utility: the host versions that an add-in supports.
namespace InventorRegistration
{
    public class VersionSupportRule
    {
        public VersionSupportRule(VersionSupportType type, string versions)
        {
            Type = type;
            Versions = versions;
        }

        public VersionSupportType Type { get; }
        public string Versions { get; }
    }
}
