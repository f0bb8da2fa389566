// Stand-in for the CAD host's API: a assembly joint object, with the members that the callers read.
namespace Inventor
{
    public interface AssemblyJoint
    {
        string Name { get; }
        ObjectTypeEnum Type { get; }
        HealthStatusEnum HealthStatus { get; }
        bool Suppressed { get; }
        bool Visible { get; }
        ComponentOccurrence OccurrenceOne { get; }
        ComponentOccurrence OccurrenceTwo { get; }
        AssemblyJointDefinition Definition { get; }
    }
}
