// Stand-in for the host's add-in registration utility: what a registration tool tells about its add-in.
namespace InventorRegistration
{
    public interface IAddInRegistrationInfo
    {
        string GuidString { get; }
        string DescriptiveName { get; }
        string ExecutablePath { get; }
        VersionSupportRule[] SupportedVersions { get; }
        void Register();
        void Unregister();
    }
}
