// Stand-in for the CAD host's API: a derived part component object, with the members that the callers read.
namespace Inventor
{
    public interface DerivedPartComponent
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
