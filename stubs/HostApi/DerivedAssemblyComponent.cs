// Stand-in for the CAD host's API: an assembly derived into a part.
namespace Inventor
{
    public interface DerivedAssemblyComponent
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
