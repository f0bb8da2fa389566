// Stand-in for the CAD host's API: a model annotation object, with the members that the callers read.
namespace Inventor
{
    public interface ModelAnnotation
    {
        ObjectTypeEnum Type { get; }
        string Name { get; }
        string InternalName { get; }
        HealthStatusEnum HealthStatus { get; }
        bool Visible { get; }
        bool IsOwnedByToleranceFeature { get; }
        bool IsMemberOfCompositeAnnotation { get; }
    }
}
