// Stand-in for the CAD host's API: what the MCP tools read and change of ComponentDefinitionObject.
namespace Inventor
{
    public partial class ComponentDefinitionObject
    {
        public object Application { get; set; }
        public object Document { get; set; }
        public BOMQuantity BOMQuantity { get; set; }
        public BOMStructureEnum BOMStructure { get; set; }
        PartFeatures PartComponentDefinition.Features => EmptyCollection.Instance;
        public bool IsContentMember { get; set; }
        public bool IsiPartMember { get; set; }
        public Parameters Parameters { get; set; }
        public ReferenceComponents ReferenceComponents { get; set; }
        public RepresentationsManager RepresentationsManager { get; set; }
        public PlanarSketches Sketches { get; set; } = EmptyCollection.Instance;
        public Sketches3D Sketches3D { get; set; } = EmptyCollection.Instance;
        public SurfaceBodies SurfaceBodies { get; set; } = EmptyCollection.Instance;
        public WorkAxes WorkAxes { get; set; } = EmptyCollection.Instance;
        public WorkPlanes WorkPlanes { get; set; } = EmptyCollection.Instance;
        public WorkSurfaces WorkSurfaces { get; set; } = EmptyCollection.Instance;
        public iPartMember iPartMember { get; set; }
        public AssemblyConstraints Constraints { get; set; } = EmptyCollection.Instance;
        Features AssemblyComponentDefinition.Features => EmptyCollection.Instance;
        public bool IsiAssemblyMember { get; set; }
        public AssemblyJoints Joints { get; set; } = EmptyCollection.Instance;
        public iAssemblyMember iAssemblyMember { get; set; }
    }
}
