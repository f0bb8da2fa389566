// Stand-in for the CAD host's API: the definition of a part with its model states and iPart members.
namespace Inventor
{
    public interface PartComponentDefinition : ComponentDefinition
    {
        bool IsModelStateFactory { get; }
        bool IsModelStateMember { get; }
        ModelStates ModelStates { get; }
        Document FactoryDocument { get; }
        bool IsiPartFactory { get; }
        bool IsiPartMember { get; }
        iPartFactory iPartFactory { get; }
        WorkPoints WorkPoints { get; }
        UserCoordinateSystems UserCoordinateSystems { get; }
        ReferenceComponents ReferenceComponents { get; }
        PartFeatures Features { get; }
        SurfaceBodies SurfaceBodies { get; }
        AttributeSets AttributeSets { get; }
        WorkPlanes WorkPlanes { get; }
        RepresentationsManager RepresentationsManager { get; }
        Parameters Parameters { get; }
        BOMStructureEnum BOMStructure { get; set; }
        BOMQuantity BOMQuantity { get; }
        WorkSurfaces WorkSurfaces { get; }
        WorkAxes WorkAxes { get; }
        PlanarSketches Sketches { get; }
        Sketches3D Sketches3D { get; }
        bool IsContentMember { get; }
        iPartMember iPartMember { get; }
        ClientGraphicsCollection ClientGraphicsCollection { get; }
    }
}
