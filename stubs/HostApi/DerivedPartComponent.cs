// Stand-in for the CAD host's API: a part derived into another part.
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
