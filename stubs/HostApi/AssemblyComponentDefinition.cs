// Stand-in for the CAD host's API: the definition of an assembly with its model states and iAssembly members.
namespace Inventor
{
    /// <summary>
    /// Declares only part of the host's assembly component definition; the real interface has more
    /// members than these.
    /// </summary>
    public interface AssemblyComponentDefinition : ComponentDefinition
    {
        bool IsModelStateFactory { get; }
        bool IsModelStateMember { get; }
        ModelStates ModelStates { get; }
        Document FactoryDocument { get; }
        bool IsiAssemblyFactory { get; }
        bool IsiAssemblyMember { get; }
        iAssemblyFactory iAssemblyFactory { get; }
        WorkPoints WorkPoints { get; }
        UserCoordinateSystems UserCoordinateSystems { get; }
        ComponentOccurrences Occurrences { get; }
        ImportedComponents ImportedComponents { get; }
        Features Features { get; }
        OccurrencePatterns OccurrencePatterns { get; }
        AssemblyConstraints Constraints { get; }
        AssemblyJoints Joints { get; }
        ComponentOccurrence ActiveOccurrence { get; }
        RepresentationsManager RepresentationsManager { get; }
        WorkPlanes WorkPlanes { get; }
        Parameters Parameters { get; }
        BOMStructureEnum BOMStructure { get; set; }
        BOMQuantity BOMQuantity { get; }
        WorkAxes WorkAxes { get; }
        iAssemblyMember iAssemblyMember { get; }
    }
}
