// Stand-in for the CAD host's API: a occurrence pattern object, with the members that the callers read.
namespace Inventor
{
    public interface OccurrencePattern
    {
        string Name { get; }
        ObjectTypeEnum Type { get; }
        HealthStatusEnum HealthStatus { get; }
        OccurrencePatternSuppressionEnum Suppressed { get; }
        bool Visible { get; }
        bool IsPatternElement { get; }
        ComponentDefinition Parent { get; }
        OccurrencePatternElements OccurrencePatternElements { get; }
    }
}
