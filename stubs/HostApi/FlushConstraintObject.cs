// Stand-in for the CAD host's API: a flush constraint between two work planes at an offset (a record: it is always up
// to date, as nothing is solved).
namespace Inventor
{
    public partial class FlushConstraintObject : FlushConstraint
    {
        private readonly AssemblyConstraintsObject m_owner;

        internal FlushConstraintObject(AssemblyConstraintsObject owner, string name, WorkPlane one, WorkPlane two, double offset)
        {
            m_owner = owner;
            Name = name;
            EntityOne = one;
            EntityTwo = two;
            Offset = offset;
        }

        public string Name { get; }
        public WorkPlane EntityOne { get; }
        public WorkPlane EntityTwo { get; }
        public double Offset { get; }
        public ComponentOccurrence OccurrenceOne => (EntityOne as WorkPlaneProxy)?.ContainingOccurrence;
        public ComponentOccurrence OccurrenceTwo => (EntityTwo as WorkPlaneProxy)?.ContainingOccurrence;
        public HealthStatusEnum HealthStatus => HealthStatusEnum.kUpToDateHealth;
        public bool Suppressed { get; set; }

        public void Delete() => m_owner.Remove(this);
    }
}
