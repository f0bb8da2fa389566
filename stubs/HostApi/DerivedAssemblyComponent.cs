// Stand-in for the CAD host's API: a derived assembly component object, with the members that the callers read.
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
