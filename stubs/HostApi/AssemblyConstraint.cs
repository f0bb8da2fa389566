// Stand-in for the CAD host's API: a assembly constraint object, with the members that the callers read.
namespace Inventor
{
    public interface AssemblyConstraint
    {
        string Name { get; }
        HealthStatusEnum HealthStatus { get; }
        bool Suppressed { get; set; }
        void Delete();
        ObjectTypeEnum Type { get; }
        bool Visible { get; }
        ComponentOccurrence OccurrenceOne { get; }
        ComponentOccurrence OccurrenceTwo { get; }
        object Parent { get; }
        bool ResultOfiMate { get; }
        iMateResult iMateResult { get; }
    }
}
