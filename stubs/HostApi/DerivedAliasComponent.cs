// Stand-in for the CAD host's API: a derived alias component object, with the members that the callers read.
namespace Inventor
{
    public interface DerivedAliasComponent
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        FileDescriptor ReferencedFile { get; }
        bool LinkedToFile { get; }
        bool IsEmbedded { get; }
        HealthStatusEnum HealthStatus { get; }
    }
}
