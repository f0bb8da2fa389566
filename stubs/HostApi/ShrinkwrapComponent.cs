// Stand-in for the CAD host's API: a shrinkwrap component object, with the members that the callers read.
namespace Inventor
{
    public interface ShrinkwrapComponent
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        FileDescriptor ReferencedFile { get; }
        bool SuppressLinkToFile { get; }
        bool LinkedToFile { get; }
        bool IsEmbedded { get; }
        HealthStatusEnum HealthStatus { get; }
    }
}
