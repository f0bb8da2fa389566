// Stand-in for the CAD host's API: a component imported from another format.
namespace Inventor
{
    public interface ImportedComponent
    {
        ObjectTypeEnum Type { get; }
        object Definition { get; }
        string Name { get; }
        FileDescriptor ReferencedFile { get; }
        bool SuppressLinkToFile { get; }
        bool LinkedToFile { get; }
        bool IsEmbedded { get; }
        HealthStatusEnum HealthStatus { get; }
    }
}
